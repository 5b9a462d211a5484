/*
 * Drives the display-area management service through the harness. Each fact sends host
 * notifications for areas stored in the proxy and completes the widget builds they start. The
 * facts cover building and starting an area's widget, waiting for an unregistered widget
 * container, and a build whose state changed in the meantime. They also cover destroying areas
 * with and without persisted widgets, rebuilding or updating an existing widget, removing the
 * service, notifications without an area name, and how a widget's parent name is chosen. xUnit
 * creates a new instance per fact, so each fact gets a fresh harness from the field initializer.
 */
using System.Collections.Generic;
using Ace.Core.Notifications;
using Ace.Layout.DisplayAreas;
using Ace.Layout.DisplayAreas.Management;
using Ace.Widgets.Variants;
using Xunit;

namespace Ace.Layout.Tests
{
    public class ServiceTests
    {
        private const string CREATE = ServiceNotificationTypes.CREATE_DISPLAY_AREA;
        private const string DESTROY = ServiceNotificationTypes.DESTROY_DISPLAY_AREA;

        private readonly ServiceHarness harness = new ServiceHarness();

        [Fact]
        public void CreateBuildsAndStartsTheAreasWidgetAndMarksTheAreaActive()
        {
            DisplayAreaState page = ServiceHarness.State("page");
            page.ActionProperties = new Dictionary<string, object> { { "title", "Home" } };
            // harness.Add returns the proxy's stored state, so later asserts read the object the
            // service updates.
            page = harness.Add(page);

            WidgetLifetimeManager widget = Assert.Single(harness.Send(CREATE, "page"));

            // With no parent area and no parent widget id, the expected parent name is
            // "root.page".
            Assert.Equal(new[] { "Widget", "v1", "body", "root.page" }, new[] { widget.Model.VariantType, widget.Model.VariantName, widget.Model.WidgetContainerKey, widget.Model.ParentName });
            Assert.Equal("Home", widget.Properties["title"]);
            Assert.Equal("page", widget.Properties[Strings.DISPLAY_AREA_NAME]);
            // The widget's properties gain the area name under Strings.DISPLAY_AREA_NAME while the
            // area's own ActionProperties stays without that key, so the widget gets a separate
            // dictionary.
            Assert.False(page.ActionProperties.ContainsKey(Strings.DISPLAY_AREA_NAME));
            Assert.Equal(new[] { "Start" }, widget.Calls);
            Assert.False(page.AwaitingContent);
            // The monitor hears the area first as awaiting content and then as active once the
            // widget has started.
            Assert.Equal(new[] { "page awaiting", "page active" }, harness.Updates.Heard);
        }

        [Fact]
        public void AreaWithoutWidgetTypeIsMarkedActiveWithNoWidgetAndAnUnknownAreaIsLogged()
        {
            // A null widget type and variant leave nothing to build.
            DisplayAreaState spacer = harness.Add(ServiceHarness.State("spacer", null, null));
            // Set to awaiting so the assert below shows that create clears the flag even when no
            // widget is built.
            spacer.AwaitingContent = true;

            Assert.Empty(harness.Send(CREATE, "spacer"));
            // footer was never stored in the proxy, so the service only logs a warning that names
            // it.
            Assert.Empty(harness.Send(CREATE, "footer"));

            Assert.False(spacer.AwaitingContent);
            // Only spacer produces an update; the unknown footer produces none.
            Assert.Equal(new[] { "spacer active" }, harness.Updates.Heard);
            Assert.Contains("WARN", harness.Log.ToString());
            Assert.Contains("footer", harness.Log.ToString());
        }

        [Fact]
        public void AreaWaitsForItsWidgetContainerToRegister()
        {
            harness.Add(ServiceHarness.State("header", "Widget", "v1", "top"));

            // Container "top" is not registered yet, so create builds nothing.
            Assert.Empty(harness.Send(CREATE, "header"));
            // Registering the container lets the deferred creation go ahead; its build then
            // completes and the widget is started.
            harness.Containers.RegisterWidgetContainer("top");

            WidgetLifetimeManager widget = Assert.Single(WidgetVariantLifetimeManagerBuilder.CompletePendingBuilds());
            Assert.Equal(new[] { "Start" }, widget.Calls);
        }

