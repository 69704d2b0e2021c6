/*
 * View-model row for one stock lot in the third-party stock report. The report view model creates
 * it from the first row of the lot and fills the quantity, weight, area and value properties. The
 * row can also work out a lot label from the production order row it is linked to, directly or
 * through a delivery. The static GetSalePrice reads a fresh copy of a row to price each movement.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class ABSProductTransactionRowModel : ProductTransactionRowModel
    {
        public ABSProductTransactionRowModel(ProductTransactionRow ptr) : base(ptr) { }

        public string ProductionOrderRowString
        {
            get
            {
                // A direct production order row link takes precedence. The label is the order's
                // document number plus the one-based row number padded to two digits, so RowNumber
                // 0 on document "P12" gives "P12.01".
                if(!Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    return Entity.ProductionOrderRow.Order.DocumentNumber + "." + (Entity.ProductionOrderRow.RowNumber + 1).ToString("00");
                }
                // Fallback: a delivery on a locked sales order uses the non-deleted production
                // order row with the same row number. This is the rule the report uses for its lot
                // key.
                if (!Entity.DeliveryId.IsNullOrZero() && Entity.Delivery.SalesOrderRow.Order.IsLocked)
                {
                    var productionOrderRow = Entity.Delivery.SalesOrderRow.Order.ProductionOrderRows.FirstOrDefault(xx => xx.RowNumber == Entity.Delivery.SalesOrderRow.RowNumber && !xx.IsDeleted);
                    if (productionOrderRow != null)
                        return productionOrderRow.Order.DocumentNumber + "." + (productionOrderRow.RowNumber + 1).ToString("00");
                }
                // Rows that neither path resolves get an empty label. They fall into lot 0 in the
                // report.
                return string.Empty;
            }
        }


        public decimal Load { get; set; }
        public decimal LoadKG { get; set; }
        public decimal LoadM2 { get; set; }
        public decimal Unload { get; set; }
        public decimal UnloadKG { get; set; }
        public decimal UnloadM2 { get; set; }
        public decimal InitialStock { get; set; }
        public decimal InitialStockKG { get; set; }
        public decimal InitialStockM2 { get; set; }
        public decimal FinalStock { get; set; }
        public decimal FinalStockKG { get; set; }
        public decimal FinalStockM2 { get; set; }
        public decimal BilledStockValue { get; set; }
        public MeasureUnit UnitN { get; set; }
        public MeasureUnit UnitKG { get; set; }
        public MeasureUnit UnitM2 { get; set; }

        /// <summary>
        /// Runs its own query with the production order's sales rows included, so each call is one
        /// database round trip.
        /// </summary>
        public static decimal GetSalePrice(int productTransactionRowId, ErpDatabaseContainer dbContext)
        {
            ProductTransactionRow productTransactionRow = dbContext.ProductTransactionRows.Where(x => x.Id == productTransactionRowId).Include("ProductionOrderRow.Order.SalesOrderRows").FirstOrDefault();

            // On a locked production order, the price comes from the first sales order row with
            // the same row number. If that is missing, it falls back to InvoiceValuePerUnit, then
            // ValuePerUnit, then 0.
            if (productTransactionRow.ProductionOrderRow?.Order?.IsLocked == true)
            {
                return productTransactionRow.ProductionOrderRow.Order.SalesOrderRows.FirstOrDefault(x => x.RowNumber == productTransactionRow.ProductionOrderRow.RowNumber)?.Price
                    ?? productTransactionRow.InvoiceValuePerUnit ?? productTransactionRow.ValuePerUnit ?? default(decimal);
            }
            else
            {
                // Unlocked or unlinked rows skip the sales order price and use
                // InvoiceValuePerUnit, then ValuePerUnit, then 0.
                return productTransactionRow.InvoiceValuePerUnit ?? productTransactionRow.ValuePerUnit ?? default(decimal);
            }
        }
    }
}
