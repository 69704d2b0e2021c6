/*
 * Builds a MahApps custom dialog by giving a new view model the host window and this dialog, then
 * loading the XAML.
 */
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfirmPrintOrderConfirmationOrProFormaDialog.xaml
    /// </summary>
    public partial class ConfirmPrintOrderConfirmationOrProFormaDialog : CustomDialog
    {
        public ConfirmPrintOrderConfirmationOrProFormaDialog(MetroWindow metroWindow)
        {
            // DataContext is assigned before InitializeComponent, so the XAML's bindings start out
            // against this view model.
            base.DataContext =
                new ConfirmPrintOrderConfirmationOrProFormaDialogViewModel(
                    window: metroWindow, customDialog: this);

            InitializeComponent();
        }
    }
}
