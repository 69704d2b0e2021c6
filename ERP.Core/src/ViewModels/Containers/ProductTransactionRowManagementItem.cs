/*
 * Wraps one transaction row with its product and measure-unit data, and checks that the row's
 * pallets match the row's declared totals.
 */
using ERP.Database;
using ERP.Database.Views;
using System.Linq;

namespace ERP.Core.ViewModels.Containers
{
    public class ProductTransactionRowManagementItem : BaseViewItem
    {

        #region Products

        public Product Product { get; set; }
        public ProductGroup ProductGroup { get; set; }
        public ProductCategory ProductCategory { get; set; }

        #endregion

        #region Measures

        public MeasureUnit MainMeasureUnit { get; set; }
        public MeasureUnit AlternativeMeasureUnit { get; set; }
        public MeasureUnit InvoiceMeasureUnit { get; set; }

        #endregion


        public ProductTransactionRow ProductTransactionRow { get; set; }

        /// <summary>
        /// DefaultIfEmpty(0m) makes the total 0 for a row with no pallets.
        /// </summary>
        public decimal ProductTransactionRowPalletsQuantity => ProductTransactionRow.ProductTransactionRowPallets.Select(x => x.Quantity).DefaultIfEmpty(0m).Sum();
        public int ProductTransactionRowPalletsCount => ProductTransactionRow.ProductTransactionRowPallets.Count();

        /// <summary>
        /// Both totals must match. For example, MainQuantity 30 with pallets of 10 and 20 and
        /// UdcNumber 2 is valid; the same pallets with UdcNumber 3 are not.
        /// </summary>
        public bool IsValid => ProductTransactionRow.MainQuantity == ProductTransactionRowPalletsQuantity && ProductTransactionRow.UdcNumber == ProductTransactionRowPalletsCount;
    }
}
