/*
 * A layout node for a display area: the constructor fixes its node type, and it carries the area's
 * name and an optional area type.
 */
using System;
using Ace.Layout.DisplayAreas;

namespace Ace.Layout.Widget.Nodes
{
    public class DisplayAreaNode : LayoutNodeModel
    {
        public DisplayAreaNode()
        {
            Type = LayoutNodeTypeEnum.DisplayArea;
        }
        [ScriptName(PreserveCase = true)]
        public string DisplayAreaName;
        [ScriptName(PreserveCase = true)]
        public DisplayAreaTypeEnum? DisplayAreaType;
    }
}
