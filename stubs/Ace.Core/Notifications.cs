// Stand-in for the framework's notifications: what a service sends and handles.
namespace Ace.Core.Notifications
{
    public interface INotification
    {
        string Name { get; }

        object Body { get; }

        /// <summary>
        /// For the display area notifications, the name of the display area.
        /// </summary>
        string Type { get; }
    }

    public class Notification : INotification
    {
        public Notification(string name, object body, string type)
        {
            Name = name;
            Body = body;
            Type = type;
        }

        public string Name { get; private set; }

        public object Body { get; private set; }

        public string Type { get; private set; }
    }

    public static class ServiceNotificationTypes
    {
        public const string CREATE_DISPLAY_AREA = "CREATE_DISPLAY_AREA";

        public const string DESTROY_DISPLAY_AREA = "DESTROY_DISPLAY_AREA";

        public const string CREATE_OR_REUSE_DISPLAY_AREA = "CREATE_OR_REUSE_DISPLAY_AREA";

        public const string CREATE_OR_REUSE_AND_SET_DISPLAY_AREA = "CREATE_OR_REUSE_AND_SET_DISPLAY_AREA";

        public const string UPDATE_DISPLAY_AREA_PROPERTIES = "UPDATE_DISPLAY_AREA_PROPERTIES";

        public const string REQUEST_DISPLAY_AREAS = "REQUEST_DISPLAY_AREAS";
    }
}