        [Fact]
        public void BuildResultForAChangedStateIsKeptUnstartedWhenPersistingAndDisposedOtherwise()
        {
            DisplayAreaState menu = ServiceHarness.State("menu");
            menu.PersistWidgets = true;
            harness.Add(menu);
            harness.Add(ServiceHarness.State("page"));
            // Sent directly instead of through Send, so both builds stay pending while the states
            // change below.
            harness.Host.SendNotification(CREATE, null, "menu");
            harness.Host.SendNotification(CREATE, null, "page");
            // menu's variant changes on the stored object and page is replaced by a state with
            // another widget type, so both pending builds now belong to changed states.
            menu.WidgetVariant = "v2";
            harness.Add(ServiceHarness.State("page", "Other", "v1"));

            // The builds complete in the order they were requested: menu first, then page.
            WidgetLifetimeManager[] widgets = WidgetVariantLifetimeManagerBuilder.CompletePendingBuilds();

            // menu persists widgets, so its widget is kept and not started; page does not, so its
            // widget is disposed.
            Assert.Empty(widgets[0].Calls);
            Assert.Equal(new[] { "Dispose" }, widgets[1].Calls);
            // Creating menu again uses the kept widget, so no build is pending and the kept widget
            // is started.
            Assert.Empty(harness.Send(CREATE, "menu"));
            Assert.Equal(new[] { "Start" }, widgets[0].Calls);
        }

        [Fact]
        public void DestroyDisposesOrDeactivatesTheWidgetAndCancelsADeferredCreation()
        {
            DisplayAreaState menu = ServiceHarness.State("menu");
            menu.PersistWidgets = true;
            harness.Add(menu);
            harness.Add(ServiceHarness.State("page"));
            harness.Add(ServiceHarness.State("header", "Widget", "v1", "top"));
            WidgetLifetimeManager menuWidget = harness.Send(CREATE, "menu")[0];
            WidgetLifetimeManager pageWidget = harness.Send(CREATE, "page")[0];
            // header's container is not registered, so its creation is deferred.
            harness.Send(CREATE, "header");

            harness.Send(DESTROY, "menu");
            harness.Send(DESTROY, "page");
            harness.Send(DESTROY, "header");
            // Registering top after header was destroyed must not bring back its creation, as the
            // empty build list below shows.
            harness.Containers.RegisterWidgetContainer("top");

            Assert.Empty(WidgetVariantLifetimeManagerBuilder.CompletePendingBuilds());
            // The persisting menu widget is deactivated, while page's widget is disposed.
            Assert.Equal(new[] { "Start", "Deactivate" }, menuWidget.Calls);
            Assert.Equal(new[] { "Start", "Dispose" }, pageWidget.Calls);

            // menu comes back by restarting its deactivated widget with no new build, while page
            // needs a fresh build.
            Assert.Empty(harness.Send(CREATE, "menu"));
            Assert.Single(harness.Send(CREATE, "page"));
            Assert.Equal(new[] { "Start", "Deactivate", "Start" }, menuWidget.Calls);
        }

        [Fact]
        public void CreateOrReuseRebuildsTheWidgetThenRequestsTheDisplayAreas()
        {
            harness.Add(ServiceHarness.State("page"));
            WidgetLifetimeManager first = harness.Send(CREATE, "page")[0];

            // Create-or-reuse on an existing area disposes the old widget and builds and starts a
            // new one.
            WidgetLifetimeManager second = Assert.Single(harness.Send(ServiceNotificationTypes.CREATE_OR_REUSE_DISPLAY_AREA, "page"));

            Assert.Equal(new[] { "Start", "Dispose" }, first.Calls);
            Assert.Equal(new[] { "Start" }, second.Calls);
            // Afterwards the service sends a single REQUEST_DISPLAY_AREAS notification, and its
            // type is the area name.
            INotification request = Assert.Single(harness.Requests);
            Assert.Equal("page", request.Type);
        }

