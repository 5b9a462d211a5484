// Stand-in for the framework's AxisEnum, which the layout behaviour configurations name.
namespace Ace.Core
{
    public enum AxisEnum
    {
        Horizontal,
        Vertical
    }
}
