// Stand-in for MahApps.Metro's in-window dialogs, which NuGet does not serve here: a content control shown in a window of its own.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    public abstract class BaseMetroDialog : ContentControl
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(string), typeof(BaseMetroDialog), new PropertyMetadata(default(string)));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>Completes once the dialog has left the screen (at once if it is not shown).</summary>
        public Task WaitUntilUnloadedAsync()
        {
            var done = new TaskCompletionSource<bool>();
            if (!IsLoaded)
            {
                done.SetResult(true);
                return done.Task;
            }
            RoutedEventHandler handler = null;
            handler = (s, e) =>
            {
                Unloaded -= handler;
                done.TrySetResult(true);
            };
            Unloaded += handler;
            return done.Task;
        }

        /// <summary>The window that shows this dialog while it is open.</summary>
        internal Window Host { get; set; }
    }

    public class CustomDialog : BaseMetroDialog
    {
    }
}
