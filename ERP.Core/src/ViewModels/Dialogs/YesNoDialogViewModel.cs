/*
 * Backs a generic yes/no dialog. It holds the title, message and MahApps MessageDialogStyle passed
 * at construction, and records the user's answer in Result. The one command receives the answer as
 * its parameter, parses it to a bool and then starts hiding the CustomDialog from Window without
 * awaiting it.
 */
using ERP.Core.Interfaces;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Dialogs
{
    public class YesNoDialogViewModel
    {
        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public MessageDialogStyle MessageDialogStyle { get; set; }
        public bool Result { get; set; }

        public YesNoDialogViewModel(MetroWindow window, CustomDialog customDialog, string title, string message, MessageDialogStyle messageDialogStyle)
        {
            Window = window;
            CustomDialog = customDialog;
            Title = title;
            Message = message;
            MessageDialogStyle = messageDialogStyle;
        }


        #region ClickActions

        private DelegateCommand _closeDialogAndSetResultCommand;

        public DelegateCommand CloseDialogAndSetResultCommand
        {
            get
            {
                if (_closeDialogAndSetResultCommand == null)
                {
                    _closeDialogAndSetResultCommand = new DelegateCommand((param) => CloseDialogAndSetResult(param));
                }
                return _closeDialogAndSetResultCommand;
            }
        }

        /// <summary>
        /// Close dialog
        /// </summary>
        private void CloseDialogAndSetResult(object result)
        {
            // The parameter text must read True or False, ignoring case. Anything else throws
            // FormatException, and a null parameter throws before parsing; either way the hide
            // call is skipped and the dialog stays open.
            Result = bool.Parse(result.ToString());
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        #endregion
    }
}
