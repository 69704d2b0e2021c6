/*
 * MahApps dialog for exporting product values; its view model gets the host window and this dialog
 * instance and is set as DataContext before the XAML loads.
 */
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for ProductValueExportDialog.xaml
    /// </summary>
    public partial class ProductValueExportDialog : CustomDialog
    {
        public ProductValueExportDialog(MetroWindow window)
        {
            DataContext = new ProductValueExportDialogViewModel(window, this);
            InitializeComponent();
        }
    }
}
