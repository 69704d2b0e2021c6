/*
 * Sets up a MahApps custom dialog by giving a new view model this dialog and the host window, then
 * loading the XAML. The class name ends in Dialog while the file name does not.
 */
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for PrintInternalOrExternalPurchaseOrderSelectorDialog.xaml
    /// </summary>
    public partial class PrintInternalOrExternalPurchaseOrderSelectorDialog : CustomDialog
    {
        public PrintInternalOrExternalPurchaseOrderSelectorDialog(MetroWindow window)
        {
            DataContext = new PrintInternalOrExternalPurchaseOrderSelectorDialogViewModel(
                customDialog: this, window: window);

            InitializeComponent();
        }
    }
}
