using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;

namespace DynaConnect.UniversalRollInformations
{
    /// <summary>
    /// Universal rolls scanned into a transformation document (the roll's SSCC and its product
    /// information).
    /// </summary>
    public static class UniversalRollInformations
    {
        /// <summary>
        /// The document's live row for the product (and purchase order row); when there is none, a
        /// new empty row for it, numbered after the last one, in the product's units and at the
        /// purchase order row's price, added to the document.
        /// </summary>
        public static async Task<ProductTransactionRow> GetProductTransactionRow(ProductTransaction productTransaction, int productId, ErpDatabaseContainer dbContext, int? purchaseOrderRowId)
        {
            var productTransactionRow = productTransaction.ProductTransactionRows
                .FirstOrDefault(x => !x.IsDeleted && x.ProductId == productId && x.PurchaseOrderRowId == purchaseOrderRowId);
            if (productTransactionRow != null)
                return productTransactionRow;

            var product = await dbContext.Products.FirstAsync(x => x.Id == productId);
            decimal? valuePerUnit = purchaseOrderRowId.HasValue
                ? await dbContext.PurchaseOrderRows.Where(x => x.Id == purchaseOrderRowId.Value).Select(x => x.ValuePerUnit).FirstOrDefaultAsync()
                : null;

            productTransactionRow = new ProductTransactionRow
            {
                ProductTransaction = productTransaction,
                ProductTransactionId = productTransaction.Id,
                RowNumber = (productTransaction.ProductTransactionRows.Select(x => (int?)x.RowNumber).Max() ?? 0) + 1,
                ProductId = productId,
                Product = product,
                MainMeasureUnitId = product.MainMeasureUnitId,
                AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,
                InvoiceMeasureUnitId = product.InvoiceMeasureUnitId ?? product.MainMeasureUnitId,
                PurchaseOrderRowId = purchaseOrderRowId,
                ValuePerUnit = valuePerUnit,
                VatId = product.VatId,
                ProductCategoryId = product.ProductCategoryId,
                CreatedAt = DateTime.Now,
                UpdatedAt = DateTime.Now
            };
            productTransaction.ProductTransactionRows.Add(productTransactionRow);
            return productTransactionRow;
        }
    }
}
