using System.Collections.Generic;
using Ace.Layout.DisplayAreas.Management.Hierarchy.Visitors;

namespace Ace.Layout.DisplayAreas.Management.Hierarchy
{
    /// <summary>
    /// Node use to represent node aspect of DisplayAreas hierarchy.
    /// </summary>
    public class DisplayAreaTreeNode : IVisitableDisplayAreaNode
    {
        private const int INVALID_INDEX = -1;
        #region Data Members

        public string DisplayAreaName
        {
            get { return displayAreaName; }
        }

        public DisplayAreaTreeNode ParentNode
        {
            get { return parentNode; }
            private set { parentNode = value; }
        }

        public List<DisplayAreaTreeNode> Children
        {
            get { return children; }
        }
        
        /// <summary>
        /// The indexer searches only this node's direct children, not deeper descendants.
        /// </summary>
        public DisplayAreaTreeNode this[string displayAreaName]
        {
            get { return GetChild(displayAreaName); }
        }

        /// <summary>
        /// The display area name this display area node represents.
        /// </summary>
        private readonly string displayAreaName;

        /// <summary>
        /// Each DisplayAreaTreeNode has a parent.
        /// </summary>
        private DisplayAreaTreeNode parentNode;

        /// <summary>
        /// Each DisplayAreaTreeNode has zero to many children.
        /// </summary>
        private List<DisplayAreaTreeNode> children;

        #endregion
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayAreaTreeNode"/> class.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        public DisplayAreaTreeNode(string displayAreaName)
        {
            this.displayAreaName = displayAreaName;
            children = new List<DisplayAreaTreeNode>();
        }

        #region Public Methods

        /// <summary>
        /// Adds the supplied node as a child of this node.
        /// </summary>
        /// <param name="childNode">The child node to add.</param>
        public void AddChild(DisplayAreaTreeNode childNode)
        {
            if (childNode == null || string.IsNullOrEmpty(childNode.displayAreaName))
            {
                return;
            }

            // The parent is set without detaching the child from any earlier parent, so a node
            // added twice appears in both child lists.
            childNode.ParentNode = this;

            children.Add(childNode);    
        }

        /// <summary>
        /// Gets the child with supplied name.
        /// </summary>
        /// <param name="childDisplayAreaName">Name of the child display area.</param>
        /// <returns>Node if the child exists, otherwise <c>null</c>.</returns>
        public DisplayAreaTreeNode GetChild(string childDisplayAreaName)
        {
            int index = GetIndexOfChildNamed(childDisplayAreaName);
            // Any negative index counts as not found.
            if (index <= INVALID_INDEX)
            {
                return null;
            }

            return children[index];
        }

        /// <summary>
        /// Removes the child.
        /// </summary>
        /// <param name="childDisplayAreaName">Name of the child display area.</param>
        public void RemoveChild(string childDisplayAreaName)
        {
            int index = GetIndexOfChildNamed(childDisplayAreaName);
            if (index <= INVALID_INDEX)
            {
                return;
            }

            children.RemoveAt(index);
        }

        #endregion
        
        #region Internal Interface

        public void Accept(IDisplayAreaNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the index of child named.
        /// </summary>
        /// <param name="childDisplayAreaName">Name of the child display area.</param>
        /// <returns>Index of the child named when it exists, otherwise invalid index value.</returns>
        private int GetIndexOfChildNamed(string childDisplayAreaName)
        {
            if (string.IsNullOrEmpty(childDisplayAreaName))
            {
                return INVALID_INDEX;
            }

            for (int i = 0, iMax = ListUtils.GetCount(children); i < iMax; ++i)
            {
                if (children[i].DisplayAreaName == childDisplayAreaName)
                {
                    return i;
                }
            }

            return INVALID_INDEX;
        }
        #endregion
    }
}
