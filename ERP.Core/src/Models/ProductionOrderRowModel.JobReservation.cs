/*
 * Computes read-only job figures for a production order row: sheet quantities derived from
 * material picking transactions, a waste percentage, the reserved sheet product with its code and
 * description, and a pallet count. Each getter that reads the database opens its own context on
 * the selected connection string and disposes it before returning. A job is the set of non-deleted
 * rows sharing ProductionOrderId and JobNumber; the row with the lowest RowNumber stands for the
 * whole job when looking up picks and reservations. Waste reads ActualSheetQuantityNoSuspended,
 * and the three product-text properties each reread JobReservationProductAsNoTracking, so every
 * access repeats the queries.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    /// <summary>
    /// Model di supporto per l'enitity ProductionOrderRow.
    /// </summary>
    /// <seealso cref="ERP.Domain.BaseModel{ERP.Database.ProductionOrderRow, ERP.Database.IGenericTable{ERP.Database.ITableField}}" />
    public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        #region Public Properties

        /// <summary>
        /// Gets the actual sheet quantity.
        /// </summary>
        public int ActualSheetQuantity
        {
            get
            {
                using var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // With lazy loading off, only navigation properties named in Include paths are
                // filled, which is why the chain down to MachineCuttingMode is included here.
                context.Configuration.LazyLoadingEnabled = false;

                // Picks the first non-deleted row of this job by RowNumber; picks and routing
                // phases are looked up through this row rather than the current one.
                var firstProductionOrderRow = context
                    .ProductionOrderRows
                    .Include("Product.ProductRouting.WorkPhases.MachineCuttingMode")
                    .Where(x => x.ProductionOrderId == this.Entity.ProductionOrderId && x.JobNumber == this.Entity.JobNumber && !x.IsDeleted)
                    .OrderBy(x => x.RowNumber)
                    .AsNoTracking()
                    .FirstOrDefault();

                if (firstProductionOrderRow != default)
                {
                    // The same filter as the query above, so the list normally holds at least the
                    // first row; there is no OrderBy, so the database decides whose Product feeds
                    // productOutput below.
                    var productionOrderRows = context
                    .ProductionOrderRows
                    .Include(nameof(Product))
                    .Where(x => x.JobNumber == firstProductionOrderRow.JobNumber && x.ProductionOrderId == firstProductionOrderRow.ProductionOrderId && !x.IsDeleted)
                    .AsNoTracking()
                    .ToList();

                    var notCutting = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                    var productOutput = new ProductModel(productionOrderRows.First().Product).Output;
                    var transactionTypes = new List<string>()
                    {
                        AppSettings.GetValue("DepositInformations.MaterialPickingInternalTransactionType"),
                        AppSettings.GetValue("DepositInformations.MaterialPickingThirdPartyTransactionType")
                    };

                    // Finds the first work phase of the first row's routing whose cutting mode
                    // code equals the configured default, then takes this entity's routing row for
                    // that phase. If no phase matches, the Id is null and only a routing row with
                    // a null WorkPhaseId would be returned.
                    var productionOrderRowRouting = this.Entity.ProductionOrderRowRoutings.Where(x => x.WorkPhaseId == firstProductionOrderRow.Product.ProductRouting.WorkPhases.FirstOrDefault(y => y.MachineCuttingMode.Code == AppSettings.GetValue("Advanced.MachineCuttingModeCodes:Default"))?.Id).FirstOrDefault();

                    int optimalSheetQuantity;

                    if (productionOrderRowRouting != null)
                    {
                        // NumberOut of the default cutting phase is the multiplier applied to the
                        // picked quantity.
                        optimalSheetQuantity = productionOrderRowRouting.NumberOut;
                    }
                    else
                    {
                        // -1 marks that no routing row was found; it is not special-cased below
                        // and goes straight into the multiplication.
                        optimalSheetQuantity = -1;
                    }

                    var foldingCarton = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");
                    var corrugatedSheet = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");

                    var transormation = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");

                    // Selects outgoing rows (negative MainQuantity) of the first job row, in
                    // non-deleted transactions of the two configured picking types, whose product
                    // material is folding carton or corrugated sheet. The Product chain in the
                    // filter is evaluated in SQL, so only TransactionType needs including.
                    var productTransactionRows = context
                        .ProductTransactionRows
                        .Include("ProductTransaction.TransactionType")
                        .Where(x =>
                            x.MainQuantity < 0 &&
                            x.ProductionOrderRowId == firstProductionOrderRow.Id &&
                            !x.IsDeleted &&
                            transactionTypes.Contains(x.ProductTransaction.TransactionType.Code) &&
                            !x.ProductTransaction.IsDeleted &&
                            ((x.Product.ProductGroup.Material.ProductTypeId == foldingCarton) || (x.Product.ProductGroup.Material.ProductTypeId == corrugatedSheet))
                        )
                        .AsNoTracking()
                        .ToList();
                    // With no matching picks the getter falls through and returns 0.
                    if (productTransactionRows.Count() > 0)
                    {
                        // The picked quantities are negative, so Math.Abs of their sum gives the
                        // amount taken. Example: picks of -300 and -200, an output of 2 and a
                        // NumberOut of 4 give 500 / 2 * 4 = 1000.
                        return Convert.ToInt32(Math.Abs(productTransactionRows.Sum(x => x.MainQuantity)) / productOutput * optimalSheetQuantity);
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Same calculation as ActualSheetQuantity, except that it returns 0 as soon as any
        /// matching pick is suspended.
        /// </summary>
        public int ActualSheetQuantityNoSuspended
        {
            get
            {
                using var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                context.Configuration.LazyLoadingEnabled = false;

                var firstProductionOrderRow = context
                    .ProductionOrderRows
                    .Include("Product.ProductRouting.WorkPhases.MachineCuttingMode")
                    .Where(x => x.ProductionOrderId == this.Entity.ProductionOrderId && x.JobNumber == this.Entity.JobNumber && !x.IsDeleted)
                    .OrderBy(x => x.RowNumber)
                    .AsNoTracking()
                    .FirstOrDefault();

                if (firstProductionOrderRow != default)
                {
                    var productionOrderRows = context
                    .ProductionOrderRows
                    .Include(nameof(Product))
                    .Where(x => x.JobNumber == firstProductionOrderRow.JobNumber && x.ProductionOrderId == firstProductionOrderRow.ProductionOrderId && !x.IsDeleted)
                    .AsNoTracking()
                    .ToList();

                    var notCutting = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                    var productOutput = new ProductModel(productionOrderRows.First().Product).Output;
                    var transactionTypes = new List<string>()
                    {
                        AppSettings.GetValue("DepositInformations.MaterialPickingInternalTransactionType"),
                        AppSettings.GetValue("DepositInformations.MaterialPickingThirdPartyTransactionType")
                    };

                    var productionOrderRowRouting = this.Entity.ProductionOrderRowRoutings.Where(x => x.WorkPhaseId == firstProductionOrderRow.Product.ProductRouting.WorkPhases.FirstOrDefault(y => y.MachineCuttingMode.Code == AppSettings.GetValue("Advanced.MachineCuttingModeCodes:Default"))?.Id).FirstOrDefault();

                    int optimalSheetQuantity;

                    if (productionOrderRowRouting != null)
                    {
                        optimalSheetQuantity = productionOrderRowRouting.NumberOut;
                    }
                    else
                    {
                        optimalSheetQuantity = -1;
                    }

                    var foldingCarton = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");
                    var corrugatedSheet = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");

                    var transormation = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");

                    var productTransactionRows = context
                        .ProductTransactionRows
                        .Include("ProductTransaction.TransactionType")
                        .Where(x =>
                            x.MainQuantity < 0 &&
                            x.ProductionOrderRowId == firstProductionOrderRow.Id &&
                            !x.IsDeleted &&
                            transactionTypes.Contains(x.ProductTransaction.TransactionType.Code) &&
                            !x.ProductTransaction.IsDeleted &&
                            ((x.Product.ProductGroup.Material.ProductTypeId == foldingCarton) || (x.Product.ProductGroup.Material.ProductTypeId == corrugatedSheet))
                        )
                        .AsNoTracking()
                        .ToList();
                    // A single suspended row among the picks cancels the whole result, not just
                    // that row's quantity.
                    if (productTransactionRows.Count() > 0 && !productTransactionRows.Any(x => x.IsSuspended))
                    {
                        return Convert.ToInt32(Math.Abs(productTransactionRows.Sum(x => x.MainQuantity)) / productOutput * optimalSheetQuantity);
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Rimanenza.
        /// </summary>
        public decimal Waste
        {
            get
            {
                // Both values must be non-zero: a zero OptimalSheetQuantity would divide by zero,
                // and a zero actual quantity means nothing counted yet, so 0 is reported instead.
                if (this.OptimalSheetQuantity != 0 && this.ActualSheetQuantityNoSuspended != 0)
                {
                    // Percentage over or under the optimal figure. Example: actual 1100 and
                    // optimal 1000 give (1100 - 1000) / 1000 * 100 = 10; actual 900 gives -10.
                    // Each read of ActualSheetQuantityNoSuspended runs its queries again.
                    return ((decimal)this.ActualSheetQuantityNoSuspended - (decimal)this.OptimalSheetQuantity) / (decimal)this.OptimalSheetQuantity * 100;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Product as no tracking.
        /// </summary>
        public Product JobReservationProductAsNoTracking
        {
            get
            {
                using var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                context.Configuration.LazyLoadingEnabled = false;

                // Unlike the sheet getters, no Include is needed here because only the row's Id is
                // used afterwards.
                var firstProductionOrderRow = context
                    .ProductionOrderRows
                    .Where(x => x.ProductionOrderId == this.Entity.ProductionOrderId && x.JobNumber == this.Entity.JobNumber && !x.IsDeleted)
                    .OrderBy(x => x.RowNumber)
                    .FirstOrDefault();

                // Read before the null check but used only inside the branch.
                var foldingCarton = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");
                var corrugatedSheet = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");

                if (firstProductionOrderRow != default)
                {
                    // Returns the first reservation of the first job row whose product material is
                    // folding carton or corrugated sheet. The Include paths load Product,
                    // ProductGroup and Material, since lazy loading is off.
                    var reservationRow = context
                        .ReservationRows
                        .Include(nameof(Product))
                        .Include($"{nameof(Product)}.{nameof(ProductGroup)}")
                        .Include($"{nameof(Product)}.{nameof(ProductGroup)}.{nameof(Material)}")
                        .FirstOrDefault(x => x.ProductionOrderRowId == firstProductionOrderRow.Id && (x.Product.ProductGroup.Material.ProductTypeId == foldingCarton || x.Product.ProductGroup.Material.ProductTypeId == corrugatedSheet));

                    if (reservationRow != default)
                    {
                        // The product comes from a context that is disposed when the getter ends,
                        // so only the included navigation properties are filled.
                        return reservationRow.Product;
                    }
                }

                // Null when the job has no rows or no matching reservation; the text properties
                // below turn this into an empty string.
                return null;
            }
        }

        /// <summary>
        /// Codice del prodotto di prenotazione.
        /// </summary>
        public string JobReservationProductCode
        {
            get
            {
                // Each access to JobReservationProductAsNoTracking runs the reservation queries
                // again: twice for this property when a product exists.
                if (this.JobReservationProductAsNoTracking != default)
                {
                    return this.JobReservationProductAsNoTracking.Code;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Descrizione del prodotto di prenotazione.
        /// </summary>
        public string JobReservationProductDescription
        {
            get
            {
                if (this.JobReservationProductAsNoTracking != default)
                {
                    // Description1 is the text shown as the product description here and in the
                    // full name.
                    return this.JobReservationProductAsNoTracking.Description1;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Nome completo del prodotto di prenotazione.
        /// </summary>
        public string JobReservationProductFullName
        {
            get
            {
                if (this.JobReservationProductAsNoTracking != default)
                {
                    // Joins code and description with " - ", e.g. code A1 and description Box give
                    // "A1 - Box"; this branch reads the product three times.
                    return this.JobReservationProductAsNoTracking.Code + " - " + this.JobReservationProductAsNoTracking.Description1;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Numero di UDC.
        /// </summary>
        public int UdcNumber
        {
            get
            {
                using var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // With a situation date, counts pallets that were in stock on that date; otherwise
                // counts current ones.
                if (this.SituationAtDate != null)
                {
                    // A pallet counts when its inbound document date is on or before the date and
                    // it has either no outbound row or an outbound document date on or after it.
                    // Because the bound is inclusive, a pallet that leaves on that very date is
                    // still counted.
                    return context.Pallets.Where(x => !x.IsDeleted && x.ProductionOrderRowId == this.Entity.Id && x.ProductId == this.Entity.ProductId && x.InboundProductTransactionRow.ProductTransaction.DocumentDate <= this.SituationAtDate && (x.OutboundProductTransactionRowId == null || (x.OutboundProductTransactionRowId != null && x.OutboundProductTransactionRow.ProductTransaction.DocumentDate >= this.SituationAtDate))).Count();
                }
                else
                {
                    // Without a date, counts non-deleted pallets of this row and product whose
                    // HasBeenDownloaded flag is still false.
                    return context.Pallets.Where(x => x.ProductionOrderRowId == this.Entity.Id && x.ProductId == this.Entity.ProductId && !x.IsDeleted && x.HasBeenDownloaded == false).Count();
                }
            }
        }

        #endregion Public Properties
    }
}
