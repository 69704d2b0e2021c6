/*
 * Drives a window that sends a notification with a subject, a body and an optional file
 * attachment. The send command is enabled only when a "Mongo" connection string is configured and
 * both subject and body are filled in. That check is re-evaluated on each validation tick. Sending
 * passes the values to NotificationManager and closes the window, while the attachment command
 * lets the user pick a file with an open-file dialog.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using System.Configuration;
using System.Threading.Tasks;
using ERP.Domain.Components;
using ERP.Domain.Components.Notification;
using Microsoft.Win32;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class NotificationSendViewModel : BaseViewModel
    {
        /// <summary>
        /// Both commands are created on first read and cached. The send command pairs Send with
        /// CanSend as its enable check, and the dialog command has no enable check.
        /// </summary>
        private DelegateCommand _sendCommand;

        private DelegateCommand _showDialogCommand;

        private string _attachmentPath;

        private string _subject;

        private string _body;
        public DelegateCommand SendCommand
        {
            get
            {
                if (_sendCommand == null)
                {
                    _sendCommand = new DelegateCommand(
                        param => Send(),
                        param => CanSend());
                }

                return _sendCommand;
            }
        }

        public DelegateCommand ShowDialogCommand
        {
            get
            {
                if (_showDialogCommand == null)
                {
                    _showDialogCommand = new DelegateCommand(
                        param => ShowDialog(param));
                }
                return _showDialogCommand;
            }
        }

        public string AttachmentPath
        {
            get { return _attachmentPath; }
            set
            {
                _attachmentPath = value;
                NotifyPropertyChanged("AttachmentPath");
            }
        }

        public string Subject
        {
            get { return _subject; }
            set
            {
                _subject = value;
                NotifyPropertyChanged("Subject");
            }
        }

        public string Body
        {
            get { return _body; }
            set
            {
                _body = value;
                NotifyPropertyChanged("Body");
            }
        }


        public NotificationSendViewModel() : base(true)
        {
        }

        /// <summary>
        /// Re-raising CanExecuteChanged on every tick lets the send button follow edits to Subject
        /// and Body as well as the configuration check.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            SendCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        public bool CanSend()
        {
            // Whitespace-only text counts as filled, because IsNullOrEmpty rejects only null and
            // empty strings.
            return ConfigurationManager.ConnectionStrings["Mongo"] != null && !string.IsNullOrEmpty(Body) && !string.IsNullOrEmpty(Subject);
        }

        public void Send()
        {
            // With no current session the sender id falls back to 1. An empty attachment path is
            // sent as null, so no file is attached. The window closes right after the call
            // returns.
            NotificationManager.SendNotification(SessionHandler.CurrentSession?.UserId ?? 1, 1, Subject,
                Body, true, string.IsNullOrEmpty(AttachmentPath) ? null : AttachmentPath, false, true);

            ((Window)Window).Close();
        }

        public void ShowDialog(object param)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // ShowDialog returns a nullable bool. GetValueOrDefault treats both null and false
            // (cancel) as no choice, so a previous AttachmentPath is kept.
            var result = openFileDialog.ShowDialog((Window)this.Window);

            if (result.GetValueOrDefault())
            {
                AttachmentPath = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Left empty, so a culture change does not refresh this view model's bindings.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
    }
}
