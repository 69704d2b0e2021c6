/*
 * Code-behind for a MahApps custom dialog that hands the host window and itself to a new view
 * model, sets that as DataContext, then loads the XAML.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfirmDuplicateOrVersionDialog.xaml
    /// </summary>
    public partial class ConfirmDuplicateOrVersionDialog : CustomDialog
    {
        public ConfirmDuplicateOrVersionDialog(MetroWindow window)
        {
            DataContext = new ConfirmDuplicateOrVersionDialogViewModel(window, this);

            InitializeComponent();
        }
    }
}
