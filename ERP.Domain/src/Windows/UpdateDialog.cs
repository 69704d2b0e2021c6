/*
 * Shows a message box through a WinForms-style API: when a WPF Application is running, it shows a
 * WPF MessageBox on the dispatcher thread, owned by a visible window. Otherwise it falls back to
 * the WinForms box. Button and icon enums are mapped to their WPF counterparts, and the WPF result
 * is mapped back to a DialogResult.
 */
using System.Deployment.Application;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace ERP.Domain.Windows {
    public static class UpdateDialog {
        //------------------------------Show---------------------------------

        public static DialogResult Show(string message, string title, MessageBoxButtons messageBoxButtons, MessageBoxIcon messageBoxIcon, ApplicationDeployment applicationDeployment = null, UpdateCheckInfo updateCheckInfo = null) {
            var application = System.Windows.Application.Current;

            if (application is null) return System.Windows.Forms.MessageBox.Show(message, title, messageBoxButtons, messageBoxIcon);

            // Dispatcher.Invoke runs synchronously on the UI thread, so a caller on a background
            // thread blocks until the user answers and then gets the result.
            return application.Dispatcher.Invoke(() => _show(application, message, title, messageBoxButtons, messageBoxIcon));
        }

        //---------------------------Implementation---------------------------

        private static DialogResult _show(System.Windows.Application application, string message, string title, MessageBoxButtons messageBoxButtons, MessageBoxIcon messageBoxIcon) {
            var owner = _owner(application);
            var button = _button(messageBoxButtons);
            var image = _image(messageBoxIcon);

            MessageBoxResult dialogResult;
            if (owner is null)
                dialogResult = System.Windows.MessageBox.Show(message, title, button, image);
            else {
                // Activating the owner first brings it to the front, so the box does not open
                // behind other windows.
                owner.Activate();

                dialogResult = System.Windows.MessageBox.Show(owner, message, title, button, image);
            }

            // OK, Yes and No map to their own results; anything else maps to Cancel, including closing the box.
            return dialogResult == MessageBoxResult.OK ? DialogResult.OK : dialogResult == MessageBoxResult.Yes ? DialogResult.Yes : dialogResult == MessageBoxResult.No ? DialogResult.No : DialogResult.Cancel;
        }

        /// <summary>
        /// Prefers the main window if it is visible. Otherwise it takes the last visible entry in
        /// Application.Windows, and when none is visible it returns null and the box is shown
        /// without an owner.
        /// </summary>
        private static Window _owner(System.Windows.Application application) {
            var current = application.MainWindow;
            if (current != null && current.IsVisible)
                return current;

            return application.Windows.OfType<Window>().LastOrDefault(candidate => candidate.IsVisible);
        }

        /// <summary>
        /// Only YesNo and OKCancel are carried over; any other set, such as YesNoCancel or
        /// RetryCancel, shows a single OK button.
        /// </summary>
        private static MessageBoxButton _button(MessageBoxButtons messageBoxButtons) {
            switch (messageBoxButtons) {
                case MessageBoxButtons.YesNo:
                    return MessageBoxButton.YesNo;

                case MessageBoxButtons.OKCancel:
                    return MessageBoxButton.OKCancel;
            }

            return MessageBoxButton.OK;
        }

        /// <summary>
        /// Error, Stop, Warning and Information share values with Hand, Exclamation and Asterisk in
        /// WinForms, so they map too; None falls through to None.
        /// </summary>
        private static MessageBoxImage _image(MessageBoxIcon messageBoxIcon) {
            switch (messageBoxIcon) {
                case MessageBoxIcon.Hand:
                    return MessageBoxImage.Hand;

                case MessageBoxIcon.Exclamation:
                    return MessageBoxImage.Exclamation;

                case MessageBoxIcon.Question:
                    return MessageBoxImage.Question;

                case MessageBoxIcon.Asterisk:
                    return MessageBoxImage.Asterisk;
            }

            return MessageBoxImage.None;
        }
    }
}
