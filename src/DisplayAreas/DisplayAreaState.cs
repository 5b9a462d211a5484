using System.Collections.Generic;

namespace Ace.Layout.DisplayAreas
{
    /// <summary>
    /// State of one display area: the widget container it is shown in, and the widget it shows.
    /// </summary>
    public class DisplayAreaState
    {
        private readonly string areaName;
        private readonly string widgetContainerKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayAreaState"/> class.
        /// </summary>
        /// <param name="areaName">Name of the display area.</param>
        /// <param name="widgetContainerKey">Key of the widget container the area is shown in.</param>
        public DisplayAreaState(string areaName, string widgetContainerKey)
        {
            this.areaName = areaName;
            this.widgetContainerKey = widgetContainerKey;
        }

        public string AreaName
        {
            get { return areaName; }
        }

        public string WidgetContainerKey
        {
            get { return widgetContainerKey; }
        }

        /// <summary>
        /// The area name decorated with the widget container key, under which the area's widget is kept.
        /// </summary>
        public string Key
        {
            get { return DisplayAreaUtils.DecorateDisplayAreaNameWithUniqueId(areaName, widgetContainerKey); }
        }

        public string WidgetType { get; set; }

        public string WidgetVariant { get; set; }

        /// <summary>
        /// Whether the area's widget is kept, deactivated, when the area is destroyed.
        /// </summary>
        public bool PersistWidgets { get; set; }

        public DisplayAreaTypeEnum DisplayAreaType { get; set; }

        /// <summary>
        /// Properties handed to the area's widget.
        /// </summary>
        public Dictionary<string, object> ActionProperties { get; set; }

        public string ParentDisplayAreaName { get; set; }

        public string ParentWidgetId { get; set; }

        /// <summary>
        /// Whether the area still waits for its widget.
        /// </summary>
        public bool AwaitingContent { get; set; }
    }
}
