/*
 * Sets a new view model built from the host window and this dialog as DataContext, then loads the
 * XAML of this MahApps custom dialog.
 */
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for PrototypeValidationDialog.xaml
    /// </summary>
    public partial class PrototypeValidationDialog : CustomDialog
    {
        public PrototypeValidationDialog(MetroWindow window)
        {
            DataContext = new PrototypeValidationDialogViewModel(window: window, customDialog: this);
            InitializeComponent();
        }
    }
}
