/*
 * Produces the same order-sheet shape as the row model, but for one pallet of a
 * ProductTransactionRow. Every field reads through Entity.ProductTransactionRow, Quantity is the
 * pallet's own quantity, and IsPallet is "true". PartNumber appends a suffix from
 * OrderSheetsDrCorrModelHelper, computed from the production order row and the product, to the
 * production order row model's part number. DefaultIncludes reaches one level deeper, through
 * ProductTransactionRow, and also loads the production order row's routings, which the row model's
 * list does not include.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using MongoDB.Driver;

namespace ERP.Core.Models
{
    public class ProductTransactionRowPalletOrderSheetsDrCorrModel : BaseModel<ProductTransactionRowPallet, IGenericTable<ITableField>>
    {
        /// <summary>
        /// A new list is built on every read, so callers may modify it freely.
        /// </summary>
        public static List<string> DefaultIncludes => new List<string>
        {
            $"{nameof(ProductTransactionRowPallet.ProductTransactionRow)}.{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}",
            $"{nameof(ProductTransactionRowPallet.ProductTransactionRow)}.{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.Supplier)}",
            $"{nameof(ProductTransactionRowPallet.ProductTransactionRow)}.{nameof(ProductTransactionRow.ProductionOrderRow)}.{nameof(ProductionOrderRow.ProductionOrderRowRoutings)}",
            $"{nameof(ProductTransactionRowPallet.ProductTransactionRow)}.{nameof(ProductTransactionRow.ProductionOrderRow)}.{nameof(ProductionOrderRow.Order)}"
        };

        public int Transaction { get; set; }

        /// <summary>
        /// A new ProductionOrderRowModel is created on each read of this property.
        /// </summary>
        public ProductionOrderRowModel ProductionOrderRowModel => new ProductionOrderRowModel(Entity.ProductTransactionRow.ProductionOrderRow);

        public string OrderNumber => !Entity.ProductTransactionRow.ProductionOrderRowId.IsNullOrZero() ? Entity.ProductTransactionRow.ProductionOrderRow.Order.DocumentNumber : null;

        public string PartNumber
        {
            get
            {
                // Without a production order row (a null or zero id) there is no part number at
                // all, suffix included.
                if (!Entity.ProductTransactionRow.ProductionOrderRowId.IsNullOrZero())
                {
                    var suffixPartNumber = OrderSheetsDrCorrModelHelper.GetSuffixPartNumber(Entity.ProductTransactionRow.ProductionOrderRow, Entity.ProductTransactionRow.Product);

                    // For example, a base part number "P1" with suffix "-A" gives "P1-A". A null
                    // or empty suffix leaves the base part number unchanged.
                    return $"{ProductionOrderRowModel.PartNumber}{suffixPartNumber}";
                }

                return null;
            }
        }

        public string SupplierCode => Entity.ProductTransactionRow.ProductTransaction.Supplier.Code;

        public string SupplierExternalCode => Entity.ProductTransactionRow.ProductTransaction.Supplier.ExternalCode;

        public string SupplierDrCorrCode => Entity.ProductTransactionRow.ProductTransaction.Supplier.DrCorrCode;

        public DateTime ArrivalDate => Entity.ProductTransactionRow.ProductTransaction.DocumentDate;

        /// <summary>
        /// Falls back to the document date when the transaction has no issue date and time.
        /// </summary>
        public DateTime ArrivalDateTime => Entity.ProductTransactionRow.ProductTransaction.IssueDateTime ?? ArrivalDate;

        /// <summary>
        /// This is the per-pallet quantity and is read-only, unlike the settable Quantity of the
        /// row model.
        /// </summary>
        public decimal Quantity => Entity.Quantity;

        public decimal? CostPerSheet => null;

        /// <summary>
        /// Encoded as 1 when the parent row is closed and 2 when it is open.
        /// </summary>
        public int OrderFinished => !Entity.ProductTransactionRow.IsClosed ? 2 : 1;

        public string IsPallet => bool.TrueString.ToLower();

        /// <summary>
        /// Gives lower-case "true" only when the product group uses external label printing.
        /// </summary>
        public string PrintLabel => !Entity.ProductTransactionRow.Product.ProductGroup.IsExternalLabelPrinting ? bool.FalseString.ToLower() : bool.TrueString.ToLower();

        public decimal? NumPallets => null;

        public string ExternalSSCCNumber => null;

        public ProductTransactionRowPalletOrderSheetsDrCorrModel(int productTransactionRowPalletId, ErpDatabaseContainer dbContext)
            : base(productTransactionRowPalletId, dbContext) { }

        public ProductTransactionRowPalletOrderSheetsDrCorrModel(int productTransactionRowPalletId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(productTransactionRowPalletId, dbContext, includes) { }
    }
}
