using System;
using System.Collections.Generic;
using Ace.Layout.DisplayAreas.Management.Hierarchy.Internal;

namespace Ace.Layout.DisplayAreas.Management.Hierarchy
{
    /// <summary>
    /// Builds display hierarchy tree from supplied DisplayAreaState data.
    /// </summary>
    public static class DisplayAreaTreeBuilder
    {
        /// <summary>
        /// Creates a DisplayAreaTree from supplied display area states.
        /// </summary>
        /// <param name="rootDisplayAreaName">The starting root name.</param>
        /// <param name="displayAreaStates">Display area states to create tree data from.</param>
        /// <returns>Display area tree.</returns>
        public static DisplayAreaTree CreateFromArray(string rootDisplayAreaName, DisplayAreaState[] displayAreaStates)
        {
            DisplayAreaStateMap map = DisplayAreaStateMap.Create(rootDisplayAreaName, displayAreaStates);
            return CreateDisplayAreaTreeFromParentChildRelationshipMap(rootDisplayAreaName, map);
        }

        /// <summary>
        /// Creates a DisplayAreaTree from parent-child name relationship map.
        /// </summary>
        /// <param name="rootDisplayAreaName">The stating root name.</param>
        /// <param name="displayAreaStateMap">The parent-child name relationship map.</param>
        /// <returns>DisplayAreaTree.</returns>
        private static DisplayAreaTree CreateDisplayAreaTreeFromParentChildRelationshipMap(string rootDisplayAreaName, DisplayAreaStateMap displayAreaStateMap)
        {
            DisplayAreaTreeNode rootNode = new DisplayAreaTreeNode(rootDisplayAreaName);
            List<DisplayAreaTreeNode> registeredNodes = new List<DisplayAreaTreeNode>();
            // Each node is reported before its children are built, so the index receives the nodes
            // in pre-order, starting with the root.
            CreateTreeFromRootNode(rootNode, displayAreaStateMap, delegate(DisplayAreaTreeNode node)
                                                                      {
                                                                          registeredNodes.Add(node);
                                                                      });

            return new DisplayAreaTree(rootNode, new DisplayAreaTreeIndices(registeredNodes));
        }

        /// <summary>
        /// Builds tree data from given parent node and map. When the onBeforeCreateNodeCallback is
        /// supplied, the callback will be called with the node before it is created.
        /// </summary>
        /// <param name="parent">The parent node.</param>
        /// <param name="relationMap">The map of displayAreaName parent-child relationships.</param>
        /// <param name="onBeforeCreateNodeCallback">Called before the node is created, or if the parent node is created.</param>
        private static void CreateTreeFromRootNode(DisplayAreaTreeNode parent, DisplayAreaStateMap relationMap, Action<DisplayAreaTreeNode> onBeforeCreateNodeCallback)
        {
            if (onBeforeCreateNodeCallback != null)
            {
                onBeforeCreateNodeCallback(parent);
            }

            // A parent with no children gets null here, which the count helper treats as zero
            // children.
            List<string> children = relationMap.GetChildDisplayAreaForName(parent.DisplayAreaName);
            for (int i = 0, iMax = ListUtils.GetCount(children); i < iMax; ++i)
            {
                // Construct children as nodes 
                DisplayAreaTreeNode newNode = new DisplayAreaTreeNode(children[i]);
                // A child name that is null or empty is not attached, but the recursion still runs
                // for it and it is still indexed when the name is not null.
                parent.AddChild(newNode);
                // Recursively build entire tree
                CreateTreeFromRootNode(newNode, relationMap, onBeforeCreateNodeCallback);
            }
        }
    }
}
