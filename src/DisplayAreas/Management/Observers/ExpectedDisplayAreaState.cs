namespace Ace.Layout.DisplayAreas.Management.Observers
{
    /// <summary>
    /// Object that holds DisplayArea state information expected for GroupedDisplayAreaChangeObserver.
    /// </summary>
    public class ExpectedDisplayAreaState
    {
        public string AreaName
        {
            get { return areaName; }
        }

        private readonly string areaName;
        private readonly string widgetType;
        private readonly string widgetVariant;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpectedDisplayAreaState"/> class.
        /// </summary>
        /// <param name="areaName">Name of the area.</param>
        /// <param name="widgetType">Type of the widget.</param>
        /// <param name="widgetVariant">The widget variant.</param>
        public ExpectedDisplayAreaState(string areaName, string widgetType, string widgetVariant)
        {
            this.areaName = areaName;
            this.widgetType = widgetType;
            this.widgetVariant = widgetVariant;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines if the given DisplayAreaState matches the expected values.
        /// </summary>
        /// <param name="displayAreaState">State of the display area.</param>
        /// <returns><c>true</c> if [is matching DisplayAreaState] [the specified display area state]; otherwise, <c>false</c>.</returns>
        public bool MatchesStates(DisplayAreaState displayAreaState)
        {
            // All three values must be equal for a match, and ordinal string equality is used. A
            // null displayAreaState is not checked.
            return displayAreaState.AreaName == AreaName && displayAreaState.WidgetType == widgetType && displayAreaState.WidgetVariant == widgetVariant;
        }

        #endregion
    }
}
