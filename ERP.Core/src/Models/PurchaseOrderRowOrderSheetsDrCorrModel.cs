/*
 * Builds order-sheet values for one purchase order row loaded through BaseModel. Part and order
 * numbers come from the loaded entity, while arrival date, quantity and cost are queried from
 * every non-deleted purchase order row sharing its production order row, purchase order reason and
 * material product type. Each of those three properties opens its own database context on the
 * selected connection string on every read, so reading them again queries the database again.
 * Fixed values fill the sheet fields that purchase rows do not supply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Order-sheet data for a purchase order row, aggregated over sibling rows for the same
    /// production order row, purchase reason and material product type.
    /// </summary>
    public class PurchaseOrderRowOrderSheetsDrCorrModel : BaseModel<PurchaseOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Returns a new list on every access, so a caller can add paths without affecting other
        /// callers; it names the navigation paths that the supplier, part number, order number and
        /// label properties read from Entity.
        /// </summary>
        public static List<string> DefaultIncludes => new()            
        {
            $"{nameof(PurchaseOrder)}.{nameof(Supplier)}",
            $"{nameof(Product)}.{nameof(Database.Product.ProductGroup)}.{nameof(ProductGroup.Material)}",
            $"{nameof(ProductionOrderRow)}.{nameof(ProductionOrderRow.ProductionOrderRowRoutings)}", $"{nameof(ProductionOrderRow)}.{nameof(ProductionOrderRow.Order)}"
        };

        public int Transaction { get; set; }
        /// <summary>
        /// A new wrapper is built on each access; PartNumber uses it for the base part number.
        /// </summary>
        public ProductionOrderRowModel ProductionOrderRowModel => new(Entity.ProductionOrderRow);
        /// <summary>
        /// A null or zero production order row id gives null and skips reading Order.
        /// </summary>
        public string OrderNumber => Entity.ProductionOrderRowId.IsNullOrZero() ? null : Entity.ProductionOrderRow.Order.DocumentNumber;
        /// <summary>
        /// The helper's suffix is appended to the base part number, e.g. "P100" with active
        /// routings 1 and 2 on a non-folding-carton product gives "P1002".
        /// </summary>
        public string PartNumber => Entity.ProductionOrderRowId.IsNullOrZero() ? null : ProductionOrderRowModel.PartNumber + OrderSheetsDrCorrModelHelper.GetSuffixPartNumber(Entity.ProductionOrderRow, Entity.Product);
        /// <summary>
        /// These three codes read PurchaseOrder.Supplier directly with no null check, so the
        /// supplier path must be loaded or loadable.
        /// </summary>
        public string SupplierCode => Entity.PurchaseOrder.Supplier.Code;
        public string SupplierExternalCode => Entity.PurchaseOrder.Supplier.ExternalCode;
        public string SupplierDrCorrCode => Entity.PurchaseOrder.Supplier.DrCorrCode;
        public DateTime? ArrivalDate
        {
            get
            {
                // This context is separate from the one given to the constructor, so rows saved
                // only in that context's pending changes are not seen here.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The delivery date comes from the newest matching non-deleted row by id, not
                    // from this row itself.
                    var val = dbContext.PurchaseOrderRows
                        .Where(x => x.ProductionOrderRowId == Entity.ProductionOrderRowId && x.PurchaseOrder.PurchaseOrderReasonId == Entity.PurchaseOrder.PurchaseOrderReasonId && x.Product.ProductGroup.Material.ProductTypeId == Entity.Product.ProductGroup.Material.ProductTypeId && x.IsDeleted == false)
                        .OrderByDescending(x => x.Id)
                        .Select(x => x.DeliveryDate)
                        .FirstOrDefault();

                    // No matching row leaves DateTime.MinValue, which becomes null.
                    if (val != DateTime.MinValue)
                    {
                        return val;
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Same value as ArrivalDate and runs the same query on each read.
        /// </summary>
        public DateTime? ArrivalDateTime => ArrivalDate;

        public decimal Quantity
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Totals all matching rows; DefaultIfEmpty keeps the sum at 0 when nothing
                    // matches.
                    var val = dbContext.PurchaseOrderRows
                        .Where(x => x.ProductionOrderRowId == Entity.ProductionOrderRowId && x.PurchaseOrder.PurchaseOrderReasonId == Entity.PurchaseOrder.PurchaseOrderReasonId && x.Product.ProductGroup.Material.ProductTypeId == Entity.Product.ProductGroup.Material.ProductTypeId && x.IsDeleted == false)
                        .Select(x => x.MainQuantity)
                        .DefaultIfEmpty(0)
                        .Sum();

                    // Clamped so the sheet never shows a negative total, e.g. -30 becomes 0.
                    if (val < 0)
                    {
                        val = 0;
                    }

                    return val;
                }
            }
        }

        public decimal CostPerSheet
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Takes the unit value from the first matching row with no ordering applied,
                    // and gives 0 when nothing matches.
                    var val = dbContext.PurchaseOrderRows
                        .Where(x => x.ProductionOrderRowId == Entity.ProductionOrderRowId && x.PurchaseOrder.PurchaseOrderReasonId == Entity.PurchaseOrder.PurchaseOrderReasonId && x.Product.ProductGroup.Material.ProductTypeId == Entity.Product.ProductGroup.Material.ProductTypeId && x.IsDeleted == false)
                        .Select(x => x.ValuePerUnit)
                        .FirstOrDefault();

                    // A matching first row whose unit value is null also gives 0.
                    return val ?? 0;
                }
            }
        }
        /// <summary>
        /// The sheet takes these fixed values: no finished flag, no pallet, no pallet count and no
        /// external SSCC number.
        /// </summary>
        public int OrderFinished => 0;
        public string IsPallet => "false";
        /// <summary>
        /// Only a false flag on the product group gives "false"; any other value gives "true", sent
        /// as text.
        /// </summary>
        public string PrintLabel
        {
            get
            {
                if (Entity.Product.ProductGroup.IsExternalLabelPrinting == false)
                    return "false";
                return "true";
            }
        }
        public decimal? NumPallets => null;
        public string ExternalSSCCNumber => null;

        /// <summary>
        /// The row id and context go to BaseModel, which loads Entity.
        /// </summary>
        public PurchaseOrderRowOrderSheetsDrCorrModel(int purchaseOrderRowId, ErpDatabaseContainer dbContext) : base(purchaseOrderRowId, dbContext)
        {

        }

        /// <summary>
        /// Callers can pass DefaultIncludes here so the navigation paths read by the properties are
        /// loaded with the row.
        /// </summary>
        public PurchaseOrderRowOrderSheetsDrCorrModel(int purchaseOrderRowId, ErpDatabaseContainer dbContext, List<string> includes) : base(purchaseOrderRowId, dbContext, includes)
        {

        }
    }
}
