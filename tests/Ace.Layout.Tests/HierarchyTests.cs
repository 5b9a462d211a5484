/*
 * Checks the display-area tree. The builder forms the parent-child hierarchy from states given in
 * any order. An area whose parent is not found goes under the named root. A name is added only
 * once. Removing an area also removes its subtree. A visitor walks the names from the root down.
 */
using Ace.Layout.DisplayAreas;
using Ace.Layout.DisplayAreas.Management.Hierarchy;
using Ace.Layout.DisplayAreas.Management.Hierarchy.Visitors;
using Xunit;

namespace Ace.Layout.Tests
{
    public class HierarchyTests
    {
        /// <summary>
        /// Makes a harness state with the given parent area name; null means the area has no
        /// parent.
        /// </summary>
        private static DisplayAreaState State(string areaName, string parentDisplayAreaName)
        {
            DisplayAreaState state = ServiceHarness.State(areaName);
            state.ParentDisplayAreaName = parentDisplayAreaName;
            return state;
        }

        [Fact]
        public void BuildsTheTreeFromStatesThenAddsFindsRemovesAndVisitsAreas()
        {
            // item is listed before its parent menu, so the builder must resolve parents whatever
            // the array order. page has no parent and sits under "root".
            DisplayAreaTree tree = DisplayAreaTreeBuilder.CreateFromArray("root", new[]
            {
                State("item", "menu"), State("page", null), State("menu", "page"), State("header", "page")
            });

            Assert.Equal(new[] { "page", "menu", "item", "header" }, tree.FindChildDisplayAreas("page"));
            Assert.Equal("menu", tree.GetDisplayAreaNode("item").ParentNode.DisplayAreaName);

            tree.Add(State("footer", "page"));
            // Removing menu also removes its child item, as the two null lookups confirm.
            tree.Remove("menu");

            Assert.Null(tree.GetDisplayAreaNode("menu"));
            Assert.Null(tree.GetDisplayAreaNode("item"));
            EnumerateDisplayAreasVisitor visitor = new EnumerateDisplayAreasVisitor();
            tree.Accept(visitor);
            // The visitor lists root first, then the remaining areas in tree order, with header
            // before footer in the order they were added.
            Assert.Equal(new[] { "root", "page", "header", "footer" }, visitor.DisplayAreaNames);
        }

        [Fact]
        public void AreaWithAnUnknownParentGoesUnderTheRootAndANameIsAddedOnce()
        {
            DisplayAreaTree tree = DisplayAreaTreeBuilder.CreateFromArray("root", new[] { State("page", null) });

            tree.Add(State("orphan", "missing"));
            // This second add with an already present name is ignored, so orphan stays under root
            // and does not move under page.
            tree.Add(State("orphan", "page"));

            Assert.Equal("root", tree.GetDisplayAreaNode("orphan").ParentNode.DisplayAreaName);
            Assert.Equal(new[] { "page" }, tree.FindChildDisplayAreas("page"));
        }
    }
}
