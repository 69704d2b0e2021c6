using ERP.Database;

namespace ERP.Domain.Components
{
    /// <summary>
    /// A row of an order as the order lists show it, whether a sales or a production row; kept
    /// in memory, not in a table of its own.
    /// </summary>
    public class OrderRow : BaseEntity
    {
        public int RowNumber { get; set; }
        public Order Order { get; set; }
        public SalesOrderRow SalesOrderRow { get; set; }
        public ProductionOrderRow ProductionOrderRow { get; set; }
    }
}
