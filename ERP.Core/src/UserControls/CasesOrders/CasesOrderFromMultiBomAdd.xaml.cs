using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.CasesOrders
{
    /// <summary>
    /// A new order made from a multi-BOM; the caller sets the view model's customer and multi-BOM.
    /// </summary>
    public partial class CasesOrderFromMultiBomAdd : UserControl, DynaUserControl
    {
        public CasesOrderFromMultiBomAdd(OrdersEditableListViewModel ordersEditableListViewModel, ErpDatabaseContainer dbContext)
        {
            // The list may be null when the order is made from the multi-BOM screens.
            DataContext = new CasesOrderFromMultiBomViewModel(ordersEditableListViewModel, dbContext);
            InitializeComponent();
        }
    }
}
