using System;
using System.Collections.Generic;
using Ace.Core.Notifications;
using Ace.Core.Services;
using Ace.Layout.DisplayAreas;
using Ace.Layout.DisplayAreas.Management;
using Ace.Layout.DisplayAreas.Management.Observers;
using Ace.Logging;
using Ace.Widgets.Presentation;
using Ace.Widgets.Variants;

namespace Ace.Layout.Example
{
    /// <summary>
    /// Does the host's part: creates the display area classes, registers them with the stand-in host,
    /// and sends the notifications that drive each job, printing what follows from each step.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Collects the managers from every step's completed builds, so each Step prints all
        /// widgets built so far, not just the new ones.
        /// </summary>
        private static readonly List<WidgetLifetimeManager> widgets = new List<WidgetLifetimeManager>();

        public static void Main()
        {
            ServiceHost host = new ServiceHost();
            WidgetContainerMonitor widgetContainerMonitor = new WidgetContainerMonitor();
            DisplayAreaUpdateMonitor displayAreaUpdateMonitor = new DisplayAreaUpdateMonitor();
            DisplayAreasProxy displayAreasProxy = new DisplayAreasProxy();
            // Registered before the service so that, by the time RegisterService calls OnRegister,
            // the proxy can be retrieved under its NAME.
            host.RegisterProxy(DisplayAreasProxy.NAME, displayAreasProxy);
            // RegisterService throws ArgumentException unless the service's RegisterType id equals
            // the configuration's serviceType, and it routes each entry of the service's
            // notification map to the host.
            host.RegisterService(new DisplayAreaManagementServiceConfiguration(),
                new DisplayAreaManagementService(new TextLogger(Console.Out), displayAreaUpdateMonitor, widgetContainerMonitor));
            // The host calls every handler added under a name, so this line prints whenever
            // anything sends REQUEST_DISPLAY_AREAS.
            host.AddNotification(ServiceNotificationTypes.REQUEST_DISPLAY_AREAS,
                notification => Console.WriteLine("host heard " + notification.Name + " for " + notification.Type));
            // Only "body" is known at first, and pageTop registers in a later step.
            widgetContainerMonitor.RegisterWidgetContainer("body");

            // SetDisplayAreaState drops a state that DisplayAreaUtils judges invalid and merges
            // into a stored state of the same name; only a new name is added to the tree.
            displayAreasProxy.SetDisplayAreaState(CreateState("page", "body", "PageWidget", "default", null));
            displayAreasProxy.SetDisplayAreaState(CreateState("header", "pageTop", "HeaderWidget", "wide", "page"));
            DisplayAreaState menu = CreateState("menu", "body", "MenuWidget", "compact", "page");
            menu.PersistWidgets = true;
            menu.ParentWidgetId = "page-widget-1";
            displayAreasProxy.SetDisplayAreaState(menu);
            displayAreasProxy.SetDisplayAreaState(CreateState("spacer", "body", null, null, "page"));
            // These are the same names that RemoveDisplayAreaState would drop from the states for
            // "page".
            Console.WriteLine("areas under page: " + string.Join(", ", displayAreasProxy.DisplayAreaTree.FindChildDisplayAreas("page")));

            GroupedDisplayAreaChangeObserver groupedObserver = new GroupedDisplayAreaChangeObserver(displayAreasProxy);
            groupedObserver.RegisterDisplayArea(new ExpectedDisplayAreaState("page", "PageWidget", "default"));
            groupedObserver.RegisterDisplayArea(new ExpectedDisplayAreaState("header", "HeaderWidget", "wide"));
            groupedObserver.OnAllDisplayAreasUpdated = names => Console.WriteLine("grouped observer: all expected areas updated: " + string.Join(", ", names));
            displayAreaUpdateMonitor.Add(groupedObserver);
            DisplayAreaUpdatedObserver updatedObserver = new DisplayAreaUpdatedObserver();
            updatedObserver.RegisterDisplayArea("menu");
            updatedObserver.RegisterDisplayArea("spacer");
            updatedObserver.OnDisplayAreaUpdated = state => Console.WriteLine("updated observer: " + state.AreaName + " updated, awaiting content: " + state.AwaitingContent);
            displayAreaUpdateMonitor.Add(updatedObserver);

            Step("CREATE_DISPLAY_AREA page (its container is registered)", () => host.SendNotification(ServiceNotificationTypes.CREATE_DISPLAY_AREA, null, "page"));
            Step("CREATE_DISPLAY_AREA header (its container is not)", () => host.SendNotification(ServiceNotificationTypes.CREATE_DISPLAY_AREA, null, "header"));
            // WidgetContainerRegistered is raised only the first time a key is added, so
            // registering pageTop again would raise nothing.
            Step("header's container pageTop registers", () => widgetContainerMonitor.RegisterWidgetContainer("pageTop"));
            Step("CREATE_DISPLAY_AREA menu and spacer (spacer has no widget type)", () =>
            {
                host.SendNotification(ServiceNotificationTypes.CREATE_DISPLAY_AREA, null, "menu");
                host.SendNotification(ServiceNotificationTypes.CREATE_DISPLAY_AREA, null, "spacer");
            });
            Step("CREATE_OR_REUSE_AND_SET_DISPLAY_AREA menu, after setting its action properties", () =>
            {
                // Same name as the stored menu, so SetDisplayAreaState merges this into it instead
                // of adding a second tree node.
                DisplayAreaState changedMenu = CreateState("menu", "body", "MenuWidget", "compact", "page");
                changedMenu.PersistWidgets = true;
                changedMenu.ActionProperties = new Dictionary<string, object> { { "collapsed", true } };
                displayAreasProxy.SetDisplayAreaState(changedMenu);
                host.SendNotification(ServiceNotificationTypes.CREATE_OR_REUSE_AND_SET_DISPLAY_AREA, null, "menu");
            });
            Step("DESTROY_DISPLAY_AREA menu (persisting) and header", () =>
            {
                host.SendNotification(ServiceNotificationTypes.DESTROY_DISPLAY_AREA, null, "menu");
                host.SendNotification(ServiceNotificationTypes.DESTROY_DISPLAY_AREA, null, "header");
            });
            Step("CREATE_OR_REUSE_DISPLAY_AREA menu and header", () =>
            {
                host.SendNotification(ServiceNotificationTypes.CREATE_OR_REUSE_DISPLAY_AREA, null, "menu");
                host.SendNotification(ServiceNotificationTypes.CREATE_OR_REUSE_DISPLAY_AREA, null, "header");
            });
            // Its name was never set in the proxy, so GetDisplayAreaState returns null for it.
            Step("CREATE_DISPLAY_AREA footer, which the proxy doesn't hold", () => host.SendNotification(ServiceNotificationTypes.CREATE_DISPLAY_AREA, null, "footer"));
            // RemoveService takes the service's handlers off the host before disposing it, so
            // later notifications of those names reach only Program's own handler.
            Step("dispose the service", () => host.RemoveService(DisplayAreaManagementServiceConfiguration.NAME));
        }