        [Fact]
        public void CreateOrReuseAndSetPushesTheAreasPropertiesToItsWidget()
        {
            harness.Add(ServiceHarness.State("page"));
            WidgetLifetimeManager widget = harness.Send(CREATE, "page")[0];
            DisplayAreaState changed = ServiceHarness.State("page");
            changed.ActionProperties = new Dictionary<string, object> { { "title", "Home" } };
            // The container key is unchanged, so this state merges into the stored page in place
            // and carries the new title.
            harness.Add(changed);
            // Cleared so that only the updates from the set notification are checked.
            harness.Updates.Heard.Clear();

            harness.Send(ServiceNotificationTypes.CREATE_OR_REUSE_AND_SET_DISPLAY_AREA, "page");

            // No rebuild happens: the existing widget gets an UPDATE_DISPLAY_AREA_PROPERTIES call
            // with the merged properties plus the area name.
            Assert.Equal(new[] { "Start", ServiceNotificationTypes.UPDATE_DISPLAY_AREA_PROPERTIES }, widget.Calls);
            Assert.Equal("Home", widget.Properties["title"]);
            Assert.Equal("page", widget.Properties[Strings.DISPLAY_AREA_NAME]);
            Assert.Equal(new[] { "page active" }, harness.Updates.Heard);
        }

        [Fact]
        public void DisposedServiceNoLongerHearsContainersAndDisposesItsWidgets()
        {
            harness.Add(ServiceHarness.State("page"));
            harness.Add(ServiceHarness.State("header", "Widget", "v1", "top"));
            WidgetLifetimeManager widget = harness.Send(CREATE, "page")[0];
            harness.Send(CREATE, "header");

            // Removing the service disposes its started widget and stops it from hearing container
            // registrations, so registering top builds nothing for the deferred header.
            harness.Host.RemoveService(DisplayAreaManagementServiceConfiguration.NAME);
            harness.Containers.RegisterWidgetContainer("top");

            Assert.Empty(WidgetVariantLifetimeManagerBuilder.CompletePendingBuilds());
            Assert.Equal(new[] { "Start", "Dispose" }, widget.Calls);
        }

        [Theory]
        [InlineData(ServiceNotificationTypes.CREATE_DISPLAY_AREA)]
        [InlineData(ServiceNotificationTypes.DESTROY_DISPLAY_AREA)]
        [InlineData(ServiceNotificationTypes.CREATE_OR_REUSE_DISPLAY_AREA)]
        [InlineData(ServiceNotificationTypes.CREATE_OR_REUSE_AND_SET_DISPLAY_AREA)]
        public void NotificationWithoutAnAreaNameDoesNothing(string notificationName)
        {
            // For every notification type, a null or an empty area name must leave no log entry,
            // no request and no update.
            Assert.Empty(harness.Send(notificationName, null));
            Assert.Empty(harness.Send(notificationName, ""));

            Assert.Empty(harness.Log.ToString());
            Assert.Empty(harness.Requests);
            Assert.Empty(harness.Updates.Heard);
        }

        [Fact]
        public void ParentNameComesFromTheParentWidgetIdElseTheNearestAncestorsElseIsGenerated()
        {
            harness.Add(ServiceHarness.State("page"));
            DisplayAreaState menu = ServiceHarness.State("menu");
            menu.ParentDisplayAreaName = "page";
            // menu's parent widget id is used directly as its parent name.
            menu.ParentWidgetId = "page-widget";
            harness.Add(menu);
            DisplayAreaState item = ServiceHarness.State("item");
            item.ParentDisplayAreaName = "menu";
            harness.Add(item);
            DisplayAreaState header = ServiceHarness.State("header");
            header.ParentDisplayAreaName = "page";
            harness.Add(header);

            Assert.Equal("page-widget", harness.Send(CREATE, "menu")[0].Model.ParentName);
            // item has no parent widget id, so it takes the one found on its nearest ancestor,
            // menu.
            Assert.Equal("page-widget", harness.Send(CREATE, "item")[0].Model.ParentName);
            // header's only ancestor page has no parent widget id, so a name is generated, giving
            // "root.page" as it does for page itself.
            Assert.Equal("root.page", harness.Send(CREATE, "header")[0].Model.ParentName);
        }
    }
}
