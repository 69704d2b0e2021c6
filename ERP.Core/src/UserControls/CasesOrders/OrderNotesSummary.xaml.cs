using System.Windows.Controls;
using ERP.Core.ViewModels.Orders;
using ERP.Database;

namespace ERP.Core.UserControls.CasesOrders
{
    /// <summary>
    /// The notes of an order, its rows and their deliveries, as BomNotesSummary shows a BOM's.
    /// </summary>
    public partial class OrderNotesSummary : UserControl
    {
        /// <summary>
        /// With a row id, only that row's notes are summed up; without any, every row's.
        /// </summary>
        public OrderNotesSummary(Order order, ErpDatabaseContainer dbContext, int? productionOrderRowId = null, int? salesOrderRowId = null)
        {
            // The notes view model works on the caller's entity and database context.
            this.DataContext = new OrderNotesSummaryViewModel(order, dbContext, productionOrderRowId, salesOrderRowId);

            this.InitializeComponent();
        }
    }
}
