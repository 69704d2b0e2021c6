/*
 * Hosts the picker of purchase order rows for the tray assembly importer. Its only input is a list
 * of ids of product transaction rows that are still unset. That list goes straight into a new
 * picker view model, which becomes the DataContext before the XAML loads.
 */
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions
{
    /// <summary>
    /// Interaction logic for DynaInboundProductTransactionsTrayAssemblyImporterPurchaseOrderRowsPicker.xaml
    /// </summary>
    public partial class DynaInboundProductTransactionsTrayAssemblyImporterPurchaseOrderRowsPicker : UserControl
    {
        public DynaInboundProductTransactionsTrayAssemblyImporterPurchaseOrderRowsPicker(List<int> unsetProductTransactionRowIds)
        {
            DataContext = new DynaInboundProductTransactionsTrayAssemblyImporterPurchaseOrderRowsPickedViewModel(unsetProductTransactionRowIds);
            this.InitializeComponent();
        }
    }
}
