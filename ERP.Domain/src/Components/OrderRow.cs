using ERP.Database;

namespace ERP.Domain.Components
{
    /// <summary>
    /// A row of an order as the order lists show it, whether a sales or a production row; kept
    /// in memory, not in a table of its own.
    /// </summary>
    public class OrderRow : BaseEntity
    {
        public OrderRow()
        {
        }

        /// <summary>
        /// The list row of a sales row: that row, its order and its number.
        /// </summary>
        public OrderRow(SalesOrderRow salesOrderRow)
        {
            SalesOrderRow = salesOrderRow;
            Order = salesOrderRow.Order;
            RowNumber = salesOrderRow.RowNumber;
        }

        /// <summary>
        /// The list row of a production row: that row, its order and its number.
        /// </summary>
        public OrderRow(ProductionOrderRow productionOrderRow)
        {
            ProductionOrderRow = productionOrderRow;
            Order = productionOrderRow.Order;
            RowNumber = productionOrderRow.RowNumber;
        }

        public int RowNumber { get; set; }
        public Order Order { get; set; }
        public SalesOrderRow SalesOrderRow { get; set; }
        public ProductionOrderRow ProductionOrderRow { get; set; }
    }
}
