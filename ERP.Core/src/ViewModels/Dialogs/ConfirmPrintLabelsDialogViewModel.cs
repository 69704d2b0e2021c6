/*
 * Holds the answer of a MahApps custom dialog about printing labels: the bound command turns its
 * parameter into ShouldPrintLabels, which stays false until then, and hides the dialog from the
 * window given at construction.
 */
using ERP.Core.Interfaces;

using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Dialogs
{
    public class ConfirmPrintLabelsDialogViewModel
    {
        private DelegateCommand _closeDialogAndSetResultCommand;

        public DelegateCommand CloseDialogAndSetResultCommand
        {
            get
            {
                if (_closeDialogAndSetResultCommand == null)
                {
                    // Built once on first get and reused afterwards.
                    _closeDialogAndSetResultCommand = new DelegateCommand(param =>
                    {
                        CloseDialogAndSetResult(param);
                    });
                }

                return _closeDialogAndSetResultCommand;
            }
        }

        public CustomDialog CustomDialog { get; set; }

        public MetroWindow Window { get; set; }

        public bool ShouldPrintLabels { get; set; } = false;

        public ConfirmPrintLabelsDialogViewModel(MetroWindow window, CustomDialog customDialog)
        {
            Window = window;
            CustomDialog = customDialog;
        }

        private void CloseDialogAndSetResult(object result)
        {
            // Parameter text must read as a boolean, case-insensitively; null or other text
            // throws, leaving the dialog open.
            ShouldPrintLabels = bool.Parse(result.ToString());

            // The hide task is not awaited.
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }
    }
}
