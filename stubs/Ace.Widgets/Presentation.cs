// Stand-in for the framework's widget container monitor: widget containers register with it by key.
using System;
using System.Collections.Generic;

namespace Ace.Widgets.Presentation
{
    public interface IWidgetContainerMonitor
    {
        /// <summary>
        /// Raised with the container's key once the container is known.
        /// </summary>
        event Action<string> WidgetContainerRegistered;

        bool HasWidgetContainer(string widgetContainerKey);
    }

    public class WidgetContainerMonitor : IWidgetContainerMonitor
    {
        private readonly HashSet<string> widgetContainerKeys = new HashSet<string>();

        public event Action<string> WidgetContainerRegistered;

        public bool HasWidgetContainer(string widgetContainerKey)
        {
            return widgetContainerKey != null && widgetContainerKeys.Contains(widgetContainerKey);
        }

        public void RegisterWidgetContainer(string widgetContainerKey)
        {
            if (widgetContainerKey == null || !widgetContainerKeys.Add(widgetContainerKey))
            {
                return;
            }

            if (WidgetContainerRegistered != null)
            {
                WidgetContainerRegistered(widgetContainerKey);
            }
        }
    }
}
