/*
 * Loads a ProductTransactionRow through BaseModel and maps it to order-sheet fields for DrCorr.
 * The order and part number come from the linked production order row, the supplier codes and
 * arrival date and time come from the transaction, and the remaining fields are fixed flags.
 * DefaultIncludes names the navigation paths these getters walk, for callers to pass to the
 * three-argument constructor. Quantity and Transaction are plain settable values for the caller to
 * fill.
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
    public class ProductTransactionRowIntegratedOrderSheetsDrCorrModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// A new list is built on every read, so a caller can change it without affecting later
        /// reads.
        /// </summary>
        public static List<string> DefaultIncludes => new List<string>
        {
            $"{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}",
            $"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.Supplier)}",
            $"{nameof(ProductTransactionRow.ProductionOrderRow)}.{nameof(ProductionOrderRow.Order)}",
            $"{nameof(ProductTransactionRow.ProductTransactionRowPackingLists)}"
        };

        public int Transaction { get; set; }

        public ProductionOrderRowModel ProductionOrderRowModel => new ProductionOrderRowModel(Entity.ProductionOrderRow);

        /// <summary>
        /// Both the order number and the part number are null when the row has no production order
        /// row (a null or zero id).
        /// </summary>
        public string OrderNumber => !Entity.ProductionOrderRowId.IsNullOrZero() ? Entity.ProductionOrderRow.Order.DocumentNumber : null;

        public string PartNumber => !Entity.ProductionOrderRowId.IsNullOrZero() ? ProductionOrderRowModel.PartNumber : null;

        public string SupplierCode => Entity.ProductTransaction.Supplier.Code;

        public string SupplierExternalCode => Entity.ProductTransaction.Supplier.ExternalCode;

        public string SupplierDrCorrCode => Entity.ProductTransaction.Supplier.DrCorrCode;

        public DateTime ArrivalDate => Entity.ProductTransaction.DocumentDate;

        /// <summary>
        /// Falls back to the document date when the transaction has no issue date and time.
        /// </summary>
        public DateTime ArrivalDateTime => Entity.ProductTransaction.IssueDateTime ?? ArrivalDate;

        public decimal Quantity { get; set; }

        public decimal? CostPerSheet => null;

        /// <summary>
        /// Encoded as 1 for a closed row and 2 for an open one.
        /// </summary>
        public int OrderFinished => !Entity.IsClosed ? 2 : 1;

        /// <summary>
        /// This is always "false" for a whole row, where the pallet model gives "true".
        /// </summary>
        public string IsPallet => bool.FalseString.ToLower();

        /// <summary>
        /// Gives lower-case "true" only when the product group uses external label printing.
        /// </summary>
        public string PrintLabel => !Entity.Product.ProductGroup.IsExternalLabelPrinting ? bool.FalseString.ToLower() : bool.TrueString.ToLower();

        public decimal? NumPallets => null;

        public string ExternalSSCCNumber => null;

        public ProductTransactionRowIntegratedOrderSheetsDrCorrModel(int productTransactionRowId, ErpDatabaseContainer dbContext)
            : base(productTransactionRowId, dbContext) { }

        public ProductTransactionRowIntegratedOrderSheetsDrCorrModel(int productTransactionRowId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(productTransactionRowId, dbContext, includes) { }
    }
}
