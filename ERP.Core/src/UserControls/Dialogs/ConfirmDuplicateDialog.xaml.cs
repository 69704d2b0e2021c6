/*
 * MahApps dialog for confirming a duplicate; the constructor gives its view model both the host
 * window and this dialog instance, then loads the XAML.
 */
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfirmDuplicateDialog.xaml
    /// </summary>
    public partial class ConfirmDuplicateDialog : CustomDialog
    {
        public ConfirmDuplicateDialog(MetroWindow window)
        {
            DataContext = new ConfirmDuplicateDialogViewModel(window, this);
            InitializeComponent();
        }
    }
}
