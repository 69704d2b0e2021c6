namespace ERP.Core
{
    using System;

    /// <summary>
    /// The stock of a row's batch as the outbound rows' checks show it.
    /// </summary>
    public static class BatchHelper
    {
        /// <summary>
        /// The change a quantity taken out makes to the batch's stock: negative whatever sign the
        /// row's quantity carries (e.g. 40 or -40 give -40).
        /// </summary>
        public static decimal HorizontalStockManagement(decimal quantity)
        {
            return -Math.Abs(quantity);
        }
    }
}
