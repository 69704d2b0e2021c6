/*
 * Works out a product's stock figures for stock views and reports. These are the fiscal stock from
 * its last movement, the open quantities on purchase orders and reservations, and available stock
 * built from them, plus flags telling whether each section has any data. Each figure opens its own
 * database context on the selected connection string, and several keep their first result in a
 * private field that later reads reuse. AvailableStock feeds the alarm and minimum checks and
 * State. The Parsed members give the same figures limited to DepositId when one is set. A static
 * search builds a model for each candidate product and keeps those under either level, and the
 * pallet members count pallets still held.
 */
namespace ERP.Core.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;

    /// <summary>
    /// Represents the product model.
    /// </summary>
    public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Gets a value indicating whether subcontractor work deposits stock is available.
        /// </summary>
        public bool IsSubcontractorWorkDepositsStockAvailable
        {
            // True when SubcontractorWorkDepositsStock is non-zero, or when any non-deleted row of
            // a non-deleted transaction for this product sits in a deposit of the configured
            // subcontractor work type, so the section still shows when movements net to zero.
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var subcontractorWorkId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:SubcontractorWork");

                    return (SubcontractorWorkDepositsStock != decimal.Zero || context.ProductTransactionRows.Where(x => x.IsDeleted == false && x.ProductTransaction.IsDeleted == false && x.ProductId == this.Entity.Id && x.ProductTransaction.Deposit.DepositTypeId == subcontractorWorkId).Any()) ? true : false;
                }
            }
        }

        /// <summary>
        /// Cache for FiscalStock, where zero stands for not yet computed.
        /// </summary>
        private decimal _fiscalStock { get; set; }
        public decimal FiscalStock
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Zero reads as not computed, so a product whose fiscal stock really is zero
                    // runs the query again on every read.
                    if (this._fiscalStock == decimal.Zero)
                    {
                        var shouldSortByTransportDateTime = AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime");
                        // Sent movements are always included, and fiscal ones only when App.IsF1.
                        // Sorting happens in memory by transport date (when the setting is on),
                        // then issue date, then document date, with ties broken by row id, and the
                        // last movement's running Stock is the result. For example, two movements
                        // on the same day with row ids 10 and 12 give row 12's Stock. Each
                        // movement needs an issue or document date, because DocumentDate.Value
                        // throws when it is null.
                        var lastStockMovement = context.GetProductStockMovements(productId: this.Entity.Id, isSentIncluded: true, isFiscalIncluded: App.IsF1).ToList().OrderBy(x => shouldSortByTransportDateTime ? x.TransportDateTime ?? x.IssueDate ?? x.DocumentDate.Value : x.IssueDate ?? x.DocumentDate.Value).ThenBy(x => x.ProductTransactionRowId).LastOrDefault();
                        // With no movement, or a null Stock on the last one, the result is zero.
                        this._fiscalStock = lastStockMovement != null ? lastStockMovement.Stock.GetValueOrDefault() : decimal.Zero;
                    }

                    return this._fiscalStock;
                }
            }
        }

        /// <summary>
        /// True when fiscal stock is non-zero or any non-deleted row of this product belongs to a
        /// transaction whose type has an IsFiscalId other than the configured not-fiscal id.
        /// </summary>
        public bool IsFiscalStockAvailable
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var notFiscalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeIsFiscal:NotFiscal");

                    return (this.FiscalStock != decimal.Zero || context.ProductTransactionRows.Any((x => x.IsDeleted == false && x.ProductId == this.Entity.Id && x.ProductTransaction.TransactionType.IsFiscalId != notFiscalId))) ? true : false;
                }
            }
        }

        /// <summary>
        /// Cache where null means not computed, so a computed zero stays cached, unlike
        /// FiscalStock.
        /// </summary>
        private decimal? _stockPurchaseOrderedStock { get; set; }
        public decimal? StockPurchaseOrderedStock
        {
            get
            {
                if (this._stockPurchaseOrderedStock == null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Only open, non-deleted rows with no production order row count.
                        // ProductTransactionRows is included so the received totals below are
                        // summed in memory rather than by a query per row.
                        var purchaseOrderRows = context.PurchaseOrderRows.Include("ProductTransactionRows").Where(x => x.IsDeleted == false && x.ProductionOrderRowId == null && x.IsClosed == false && x.ProductId == this.Entity.Id).ToList();
                        // Pairs each row's ordered quantity with what non-deleted transaction rows
                        // have already received against it.
                        var purchaseOrderIds = purchaseOrderRows.Select(i => new
                        {
                            MainQuantity = i.MainQuantity,
                            LocalSentTotal = i.ProductTransactionRows.Any(x => !x.IsDeleted) ? i.ProductTransactionRows.Where(x => !x.IsDeleted).Sum(xx => xx.MainQuantity) : decimal.Zero
                        });

                        // Only positive remainders are summed, so an over-delivered row adds
                        // nothing rather than lowering the total. For example, 100 ordered with 30
                        // received gives 70, and 50 ordered with 60 received is dropped, so the
                        // total is 70.
                        this._stockPurchaseOrderedStock = purchaseOrderIds.Where(x => x.MainQuantity - x.LocalSentTotal > decimal.Zero).Sum(x => x.MainQuantity - x.LocalSentTotal);
                    }
                }

                return this._stockPurchaseOrderedStock;
            }
        }

        private decimal? _purchaseOrderedStock { get; set; }
        /// <summary>
        /// Filled on first read by SetPurchaseOrderedStock with no date limit. A later dated call
        /// overwrites the cache, and reads then return the dated figure.
        /// </summary>
        public decimal? PurchaseOrderedStock
        {
            get
            {
                if (this._purchaseOrderedStock == null)
                {
                    SetPurchaseOrderedStock();
                }

                return this._purchaseOrderedStock;
            }
        }

        /// <summary>
        /// True when the open remainder is non-zero or any open, non-deleted purchase order row
        /// exists for the product, even one fully received.
        /// </summary>
        public bool IsPurchaseOrderedStockAvailable
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return (this.PurchaseOrderedStock != decimal.Zero || context.PurchaseOrderRows.Any(x => x.IsDeleted == false && x.IsClosed == false && x.ProductId == this.Entity.Id)) ? true : false;
                }
            }
        }

        /// <summary>
        /// Unlike StockPurchaseOrderedStock, this includes rows linked to production order rows.
        /// The date filter runs in memory after loading, and with lastDate given, rows with a null
        /// DeliveryDate drop out because the lifted comparison with null is false.
        /// </summary>
        public void SetPurchaseOrderedStock(DateTime? lastDate = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                List<PurchaseOrderRow> plannedPurchaseOrderRows =
                    context.PurchaseOrderRows.Include("ProductTransactionRows").Where(x => !x.IsDeleted && !x.IsClosed && x.ProductId == this.Entity.Id).ToList();
                plannedPurchaseOrderRows = lastDate.HasValue ? plannedPurchaseOrderRows.Where(x => x.DeliveryDate <= lastDate).ToList() : plannedPurchaseOrderRows;
                var purchaseOrderIds = plannedPurchaseOrderRows.Select(purchaseOrderRow => new
                {
                    Quantity = purchaseOrderRow.MainQuantity,
                    LocalSentTotal = purchaseOrderRow.ProductTransactionRows.Any(x => !x.IsDeleted) ? purchaseOrderRow.ProductTransactionRows.Where(x => !x.IsDeleted).Sum(xx => xx.MainQuantity) : decimal.Zero
                });

                this._purchaseOrderedStock = purchaseOrderIds.Where(x => x.Quantity - x.LocalSentTotal > decimal.Zero).Sum(x => x.Quantity - x.LocalSentTotal);
            }
        }

        /// <summary>
        /// Filled on first read by SetReservationRowsStock with no date limit.
        /// </summary>
        public decimal? ReservationRowsStock
        {
            get
            {
                if (this._reservationRowsStock == null)
                {
                    this.SetReservationRowsStock();
                }

                return this._reservationRowsStock;
            }
        }

        public void SetReservationRowsStock(DateTime? lastDate = null, bool getAlternativeQuantity = false)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                decimal quantity = default(decimal);
                // The query stays an IQueryable, so the ProductionDate filter is translated to SQL
                // and reservations produced after lastDate are left out.
                var plannedReservationRows = context.ReservationRows.Where(x => !x.IsDeleted && !x.IsClosed && x.ProductId == this.Entity.Id);
                plannedReservationRows =
                    lastDate.HasValue ? plannedReservationRows.Where(x => x.ProductionOrderRow.ProductionDate <= lastDate) : plannedReservationRows;

                // Runs one more query per reservation row on the same context.
                foreach (var reservationRow in plannedReservationRows)
                {
                    // The delivered quantity is the sum of negative, non-deleted, non-suspended
                    // rows for the same product and production order row, with the sign flipped.
                    // For example, rows of -4 and -6 give 10, so a reservation of 25 leaves 15.
                    // Reservation rows sharing a production order row each subtract the same
                    // total.
                    var localSentTotal = context.ProductTransactionRows.Where(x => !x.IsDeleted && !x.IsSuspended && x.ProductId == reservationRow.ProductId &&
                        x.ProductionOrderRowId == reservationRow.ProductionOrderRowId && x.MainQuantity < decimal.Zero).ToList().Sum(x => x.MainQuantity) * decimal.MinusOne;
                    // Only positive remainders count, so an over-delivered reservation adds
                    // nothing.
                    if (reservationRow.MainQuantity - localSentTotal > decimal.Zero)
                    {
                        quantity = quantity + (reservationRow.MainQuantity - localSentTotal);
                    }
                }

                // Overwrites the cache, so a dated call changes later reads of
                // ReservationRowsStock and any figure not yet derived from it.
                this._reservationRowsStock = quantity;
            }
        }

        /// <summary>
        /// True when the outstanding quantity is non-zero or any open, non-deleted reservation row
        /// exists for the product.
        /// </summary>
        public bool IsReservationRowsStockAvailable
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return (this.ReservationRowsStock != decimal.Zero || context.ReservationRows.Any(x => x.IsDeleted == false && x.IsClosed == false && x.ProductId == this.Entity.Id)) ? true : false;
                }
            }
        }

        /// <summary>
        /// True when any non-deleted sales order row names this product, whatever its state.
        /// </summary>
        public bool IsSalesOrderRowsSectionAvailable
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return context.SalesOrderRows.Any((x => x.IsDeleted == false && x.ProductId == this.Entity.Id)) ? true : false;
                }
            }
        }

        /// <summary>
        /// Gets the available stock.
        /// </summary>
        public decimal AvailableStock
        {
            // Administrative stock, plus open purchase orders, minus open reservations and quality
            // deposit stock. For example, 100 + 40 - 30 - 5 gives 105. A cached zero is
            // recomputed, and a non-zero result is not refreshed when its inputs are reset later.
            get
            {
                if (this._availableStock == decimal.Zero)
                {
                    this._availableStock = this.AdministrativeStock + this.PurchaseOrderedStock.GetValueOrDefault() - this.ReservationRowsStock.GetValueOrDefault() - this.QualityDepositsStock;
                }

                return this._availableStock;
            }
        }

        /// <summary>
        /// Gets the immediate available stock.
        /// </summary>
        public decimal ImmediateAvailableStock
        {
            // Same as AvailableStock but without purchase orders, so only stock on hand counts.
            // For example, 100 - 30 - 5 gives 65.
            get
            {
                if (this._immediateAvailableStock == decimal.Zero)
                {
                    this._immediateAvailableStock = this.AdministrativeStock - this.ReservationRowsStock.GetValueOrDefault() - this.QualityDepositsStock;
                }

                return this._immediateAvailableStock;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is under alarm stock.
        /// </summary>
        public bool IsUnderAlarmStock
        {
            // With no alarm level set the result is false; stock equal to the level counts as
            // under it.
            get
            {
                if (this.Entity.AlarmStock != null)
                {
                    return this.AvailableStock <= this.Entity.AlarmStock;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is under minimum stock.
        /// </summary>
        public bool IsUnderMinimumStock
        {
            // With no minimum level set the result is false; stock equal to the level counts as
            // under it.
            get
            {
                if (this.Entity.MinimumStock != null)
                {
                    return this.AvailableStock <= this.Entity.MinimumStock;
                }

                return false;
            }
        }

        /// <summary>
        /// The deposit the stock report reads the product in; null reads it over all deposits.
        /// </summary>
        public int? DepositId { get; set; }

        /// <summary>
        /// The date up to which purchase orders count in the deposit's available stock.
        /// </summary>
        public DateTime? ReportPurchaseOrdersUntilDate { get; set; }

        /// <summary>
        /// Cached once computed and not reset when DepositId or ReportPurchaseOrdersUntilDate
        /// change, so those must be set before the first read.
        /// </summary>
        private decimal? _parsedAvailableStock;

        /// <summary>
        /// The available stock as the report reads it: with a deposit, the stock moved in and out
        /// of that deposit plus its purchase orders due by ReportPurchaseOrdersUntilDate, less the
        /// reservations; without one, AvailableStock.
        /// </summary>
        public decimal ParsedAvailableStock
        {
            // With a deposit, quality deposit stock is not subtracted, and the reservations
            // subtracted are the product's across all deposits, since ReservationRowsStock has no
            // deposit filter.
            get
            {
                if (!DepositId.HasValue)
                {
                    return AvailableStock;
                }

                if (!_parsedAvailableStock.HasValue)
                {
                    _parsedAvailableStock = _getDepositStock(DepositId.Value)
                        + GetPurchaseOrderedStockByDeposit(Entity.Id, DepositId.Value, ReportPurchaseOrdersUntilDate)
                        - ReservationRowsStock.GetValueOrDefault();
                }

                return _parsedAvailableStock.Value;
            }
        }

        /// <summary>
        /// The administrative and purchase-ordered stock as the report reads them: in the report's
        /// deposit (purchase orders due by ReportPurchaseOrdersUntilDate) when it has one, else
        /// over all deposits.
        /// </summary>
        public decimal ParsedAdministrativeStock => DepositId.HasValue ? _getDepositStock(DepositId.Value) : AdministrativeStock;

        /// <summary>
        /// With a deposit, each read queries GetPurchaseOrderedStockByDeposit again without
        /// caching; without one, a null PurchaseOrderedStock reads as zero.
        /// </summary>
        public decimal ParsedPurchaseOrderedStock => DepositId.HasValue
            ? GetPurchaseOrderedStockByDeposit(Entity.Id, DepositId.Value, ReportPurchaseOrdersUntilDate)
            : PurchaseOrderedStock.GetValueOrDefault();

        /// <summary>
        /// Under the alarm level of the report's deposit (its ProductDepositAlarmStock), or of the
        /// product without a deposit; stock at the level counts as under it.
        /// </summary>
        public bool ParsedIsUnderAlarmStock
        {
            get
            {
                // With a deposit but no matching ProductDepositAlarmStock the level is null and
                // the result is false; the product-level AlarmStock is not used as a fallback.
                var alarmStock = DepositId.HasValue ? _getDepositAlarmStock()?.AlarmStock : Entity.AlarmStock;
                return alarmStock != null && ParsedAvailableStock <= alarmStock;
            }
        }

        /// <summary>
        /// Under the minimum level of the report's deposit (its ProductDepositAlarmStock), or of
        /// the product without a deposit; stock at the level counts as under it.
        /// </summary>
        public bool ParsedIsUnderMinimumStock
        {
            get
            {
                // As with the alarm check, a deposit with no ProductDepositAlarmStock record never
                // counts as under minimum.
                var minimumStock = DepositId.HasValue ? _getDepositAlarmStock()?.MinimumStock : Entity.MinimumStock;
                return minimumStock != null && ParsedAvailableStock <= minimumStock;
            }
        }

        /// <summary>
        /// Returns the first non-deleted record for the current DepositId, or null when none
        /// matches or the collection is null.
        /// </summary>
        private ProductDepositAlarmStock _getDepositAlarmStock()
        {
            return Entity.ProductDepositAlarmStocks?.FirstOrDefault(x => !x.IsDeleted && x.DepositId == DepositId);
        }

        /// <summary>
        /// The product's stock in one deposit, signed as the stock warning counts it: a row takes
        /// away when the deposit sends it out (an outbound, or a transformation with a negative
        /// quantity) or when the deposit is the holder of an inbound; every other row adds.
        /// </summary>
        private decimal _getDepositStock(int depositId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The treatment ids that decide each row's sign come from
                // DynaTransactionTypeModel.
                var transformationId = DynaTransactionTypeModel.TransformationTreatmentId;
                var outboundId = DynaTransactionTypeModel.OutboundTreatmentId;
                var inboundId = DynaTransactionTypeModel.InboundTreatmentId;

                // Math.Abs means the stored sign only matters for the transformation test. For
                // example, an outbound of 5 from the deposit gives -5, an inbound of 5 where the
                // deposit is the holder gives -5, an inbound of 5 into the deposit gives +5, and
                // transformations of -3 and +3 give -3 and +3. DefaultIfEmpty(0m) makes a deposit
                // with no rows sum to zero.
                return dbContext.ProductTransactionRows
                    .Where(x => !x.IsDeleted && x.ProductId == Entity.Id
                                && (x.ProductTransaction.DepositId == depositId || x.ProductTransaction.HolderDepositId == depositId))
                    .Select(x => (x.ProductTransaction.DepositId == depositId
                                  && ((x.ProductTransaction.TransactionType.TreatmentId == transformationId && x.MainQuantity < 0)
                                      || x.ProductTransaction.TransactionType.TreatmentId == outboundId))
                                 || (x.ProductTransaction.HolderDepositId == depositId && x.ProductTransaction.TransactionType.TreatmentId == inboundId)
                        ? -Math.Abs(x.MainQuantity)
                        : Math.Abs(x.MainQuantity))
                    .DefaultIfEmpty(0m)
                    .Sum();
            }
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        public string State
        {
            // Minimum is checked first, so a product under both levels shows the minimum label.
            // These checks use the product-wide AvailableStock, not the deposit-aware Parsed
            // figures.
            get
            {
                if (this.IsUnderMinimumStock)
                {
                    return App.Resources.GetByKey("Entities.ProductStock.Properties.UnderMinimumStock.Label");
                }
                else if (this.IsUnderAlarmStock)
                {
                    return App.Resources.GetByKey("Entities.ProductStock.Properties.UnderAlarmStock.Label");
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the alarm stock row background.
        /// </summary>
        public string AlarmStockRowBackground
        {
            get
            {
                // Uses the deposit-aware checks, with minimum taking precedence over alarm, so a
                // row under both gets the first color.
                if (this.ParsedIsUnderMinimumStock)
                {
                    return "#55FF0000";
                }
                else if (this.ParsedIsUnderAlarmStock)
                {
                    return "#44FFFF00";
                }

                return "Transparent";
            }
        }

        /// <summary>
        /// Gets the product group description.
        /// </summary>
        public string ProductGroupDescription
        {
            get
            {
                // A null ProductGroup throws NullReferenceException.
                return this.Entity.ProductGroup.Description;
            }
        }

        /// <summary>
        /// Gets the product category description.
        /// </summary>
        public string ProductCategoryDescription
        {
            get
            {
                // A null ProductCategory throws NullReferenceException.
                return this.Entity.ProductCategory.Description;
            }
        }

        /// <summary>
        /// Gets the under alarm stock products.
        /// </summary>
        /// <param name="productGroupIds">The product group ids.</param>
        /// <returns>
        /// The product models.
        /// </returns>
        public static List<ProductModel> GetUnderAlarmStockProducts(List<int> productGroupIds)
        {
            List<ProductModel> products = new List<ProductModel>();

            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Only products with a non-null, non-zero minimum or alarm level are candidates,
                // so a product whose level is zero is never reported, even with negative stock.
                var underMinimumStockOrUnderAlarmStockEntities = context.Products.Where(x => x.IsDeleted == false && ((x.MinimumStock != null && x.MinimumStock != 0) || (x.AlarmStock != null && x.AlarmStock != 0)));

                // An empty list applies no group filter.
                if (productGroupIds.Any())
                {
                    underMinimumStockOrUnderAlarmStockEntities = underMinimumStockOrUnderAlarmStockEntities.Where(x => productGroupIds.Contains(x.ProductGroupId));
                }

                foreach (var entity in underMinimumStockOrUnderAlarmStockEntities)
                {
                    // Each model computes its own stock figures with its own contexts, so this
                    // costs a set of queries per candidate product.
                    var productModel = new ProductModel(entity);
                    // Short-circuits: a product under its alarm level skips the minimum check.
                    if (productModel.IsUnderAlarmStock || productModel.IsUnderMinimumStock)
                    {
                        products.Add(productModel);
                    }
                }
            }

            return products;
        }
    

        /// <summary>
        /// The quantity on the product's pallets still in stock: received, not shipped, not
        /// downloaded and not deleted.
        /// </summary>
        public decimal PalletStock
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // DefaultIfEmpty(0) makes a product with no pallets in stock sum to zero.
                    return StockPallets(context).Select(x => x.Quantity).DefaultIfEmpty(0).Sum();
                }
            }
        }

        /// <summary>
        /// How many of the product's pallets are still in stock.
        /// </summary>
        public int PalletStockNumber
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return StockPallets(context).Count();
                }
            }
        }

        private IQueryable<Pallet> StockPallets(ErpDatabaseContainer context)
        {
            // A pallet is in stock when it has an inbound row and no outbound row and is neither
            // downloaded nor deleted. Both pallet properties use this one definition, each on its
            // own context.
            return context.Pallets.Where(x => x.ProductId == Entity.Id && x.InboundProductTransactionRowId != null && x.OutboundProductTransactionRowId == null && !x.HasBeenDownloaded && !x.IsDeleted);
        }
    }
}
