// Stand-in for Notification.Wpf.Controls.NotificationArea, which NuGet does not serve here: a panel, known by its name, that lists the notifications sent to it.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Notification.Wpf.Controls
{
    public class NotificationArea : ItemsControl
    {
        private static readonly List<NotificationArea> _loaded = new List<NotificationArea>();

        public NotificationArea()
        {
            Loaded += (s, e) => _loaded.Add(this);
            Unloaded += (s, e) => _loaded.Remove(this);
        }

        /// <summary>The loaded area of that name in the active window, else the last one loaded.</summary>
        internal static NotificationArea Find(string name)
        {
            var named = _loaded.Where(a => a.Name == name).ToList();
            return named.FirstOrDefault(a => Window.GetWindow(a)?.IsActive == true) ?? named.LastOrDefault();
        }
    }
}
