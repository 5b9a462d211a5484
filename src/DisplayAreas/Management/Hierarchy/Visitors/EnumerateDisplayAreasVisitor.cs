using System.Collections.Generic;

namespace Ace.Layout.DisplayAreas.Management.Hierarchy.Visitors
{
    /// <summary>
    /// Walks the aggregate tree and enumerates the names of a given node and its descendants.
    /// </summary>
    public class EnumerateDisplayAreasVisitor : IDisplayAreaNodeVisitor
    {
        /// <summary>
        /// Each read returns a new array built from the names gathered so far.
        /// </summary>
        public string[] DisplayAreaNames
        {
            get {return ListUtils.CastToArray(displayAreaList); }
        }

        private readonly List<string> displayAreaList = new List<string>();

        public void Visit(DisplayAreaTreeNode node)
        {
            // The starting node comes first, then its descendants depth-first in child order.
            displayAreaList.Add(node.DisplayAreaName);
            AcceptForTree(node);
        }

        private void AcceptForTree(DisplayAreaTreeNode parent)
        {
            for (int i = 0, iMax = ListUtils.GetCount(parent.Children); i < iMax; ++i)
            {
                parent.Children[i].Accept(this);
            }
        }
    }
}
