using System.Collections.Generic;
using System.IO;
using Ace.Core.Notifications;
using Ace.Core.Services;
using Ace.Layout.DisplayAreas;
using Ace.Layout.DisplayAreas.Management;
using Ace.Layout.DisplayAreas.Management.Observers;
using Ace.Logging;
using Ace.Widgets.Presentation;
using Ace.Widgets.Variants;

namespace Ace.Layout.Tests
{
    /// <summary>
    /// The service joined as the host joins it: the proxy and the service registered with the stand-in host,
    /// the container "body" registered, and what the monitor, the logger and the host hear recorded.
    /// </summary>
    internal class ServiceHarness
    {
        public readonly ServiceHost Host = new ServiceHost();
        public readonly WidgetContainerMonitor Containers = new WidgetContainerMonitor();
        public readonly DisplayAreaUpdateMonitor Monitor = new DisplayAreaUpdateMonitor();
        public readonly DisplayAreasProxy Proxy = new DisplayAreasProxy();
        public readonly StringWriter Log = new StringWriter();
        public readonly UpdateRecorder Updates = new UpdateRecorder();
        public readonly List<INotification> Requests = new List<INotification>();

        public ServiceHarness()
        {
            WidgetVariantLifetimeManagerBuilder.CompletePendingBuilds();
            Host.RegisterProxy(DisplayAreasProxy.NAME, Proxy);
            Host.RegisterService(new DisplayAreaManagementServiceConfiguration(), new DisplayAreaManagementService(new TextLogger(Log), Monitor, Containers));
            Host.AddNotification(ServiceNotificationTypes.REQUEST_DISPLAY_AREAS, Requests.Add);
            Containers.RegisterWidgetContainer("body");
            Monitor.Add(Updates);
        }

        public static DisplayAreaState State(string areaName, string widgetType = "Widget", string widgetVariant = "v1", string widgetContainerKey = "body")
        {
            DisplayAreaState state = new DisplayAreaState(areaName, widgetContainerKey);
            state.WidgetType = widgetType;
            state.WidgetVariant = widgetVariant;
            return state;
        }

        /// <summary>
        /// Stores the state in the proxy and gives back the stored state.
        /// </summary>
        public DisplayAreaState Add(DisplayAreaState state)
        {
            Proxy.SetDisplayAreaState(state);
            return Proxy.GetDisplayAreaState(state.AreaName);
        }

        /// <summary>
        /// Sends the notification for the area, then completes the builds it asked for.
        /// </summary>
        /// <returns>The widgets built.</returns>
        public WidgetLifetimeManager[] Send(string notificationName, string areaName)
        {
            Host.SendNotification(notificationName, null, areaName);
            return WidgetVariantLifetimeManagerBuilder.CompletePendingBuilds();
        }
    }

    /// <summary>
    /// Records each update it hears as the area's name and whether it awaits content.
    /// </summary>
    internal class UpdateRecorder : IDisplayAreaChangeObserver
    {
        public readonly List<string> Heard = new List<string>();

        public void DisplayAreaUpdated(DisplayAreaState displayArea)
        {
            Heard.Add(displayArea.AreaName + (displayArea.AwaitingContent ? " awaiting" : " active"));
        }
    }
}
