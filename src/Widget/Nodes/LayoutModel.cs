namespace Ace.Layout.Widget.Nodes
{
    /// <summary>
    /// The layout model that a layout widget presenter initialises its layout from.
    /// </summary>
    public class LayoutModel
    {
    }
}
