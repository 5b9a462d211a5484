using System.Collections.Generic;

namespace Ace.Layout.DisplayAreas.Management.Hierarchy
{
    /// <summary>
    /// Provides lookup of tree nodes from name.
    /// </summary>
    public class DisplayAreaTreeIndices
    {
        private readonly Dictionary<string, DisplayAreaTreeNode> displayAreaNodes;

        /// <summary>
        /// Creates display area tree search index from given list of registered nodes.
        /// </summary>
        /// <param name="registeredNodes">The display area tree nodes.</param>
        public DisplayAreaTreeIndices(List<DisplayAreaTreeNode> registeredNodes)
        {
            displayAreaNodes = new Dictionary<string, DisplayAreaTreeNode>();
            AddNodes(registeredNodes);
        }

        /// <summary>
        /// Adds an entire list of nodes.
        /// </summary>
        /// <param name="registeredNodes">The DisplayAreaTreeNodes to add.</param>
        public void AddNodes(List<DisplayAreaTreeNode> registeredNodes)
        {
            for (int i = 0, iMax = ListUtils.GetCount(registeredNodes); i < iMax; ++i)
            {
                AddNode(registeredNodes[i]);
            }
        }

        /// <summary>
        /// Adds the node to list.
        /// </summary>
        /// <param name="displayAreaTreeNode">The DisplayAreaTreeNode to add.</param>
        public void AddNode(DisplayAreaTreeNode displayAreaTreeNode)
        {
            // On a duplicate name the first node wins, and later nodes with that name are not
            // indexed.
            if (displayAreaTreeNode == null || ContainsNode(displayAreaTreeNode.DisplayAreaName))
            {
                return;
            }

            displayAreaNodes[displayAreaTreeNode.DisplayAreaName] = displayAreaTreeNode;
        }

        /// <summary>
        /// Gets the display area tree node for given display area name.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area to search for.</param>
        /// <returns>DisplayAreaTreeNode.</returns>
        public DisplayAreaTreeNode GetNode(string displayAreaName)
        {
            if (!ContainsNode(displayAreaName))
            {
                return null;
            }

            return displayAreaNodes[displayAreaName];
        }

        /// <summary>
        /// Determines if node with supplied name exits in this tree node.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        /// <returns><c>true</c> if node with supplied name exits; otherwise, <c>false</c>.</returns>
        public bool ContainsNode(string displayAreaName)
        {
            // Null and empty names are never treated as present, so the Dictionary is never asked
            // with a null key.
            return !string.IsNullOrEmpty(displayAreaName) && displayAreaNodes.ContainsKey(displayAreaName);
        }

        /// <summary>
        /// Removes the node with name display area name.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        public void RemoveNode(string displayAreaName)
        {
            if (!ContainsNode(displayAreaName))
            {
                return;
            }

            displayAreaNodes.Remove(displayAreaName);
        }
    }
}
