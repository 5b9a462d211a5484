namespace Ace.Layout
{
    /// <summary>
    /// Strings shared by the display area code.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Key of the display area's name among a widget's properties.
        /// </summary>
        public const string DISPLAY_AREA_NAME = "displayAreaName";

        /// <summary>
        /// Stands between a display area name and the unique id that decorates it.
        /// </summary>
        public const string UNIQUE_ID_DECORATOR = "#";
    }
}
