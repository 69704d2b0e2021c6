/*
 * Two-choice delete confirmation shown as a MahApps dialog. DeleteDialog creates a
 * DeleteDialogViewModel that holds the host window and the dialog itself. When
 * CloseDialogAndSetResultCommand runs, the view model records the choice in ShouldDelete and hides
 * the dialog, so callers read ShouldDelete after it closes.
 */
using ERP.Core.Interfaces;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    public class DeleteDialogViewModel
    {
        private DelegateCommand _closeDialogAndSetResultCommand;
        /// <summary>
        /// Built on first access and cached, so every binding shares one command instance.
        /// </summary>
        public DelegateCommand CloseDialogAndSetResultCommand => _closeDialogAndSetResultCommand ?? (_closeDialogAndSetResultCommand = new DelegateCommand(param =>
        {
            CloseDialogAndSetResult(param);
        }));

        public CustomDialog CustomDialog { get; set; }

        public MetroWindow Window { get; set; }

        public bool ShouldDelete { get; set; }

        public DeleteDialogViewModel(MetroWindow window, CustomDialog customDialog)
        {
            Window = window;
            CustomDialog = customDialog;
        }

        private void CloseDialogAndSetResult(object result)
        {
            // A parameter of "True" or "true" gives true and "False" gives false. Other text
            // throws FormatException, and a null parameter throws before the dialog is hidden.
            ShouldDelete = bool.Parse(result.ToString());
            // Not awaited, so this returns while hiding is still under way, but ShouldDelete has
            // already been set.
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }
    }

    /// <summary>
    /// Interaction logic for DeleteDialog.xaml
    /// </summary>
    public partial class DeleteDialog : CustomDialog
    {
        public DeleteDialog(MetroWindow window)
        {
            DataContext = new DeleteDialogViewModel(window, this);
            InitializeComponent();
        }
    }
}
