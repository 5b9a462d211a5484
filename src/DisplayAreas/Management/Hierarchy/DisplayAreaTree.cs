/*
 * Keeps the parent-child hierarchy of display areas as a root node plus a name index, and updates
 * both on every add and remove. Add looks up the parent through the index and falls back to the
 * root when none is found. Remove detaches a node from its parent and drops it and every
 * descendant from the index. Name lookups go through the index, while visitors given to Accept
 * start at the root.
 */
using Ace.Layout.DisplayAreas.Management.Hierarchy.Visitors;

namespace Ace.Layout.DisplayAreas.Management.Hierarchy
{
    /// <summary>
    /// Manage DisplayAreaStates' parent-child relationship.
    /// </summary>
    public class DisplayAreaTree : IVisitableDisplayAreaNode
    {
        
        /// <summary>
        /// Top of the hierarchy; an area with no parent, or whose parent is not indexed, is
        /// attached here.
        /// </summary>
        private readonly DisplayAreaTreeNode root;
        /// <summary>
        /// Name lookup for nodes; once a name is removed from here, Add, Remove and
        /// GetDisplayAreaNode treat it as absent.
        /// </summary>
        private readonly DisplayAreaTreeIndices indices;

        internal DisplayAreaTree(DisplayAreaTreeNode root, DisplayAreaTreeIndices indices)
        {
            this.root = root;
            this.indices = indices;
        }

        #region Public Methods

        /// <summary>
        /// Adds a new display area to tree.
        /// </summary>
        /// <param name="displayAreaState">DisplayAreaState to add.</param>
        public void Add(DisplayAreaState displayAreaState)
        {
            // A state with no container key or no area name is ignored, and so is a name already
            // indexed, so a duplicate never replaces an existing node.
            if (!DisplayAreaUtils.IsDisplayAreaValid(displayAreaState) || indices.ContainsNode(displayAreaState.AreaName))
            {
                return;
            }

            DisplayAreaTreeNode newNode = new DisplayAreaTreeNode(displayAreaState.AreaName);
            // The parent is looked up before the new node is indexed, so a state naming itself as
            // parent gets null and lands under the root. A parent added later does not adopt this
            // node.
            DisplayAreaTreeNode parentNode = GetDisplayAreaNode(displayAreaState.ParentDisplayAreaName);

            AddNodeToIndices(newNode);
            AddChildNodeToParent(newNode, parentNode);
        }

        /// <summary>
        /// Removes the display area from tree.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        public void Remove(string displayAreaName)
        {
            if (!indices.ContainsNode(displayAreaName))
            {
                return;
            }

            DisplayAreaTreeNode nodeToRemove = GetDisplayAreaNode(displayAreaName);

            RemoveNodeFromTree(nodeToRemove);
        }

        /// <summary>
        /// Gets the display area node.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        /// <returns>The display area node if it exists.</returns>
        public DisplayAreaTreeNode GetDisplayAreaNode(string displayAreaName)
        {
            return indices.GetNode(displayAreaName);
        }

        /// <summary>
        /// Finds all child display areas.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        /// <returns>Display area names of the child display areas.</returns>
        public string[] FindChildDisplayAreas(string displayAreaName)
        {
            DisplayAreaTreeNode startingNode = GetDisplayAreaNode(displayAreaName);
            if (startingNode == null)
            {
                // An unknown or empty name gives null rather than an empty array.
                return null;
            }

            EnumerateDisplayAreasVisitor enumerateVisitor = new EnumerateDisplayAreasVisitor();
            enumerateVisitor.Visit(startingNode);

            // The visitor records the starting node first, so the result holds displayAreaName
            // itself and then its descendants in depth-first order.
            return enumerateVisitor.DisplayAreaNames;
        }

        public void Accept(IDisplayAreaNodeVisitor visitor)
        {
            visitor.Visit(root);
        }

        #endregion
        
        #region Private Methods

        private void AddNodeToIndices(DisplayAreaTreeNode newNode)
        {
            if (newNode == null)
            {
                return;
            }

            indices.AddNode(newNode);
        }

        private void AddChildNodeToParent(DisplayAreaTreeNode node, DisplayAreaTreeNode parent)
        {
            if (node == null)
            {
                return;
            }

            DisplayAreaTreeNode nodeToBeParent = parent;
            if (parent == null)
            {
                nodeToBeParent = root;
            }

            nodeToBeParent.AddChild(node);
        }

        private void RemoveNodeFromTree(DisplayAreaTreeNode nodeToRemove)
        {
            if (nodeToRemove == null)
            {
                return;
            }

            if (nodeToRemove.ParentNode != null)
            {
                // Detaching the node from its parent takes the whole subtree out of reach of walks
                // that start from Accept.
                nodeToRemove.ParentNode.RemoveChild(nodeToRemove.DisplayAreaName);
            }

            indices.RemoveNode(nodeToRemove.DisplayAreaName);
            RemoveChildrenOfNode(nodeToRemove);
        }

        private void RemoveChildrenOfNode(DisplayAreaTreeNode nodeToRemove)
        {
            // A leaf has no descendants left to drop from the index.
            if (nodeToRemove == null || ListUtils.IsNullOrEmpty(nodeToRemove.Children))
            {
                return;
            }

            EnumerateDisplayAreasVisitor enumerateVisitor = new EnumerateDisplayAreasVisitor();
            enumerateVisitor.Visit(nodeToRemove);

            string[] names = enumerateVisitor.DisplayAreaNames;
            for (int i = 0, iMax = names.Length; i < iMax; ++i)
            {
                // The enumeration also lists nodeToRemove itself, which is already unindexed, so
                // that call does nothing; the child nodes stay linked under the detached node.
                indices.RemoveNode(names[i]);
            }
        }

        #endregion
    }
}
