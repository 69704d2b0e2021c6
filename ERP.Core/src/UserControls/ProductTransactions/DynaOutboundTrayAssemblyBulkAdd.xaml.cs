/*
 * Gives the tray-assembly bulk-add control a view model built from the source outbound rows list
 * view model, set as DataContext before the markup loads.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions
{
    public partial class DynaOutboundTrayAssemblyBulkAdd : DynaUserControl
    {
        public DynaOutboundTrayAssemblyBulkAdd(DynaOutboundProductTransactionRowsInnerEditableListViewModel sourceInnerEditableListViewModel)
        {
            DataContext = new DynaOutboundTrayAssemblyBulkAddViewModel(sourceInnerEditableListViewModel);
            InitializeComponent();
        }
    }
}
