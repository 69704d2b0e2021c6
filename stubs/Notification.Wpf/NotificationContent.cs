// Stand-in for Notification.Wpf's notification content, which NuGet does not serve here: what one notification says.
namespace Notification.Wpf
{
    public enum NotificationType
    {
        None,
        Information,
        Success,
        Warning,
        Error,
        Notification,
    }

    public class NotificationContent
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public NotificationType Type { get; set; }

        public Base.TextContentSettings MessageTextSettings { get; set; }
    }
}

namespace Notification.Wpf.Base
{
    public class TextContentSettings
    {
        public double FontSize { get; set; } = 14;
    }
}
