/*
 * MahApps dialog for confirming label printing; its view model receives the host window and this
 * dialog instance and is set as DataContext before the XAML loads.
 */
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfirmPrintLabelsDialog.xaml
    /// </summary>
    public partial class ConfirmPrintLabelsDialog : CustomDialog
    {
        public ConfirmPrintLabelsDialog(MetroWindow window)
        {
            DataContext = new ConfirmPrintLabelsDialogViewModel(window, this);
            InitializeComponent();
        }
    }
}
