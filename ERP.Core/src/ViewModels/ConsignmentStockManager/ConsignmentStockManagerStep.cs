namespace ERP.Core.ViewModels.ConsignmentStockManager
{
    /// <summary>
    /// Defines the <see cref="ConsignmentStockManagerStep" />.
    /// </summary>
    public enum ConsignmentStockManagerStep
    {
        /// <summary>
        /// Implicit values 0, 1, 2 follow the declared order.
        /// </summary>
        RowsSelection,

        QuantityEdit,

        Grouping
    }
}
