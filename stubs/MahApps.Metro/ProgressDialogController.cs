// Stand-in for MahApps.Metro.Controls.Dialogs.ProgressDialogController, which NuGet does not serve here: drives a small progress window.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    public class ProgressDialogController
    {
        private readonly DialogWindow _window;
        private readonly TextBlock _message;
        private readonly ProgressBar _bar;
        private readonly string _cancelText;
        private Button _cancelButton;

        internal ProgressDialogController(Window owner, string title, string message, bool isCancelable, MetroDialogSettings settings)
        {
            _window = new DialogWindow(owner, title, null);
            _message = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };
            _bar = new ProgressBar { Height = 8, Minimum = 0, Maximum = 1, Margin = new Thickness(0, 0, 0, 12) };
            _window.AddBody(_message);
            _window.AddBody(_bar);
            _cancelText = (settings ?? new MetroDialogSettings()).NegativeButtonText;
            if (isCancelable)
                SetCancelable(true);
            _window.Closed += (s, e) => IsOpen = false;
            _window.Show();
            IsOpen = true;
        }

        public bool IsOpen { get; private set; }

        public bool IsCanceled { get; private set; }

        public event EventHandler Canceled;

        public void SetMessage(string message) => Invoke(() => _message.Text = message);

        public void SetTitle(string title) => Invoke(() => _window.Title = title);

        /// <summary>
        /// No range check here: any value goes straight to the bar. MahApps throws
        /// ArgumentOutOfRangeException when the value lies outside Minimum and Maximum.
        /// </summary>
        public void SetProgress(double value) => Invoke(() =>
        {
            _bar.IsIndeterminate = false;
            _bar.Value = value;
        });

        public void SetCancelable(bool value) => Invoke(() =>
        {
            if (value && _cancelButton == null)
                _cancelButton = _window.AddButton(_cancelText, false, true, (s, e) => Cancel());
            if (_cancelButton != null)
                _cancelButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        });

        public void SetIndeterminate() => Invoke(() => _bar.IsIndeterminate = true);

        public Task CloseAsync()
        {
            Invoke(() =>
            {
                if (IsOpen)
                    _window.Close();
            });
            return Task.CompletedTask;
        }

        private void Cancel()
        {
            IsCanceled = true;
            Canceled?.Invoke(this, EventArgs.Empty);
        }

        private void Invoke(Action action)
        {
            if (_window.Dispatcher.CheckAccess())
                action();
            else
                _window.Dispatcher.Invoke(action);
        }
    }
}
