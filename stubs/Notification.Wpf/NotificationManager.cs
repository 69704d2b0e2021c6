// Stand-in for Notification.Wpf.NotificationManager, which NuGet does not serve here: shows each notification in the named area (or a small window of its own) until it expires or is clicked.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Notification.Wpf.Controls;

namespace Notification.Wpf
{
    public class NotificationManager
    {
        private static readonly TimeSpan DefaultExpiration = TimeSpan.FromSeconds(5);

        public void Show(string title, string message, NotificationType type = NotificationType.Notification, string areaName = "",
            TimeSpan? expirationTime = null, Action onClick = null, Action onClose = null, bool closeOnClick = true,
            bool showOnlyWhenWindowIsInTheBackground = false)
        {
            Show(new NotificationContent { Title = title, Message = message, Type = type }, areaName, expirationTime, onClick, onClose,
                closeOnClick, showOnlyWhenWindowIsInTheBackground);
        }

        public void Show(object content, string areaName = "", TimeSpan? expirationTime = null, Action onClick = null, Action onClose = null,
            bool closeOnClick = true, bool showOnlyWhenWindowIsInTheBackground = false)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null)
                return;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(() => Show(content, areaName, expirationTime, onClick, onClose, closeOnClick, showOnlyWhenWindowIsInTheBackground)));
                return;
            }

            var area = string.IsNullOrEmpty(areaName) ? null : NotificationArea.Find(areaName);
            var owner = area != null ? Window.GetWindow(area) : Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            if (showOnlyWhenWindowIsInTheBackground && owner != null && owner.IsActive)
                return;

            var card = BuildCard(content);
            Window popup = null;
            void Close()
            {
                if (area != null)
                    area.Items.Remove(card);
                else
                    popup?.Close();
                onClose?.Invoke();
            }

            var closed = false;
            void CloseOnce()
            {
                if (closed)
                    return;
                closed = true;
                Close();
            }

            card.MouseLeftButtonUp += (s, e) =>
            {
                onClick?.Invoke();
                if (closeOnClick)
                    CloseOnce();
            };

            if (area != null)
            {
                area.Items.Add(card);
            }
            else
            {
                var workArea = SystemParameters.WorkArea;
                popup = new Window
                {
                    Content = card,
                    WindowStyle = WindowStyle.None,
                    ResizeMode = ResizeMode.NoResize,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    ShowInTaskbar = false,
                    ShowActivated = false,
                    Topmost = true,
                };
                popup.Loaded += (s, e) =>
                {
                    popup.Left = workArea.Right - popup.ActualWidth - 8;
                    popup.Top = workArea.Bottom - popup.ActualHeight - 8;
                };
                popup.Show();
            }

            var expiration = expirationTime ?? DefaultExpiration;
            if (expiration > TimeSpan.Zero && expiration != TimeSpan.MaxValue)
            {
                var timer = new DispatcherTimer { Interval = expiration };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    CloseOnce();
                };
                timer.Start();
            }
        }

        private static Border BuildCard(object content)
        {
            var panel = new StackPanel { Margin = new Thickness(12, 8, 12, 8), MaxWidth = 360 };
            if (content is NotificationContent notification)
            {
                panel.Children.Add(new TextBlock { Text = notification.Title, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap });
                panel.Children.Add(new TextBlock
                {
                    Text = notification.Message,
                    TextWrapping = TextWrapping.Wrap,
                    FontSize = notification.MessageTextSettings?.FontSize ?? 14,
                });
                return new Border { Child = panel, Background = BackgroundOf(notification.Type), Margin = new Thickness(4) };
            }
            panel.Children.Add(new ContentPresenter { Content = content });
            return new Border { Child = panel, Background = BackgroundOf(NotificationType.Notification), Margin = new Thickness(4) };
        }

        private static Brush BackgroundOf(NotificationType type) => type switch
        {
            NotificationType.Information => Brushes.LightSkyBlue,
            NotificationType.Success => Brushes.LightGreen,
            NotificationType.Warning => Brushes.Khaki,
            NotificationType.Error => Brushes.LightCoral,
            _ => Brushes.WhiteSmoke,
        };
    }
}
