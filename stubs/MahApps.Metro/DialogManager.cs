// Stand-in for MahApps.Metro.Controls.Dialogs.DialogManager, which NuGet does not serve here: the dialogs open as small modal windows and return what was chosen.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    public static class DialogManager
    {
        /// <summary>Shows a message with one or two buttons and returns the one pressed.</summary>
        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow owner, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            settings ??= new MetroDialogSettings();
            return OnDispatcher(owner, () =>
            {
                var dialog = new DialogWindow(owner, title, message);
                var result = settings.DialogResultOnCancel;
                dialog.AddButton(settings.AffirmativeButtonText, true, style == MessageDialogStyle.Affirmative, (s, e) =>
                {
                    result = MessageDialogResult.Affirmative;
                    dialog.Close();
                });
                if (style == MessageDialogStyle.AffirmativeAndNegative)
                {
                    dialog.AddButton(settings.NegativeButtonText, false, true, (s, e) =>
                    {
                        result = MessageDialogResult.Negative;
                        dialog.Close();
                    });
                }
                dialog.ShowDialog();
                return result;
            });
        }

        /// <summary>Asks for a line of text; null when the dialog is cancelled.</summary>
        public static Task<string> ShowInputAsync(this MetroWindow owner, string title, string message, MetroDialogSettings settings = null)
        {
            settings ??= new MetroDialogSettings();
            return OnDispatcher(owner, () =>
            {
                var dialog = new DialogWindow(owner, title, message);
                var input = new TextBox { Margin = new Thickness(0, 0, 0, 12) };
                dialog.AddBody(input);
                string result = null;
                dialog.AddButton(settings.AffirmativeButtonText, true, false, (s, e) =>
                {
                    result = input.Text;
                    dialog.Close();
                });
                dialog.AddButton(settings.NegativeButtonText, false, true, (s, e) => dialog.Close());
                dialog.Loaded += (s, e) => input.Focus();
                dialog.ShowDialog();
                return result;
            });
        }

        /// <summary>Opens a progress window; the returned controller updates and closes it.</summary>
        public static Task<ProgressDialogController> ShowProgressAsync(this MetroWindow owner, string title, string message,
            bool isCancelable = false, MetroDialogSettings settings = null)
        {
            return OnDispatcher(owner, () => new ProgressDialogController(owner, title, message, isCancelable, settings));
        }

        /// <summary>Shows a dialog in a window of its own, owned by <paramref name="owner"/>, and returns once it is shown.</summary>
        public static Task ShowMetroDialogAsync(this MetroWindow owner, BaseMetroDialog dialog, MetroDialogSettings settings = null)
        {
            return OnDispatcher(owner, () =>
            {
                var host = new DialogWindow(owner, dialog.Title, null) { Content = dialog };
                dialog.Host = host;
                host.Closed += (s, e) =>
                {
                    host.Content = null;
                    dialog.Host = null;
                };
                host.Show();
                return true;
            });
        }

        /// <summary>Closes a dialog opened with <see cref="ShowMetroDialogAsync"/>.</summary>
        public static Task HideMetroDialogAsync(this MetroWindow owner, BaseMetroDialog dialog, MetroDialogSettings settings = null)
        {
            return OnDispatcher(owner, () =>
            {
                dialog.Host?.Close();
                return true;
            });
        }

        private static Task<T> OnDispatcher<T>(Window window, System.Func<T> show)
        {
            var dispatcher = window?.Dispatcher ?? Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                return Task.FromResult(show());
            return dispatcher.InvokeAsync(show).Task;
        }
    }
}
