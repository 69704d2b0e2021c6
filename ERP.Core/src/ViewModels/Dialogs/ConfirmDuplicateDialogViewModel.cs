/*
 * Holds the outcome of a yes-or-no duplicate prompt shown as a MahApps custom dialog on the given
 * window. The view binds one command, and that command's parameter carries the choice. Executing
 * it stores the parsed flag in ShouldDuplicate and then starts hiding the dialog, so the flag is
 * already set when the dialog begins to close.
 */
using ERP.Core.Interfaces;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Dialogs
{
    public class ConfirmDuplicateDialogViewModel
    {
        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }
        public bool ShouldDuplicate { get; set; }

        public ConfirmDuplicateDialogViewModel(MetroWindow window, CustomDialog customDialog)
        {
            Window = window;
            CustomDialog = customDialog;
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
            // bool.Parse accepts True or False in any letter case. Any other text throws
            // FormatException, and a null parameter throws before parsing; in both cases the hide
            // call is never reached and the dialog stays open.
            ShouldDuplicate = bool.Parse(result.ToString());
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        #endregion
    }
}
