/*
 * Builds one reservation row's view of order number, part number, arrival date, quantity and label
 * flags for a sheet order, from a ReservationRow entity that the base model loads by id. A static
 * helper works out the part-number suffix from routing sequences and finds the over-tolerance of
 * the matching locked sales order row. The arrival date and quantity getters each open their own
 * database context on the selected connection string and query sibling reservation rows, so every
 * read goes to the database. Supplier codes and several other fields are fixed values.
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
    public static class OrderSheetsDrCorrModelHelper
    {
        /// <summary>
        /// Returns empty unless some non-deleted routing has a sequence above 1. In that case,
        /// folding carton types give "1" and any other type gives the highest active sequence, so
        /// sequences 1 and 3 give "3". The product's ProductGroup.Material must be loaded.
        /// </summary>
        public static string GetSuffixPartNumber(ProductionOrderRow productionOrderRow, Product product)
        {
            if (productionOrderRow.ProductionOrderRowRoutings.Where(x => x.IsDeleted == false).Select(x => x.RoutingSequence).Any(x => x > 1))
            {
                if (ProductGroupProductTypes.IsFoldingCarton(product.ProductGroup.Material.ProductTypeId) ||
                    ProductGroupProductTypes.IsFoldingCartonFinishedGood(product.ProductGroup.Material.ProductTypeId))
                {
                    return "1";
                }

                return $"{productionOrderRow.ProductionOrderRowRoutings.Where(x => x.IsDeleted == false).Select(x => x.RoutingSequence).DefaultIfEmpty(0).Max()}";
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns null when the production order row is missing. It also returns null when there
        /// is no non-deleted sales order row on a locked order whose SalesOrderId equals the
        /// production row's ProductionOrderId and whose row number is the same.
        /// </summary>
        public static decimal? GetSalesOrderRowTolerance(int productionOrderRowId, ErpDatabaseContainer dbContext)
        {
            var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).FirstOrDefault();

            if (productionOrderRow == null)
                return null;

            var salesOrderRow = dbContext.SalesOrderRows
                .Where(x =>
                    x.SalesOrderId == productionOrderRow.ProductionOrderId &&
                    x.RowNumber == productionOrderRow.RowNumber &&
                    x.Order.IsLocked &&
                    !x.IsDeleted
                )
                .FirstOrDefault();

            if (salesOrderRow == null)
                return null;

            return salesOrderRow.OverTolerancePercent;
        }

    }

    public class ReservationRowOrderSheetsDrCorrModel : BaseModel<ReservationRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Each access builds a new list. Its paths cover the navigations that OrderNumber,
        /// PartNumber and PrintLabel follow on the entity.
        /// </summary>
        public static List<string> DefaultIncludes => new() 
        { 
            $"{nameof(Reservation)}",
            $"{nameof(Product)}.{nameof(Database.Product.ProductGroup)}.{nameof(ProductGroup.Material)}",
            $"{nameof(ProductionOrderRow)}.{nameof(ProductionOrderRow.ProductionOrderRowRoutings)}", $"{nameof(ProductionOrderRow)}.{nameof(ProductionOrderRow.Order)}"
        };

        public int Transaction { get; set; }
        public ProductionOrderRowModel ProductionOrderRowModel => new(Entity.ProductionOrderRow);
        /// <summary>
        /// A null or zero ProductionOrderRowId gives null before the navigation to the production
        /// order row is touched.
        /// </summary>
        public string OrderNumber => ((int?)Entity.ProductionOrderRowId).IsNullOrZero() ? null : Entity.ProductionOrderRow.Order.DocumentNumber;
        /// <summary>
        /// Joins the production order row's part number with the routing suffix, such as "…" plus
        /// "3", or with nothing when there is no later routing step.
        /// </summary>
        public string PartNumber => ((int?)Entity.ProductionOrderRowId).IsNullOrZero() ? null : ProductionOrderRowModel.PartNumber + OrderSheetsDrCorrModelHelper.GetSuffixPartNumber(Entity.ProductionOrderRow, Entity.Product);

        public string SupplierCode => "ACQ";
        public string SupplierExternalCode => "ACQ";
        public string SupplierDrCorrCode => "ACQ";
        public DateTime? ArrivalDate
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Sibling rows share this row's production order row and material product type
                    // and are not deleted. The one with the highest Id supplies the reservation
                    // document date.
                    var val = dbContext.ReservationRows
                        .Where(x => x.ProductionOrderRowId == Entity.ProductionOrderRowId && x.Product.ProductGroup.Material.ProductTypeId == Entity.Product.ProductGroup.Material.ProductTypeId && x.IsDeleted == false)
                        .Include(x => x.Reservation)
                        .OrderByDescending(x => x.Id)
                        .Select(x => x.Reservation.DocumentDate)
                        .FirstOrDefault();

                    // An empty query gives DateTime.MinValue for a non-nullable date, and that
                    // value is reported as null rather than as a real date.
                    if (val != DateTime.MinValue)
                    {
                        return val;
                    }

                    return null;
                }
            }
        }
        public DateTime? ArrivalDateTime => ArrivalDate;

        public decimal Quantity
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Totals MainQuantity over the same set of sibling rows, this row included,
                    // and DefaultIfEmpty(0) makes an empty set sum to 0.
                    var val = dbContext.ReservationRows
                        .Where(x => x.ProductionOrderRowId == Entity.ProductionOrderRowId && x.Product.ProductGroup.Material.ProductTypeId == Entity.Product.ProductGroup.Material.ProductTypeId  && x.IsDeleted == false)
                        .Select(x => x.MainQuantity)
                        .DefaultIfEmpty(0)
                        .Sum();

                    // A negative total is clamped, so quantities of -5 and 2 sum to -3 and are
                    // reported as 0.
                    if (val < 0)
                    {
                        val = 0;
                    }

                    return val;
                }
            }
        }

        public decimal? CostPerSheet => null;
        public int OrderFinished => 0;
        public string IsPallet => "false";
        public string PrintLabel
        {
            get
            {
                // Flags are returned as the strings "true" and "false", not as booleans.
                if (Entity.Product.ProductGroup.IsExternalLabelPrinting == false)
                    return "false";
                return "true";
            }
        }
        public decimal? NumPallets => null;
        public string ExternalSSCCNumber => null;

        public ReservationRowOrderSheetsDrCorrModel(int reservationRowId, ErpDatabaseContainer dbContext) : base(reservationRowId, dbContext)
        {

        }
        
        /// <summary>
        /// Lets a caller pass an include list, such as DefaultIncludes, so that the navigations the
        /// properties use are loaded with the entity.
        /// </summary>
        public ReservationRowOrderSheetsDrCorrModel(int reservationRowId, ErpDatabaseContainer dbContext, List<string> includes) : base(reservationRowId, dbContext, includes)
        {

        }
    }
}