        /// <summary>
        /// PersistWidgets, ActionProperties, ParentWidgetId and AwaitingContent keep their defaults
        /// (false, null, null, false) unless the caller sets them.
        /// </summary>
        private static DisplayAreaState CreateState(string areaName, string widgetContainerKey, string widgetType, string widgetVariant, string parentDisplayAreaName)
        {
            DisplayAreaState state = new DisplayAreaState(areaName, widgetContainerKey);
            state.WidgetType = widgetType;
            state.WidgetVariant = widgetVariant;
            state.ParentDisplayAreaName = parentDisplayAreaName;
            return state;
        }

        /// <summary>
        /// Runs one step, completes the widget builds it asked for, and prints every widget built so far.
        /// </summary>
        private static void Step(string title, Action step)
        {
            Console.WriteLine();
            Console.WriteLine("== " + title);
            step();
            // Builds complete only here, never inside Build. The pending queue is thread-static,
            // so this completes the builds this thread requested, including any requested from an
            // OnBuildComplete callback.
            widgets.AddRange(WidgetVariantLifetimeManagerBuilder.CompletePendingBuilds());
            foreach (WidgetLifetimeManager widget in widgets)
            {
                // Properties may have been replaced by an UPDATE_DISPLAY_AREA_PROPERTIES
                // notification, so this prints the latest set, each entry as "[key, value]".
                Console.WriteLine("widget of " + widget.Properties[Strings.DISPLAY_AREA_NAME] + ": " + widget + " (properties: " + string.Join(", ", widget.Properties) + ")");
            }
        }
    }
}
