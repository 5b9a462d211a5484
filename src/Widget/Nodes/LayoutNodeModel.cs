namespace Ace.Layout.Widget.Nodes
{
    /// <summary>
    /// A node of a layout model.
    /// </summary>
    public class LayoutNodeModel
    {
        [ScriptName(PreserveCase = true)]
        public LayoutNodeTypeEnum Type;
    }
}
