/*
 * Checks the display-area state store and its helpers. The proxy keeps states by area name and
 * keeps its area tree in step with them. A state needs an area name and a container key to be
 * valid. Merging an update either changes the stored state in place or gives back a new one when
 * the container key changes. States come from ServiceHarness.State, whose defaults are widget type
 * "Widget", variant "v1" and container "body", so each fact only spells out the fields it varies.
 */
using System.Collections.Generic;
using Ace.Layout.DisplayAreas;
using Ace.Layout.Widget;
using Ace.Layout.Widget.Nodes;
using Xunit;

namespace Ace.Layout.Tests
{
    public class DisplayAreasTests
    {
        [Fact]
        public void ProxyIgnoresAnInvalidStateAndMergesANewStateIntoTheStoredOne()
        {
            DisplayAreasProxy proxy = new DisplayAreasProxy();
            DisplayAreaState stored = ServiceHarness.State("page");
            proxy.SetDisplayAreaState(stored);
            // A null container key makes this state invalid, so the proxy is expected to skip it
            // and leave the stored "page" state as it was.
            proxy.SetDisplayAreaState(ServiceHarness.State("page", "Ignored", "v1", null));
            // This state has the same container key "body" as the stored one, so its widget fields
            // are copied into the stored object instead of replacing it, which the Assert.Same
            // below checks.
            proxy.SetDisplayAreaState(ServiceHarness.State("page", "Other", "v2", "body"));

            Assert.Same(stored, proxy.GetDisplayAreaState("page"));
            Assert.Equal("Other", stored.WidgetType);
            Assert.Equal("v2", stored.WidgetVariant);

            // A different container key makes the merge give back a new state object, so the
            // asserts read it through the proxy again instead of through the old reference.
            proxy.SetDisplayAreaState(ServiceHarness.State("page", "Moved", "v3", "elsewhere"));

            Assert.Equal("elsewhere", proxy.GetDisplayAreaState("page").WidgetContainerKey);
            Assert.Equal("Moved", proxy.GetDisplayAreaState("page").WidgetType);
        }

        [Fact]
        public void DecoratesAnAreaNameWithAUniqueId()
        {
            // The name and the id are joined with "#", so "main" and "7" give "main#7".
            Assert.Equal("main#7", DisplayAreaUtils.DecorateDisplayAreaNameWithUniqueId("main", "7"));
        }

        [Fact]
        public void ProxyKeepsStatesByNameWithTheTreeInStep()
        {
            DisplayAreasProxy proxy = new DisplayAreasProxy();
            DisplayAreaState header = ServiceHarness.State("header");
            // Parent names are set before each state is stored, so the proxy can hang header under
            // page and item under header in its tree.
            header.ParentDisplayAreaName = "page";
            DisplayAreaState item = ServiceHarness.State("item");
            item.ParentDisplayAreaName = "header";
            proxy.SetDisplayAreaState(ServiceHarness.State("page"));
            proxy.SetDisplayAreaState(header);
            proxy.SetDisplayAreaState(item);

            Assert.Same(header, proxy.GetDisplayAreaState("header"));
            // A null name finds no state; it does not throw.
            Assert.Null(proxy.GetDisplayAreaState(null));
            Assert.Equal(3, proxy.DisplayAreas.Length);
            // The result lists the named area itself first and then its descendants, so "page"
            // yields page, header, item.
            Assert.Equal(new[] { "page", "header", "item" }, proxy.DisplayAreaTree.FindChildDisplayAreas("page"));

            // Removing header also drops its descendant item from the proxy, not just from the
            // tree, as the ContainsDisplayArea checks show.
            proxy.RemoveDisplayAreaState("header");

            Assert.True(proxy.ContainsDisplayArea("page"));
            Assert.False(proxy.ContainsDisplayArea("header"));
            Assert.False(proxy.ContainsDisplayArea("item"));
            Assert.Equal(new[] { "page" }, proxy.DisplayAreaTree.FindChildDisplayAreas("page"));
        }

        [Fact]
        public void StateWithoutAreaNameOrContainerKeyIsInvalid()
        {
            // The harness defaults make "page" valid; an empty area name, a null container key and
            // a null state are each invalid.
            Assert.True(DisplayAreaUtils.IsDisplayAreaValid(ServiceHarness.State("page")));
            Assert.False(DisplayAreaUtils.IsDisplayAreaValid(ServiceHarness.State("")));
            Assert.False(DisplayAreaUtils.IsDisplayAreaValid(ServiceHarness.State("page", "Widget", "v1", null)));
            Assert.False(DisplayAreaUtils.IsDisplayAreaValid(null));
        }

        [Fact]
        public void MergeKeepsTheContainerKeyWhenTheNewOneIsEmptyAndTakesTheNewWidgetFields()
        {
            // Existing gets the default container "body". The update passes an empty container
            // key, which the merge treats as keeping the existing key, not as a move.
            DisplayAreaState existing = ServiceHarness.State("page", "Old", "v0");
            DisplayAreaState update = ServiceHarness.State("page", "New", "v1", "");
            update.PersistWidgets = true;
            update.DisplayAreaType = DisplayAreaTypeEnum.Stateless;
            update.ActionProperties = new Dictionary<string, object>();

            DisplayAreaState merged = DisplayAreaUtils.UpdateExistingDisplayArea(existing, update);

            // Without a container change the merge writes into existing and returns that same
            // object.
            Assert.Same(existing, merged);
            Assert.Equal("body", merged.WidgetContainerKey);
            Assert.Equal("New", merged.WidgetType);
            Assert.Equal("v1", merged.WidgetVariant);
            Assert.True(merged.PersistWidgets);
            Assert.Equal(DisplayAreaTypeEnum.Stateless, merged.DisplayAreaType);
            // The action properties dictionary is taken over by reference, not copied.
            Assert.Same(update.ActionProperties, merged.ActionProperties);
        }

        [Fact]
        public void StoredStateIsReplacedByOneWithANewContainerKey()
        {
            DisplayAreaState existing = ServiceHarness.State("page", "Old", "v0", "body");

            // The new key "elsewhere" differs from "body", so the merge is expected to return a
            // new state and leave existing untouched.
            DisplayAreaState merged = DisplayAreaUtils.UpdateExistingDisplayArea(existing, ServiceHarness.State("page", "New", "v1", "elsewhere"));

            Assert.NotSame(existing, merged);
            Assert.Equal("page", merged.AreaName);
            Assert.Equal("elsewhere", merged.WidgetContainerKey);
            Assert.Equal("New", merged.WidgetType);
        }

        [Fact]
        public void DisplayAreaNodeDescribesADisplayArea()
        {
            DisplayAreaNode node = new DisplayAreaNode();

            Assert.Equal(LayoutNodeTypeEnum.DisplayArea, node.Type);
        }
    }
}
