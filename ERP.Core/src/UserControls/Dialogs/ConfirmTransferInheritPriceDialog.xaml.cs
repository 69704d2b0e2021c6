/*
 * Hosts a MahApps custom dialog for a caller-supplied list of TransferInheritPriceItem entries.
 * The list, the database context and the window go to a new view model, which becomes DataContext
 * before the XAML is loaded.
 */
using System.Collections.Generic;
using ERP.Core.ViewModels.Dialogs;
using ERP.Database;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for ConfirmTransferInheritPriceDialog.xaml
    /// </summary>
    public partial class ConfirmTransferInheritPriceDialog : CustomDialog
    {
        public ConfirmTransferInheritPriceDialog(List<ConfirmTransferInheritPriceDialogViewModel.TransferInheritPriceItem> groups, ErpDatabaseContainer dbContext, MetroWindow window)
        {
            DataContext = new ConfirmTransferInheritPriceDialogViewModel(
                this, groups, dbContext, window);

            InitializeComponent();
        }
    }
}
