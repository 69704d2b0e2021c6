/*
 * Creates a MahApps custom dialog whose view model is built from the host window and the dialog
 * itself, and set as DataContext before the XAML is loaded.
 */
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfirmDuplicateOrReviewDialog.xaml
    /// </summary>
    public partial class ConfirmDuplicateOrReviewDialog : CustomDialog
    {
        public ConfirmDuplicateOrReviewDialog(MetroWindow window)
        {
            DataContext = new ConfirmDuplicateOrReviewDialogViewModel(window, this);

            InitializeComponent();
        }
    }
}
