/*
 * Exposes computed values for one production order row, mostly for display: sales prices and
 * on-stock values, routing and machine scheduling data, reservation and area-based figures, delay
 * levels, pallets, and subcontractor load, unload and waste totals. Many getters open their own
 * ErpDatabaseContainer on each read and query by the wrapped Entity's ids, while others read
 * Entity's navigation collections directly. Several properties keep their first result in a
 * backing field and return it on later reads until a setter replaces it; these setters also raise
 * NotifyPropertyChanged. The subcontractor quantities are all derived from the
 * SubcontractorLoadModels and SubcontractorUnloadModels lists, so those lists are loaded first
 * whenever a quantity is read.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using MongoDB.Driver;

namespace ERP.Core.Models
{
    public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        private string _stocksReportOnStockMatchTooltip;

        public string StocksReportOnStockMatchTooltip
        {
            get => _stocksReportOnStockMatchTooltip;
            set
            {
                _stocksReportOnStockMatchTooltip = value;
                NotifyPropertyChanged(nameof(StocksReportOnStockMatchTooltip));
            }
        }

        /// <summary>
        /// A setting of 0 falls back to 1, so an unset value leaves prices unchanged instead of
        /// zeroing them; for example 0 gives 1 and 100 gives 100. The setting is read from
        /// AppSettings on every access.
        /// </summary>
        public int PriceConversion => AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement") == 0
            ? 1
            : AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

        /// <summary>
        /// Finds the sales order row that has this row's ProductionOrderId as its SalesOrderId and
        /// the same RowNumber, but only when that row is not deleted and its parent order is
        /// locked. It returns Price times PriceConversion, or 0 when no row matches; for example, a
        /// price of 2.5 with a conversion of 100 gives 250.
        /// </summary>
        public decimal? StocksReportPriceConverted
        {
            get
            {
                using ErpDatabaseContainer container =
                    new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // Only scalar fields of the matched row are read, so navigation loading is not
                // needed; AsNoTracking keeps the read-only entity out of the change tracker.
                container.Configuration.LazyLoadingEnabled = false;

                SalesOrderRow salesOrder = container.SalesOrderRows.Where(x =>
                        !x.IsDeleted && x.Order.IsLocked && x.SalesOrderId == Entity.ProductionOrderId &&
                        x.RowNumber == Entity.RowNumber)
                    .AsNoTracking().FirstOrDefault();

                return salesOrder?.Price * PriceConversion ?? 0;
            }
        }

        private decimal? _stocksReportOnStockValue;

        /// <summary>
        /// Computed on first read as the matching sales row's Price times
        /// StocksReportOnStockQuantity; for example, a price of 2.5 and a quantity of 40 give 100.
        /// Unlike StocksReportPriceConverted, it does not require a locked order and does not apply
        /// PriceConversion.
        /// </summary>
        public decimal? StocksReportOnStockValue
        {
            get
            {
                // Null means "not computed yet", so a missing sales row or a null quantity leaves
                // the field null and the query runs again on the next read.
                if (_stocksReportOnStockValue is null)
                {
                    using (ErpDatabaseContainer container =
                        new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        SalesOrderRow salesOrder = container.SalesOrderRows.Where(x =>
                                !x.IsDeleted && x.SalesOrderId == Entity.ProductionOrderId &&
                                x.RowNumber == Entity.RowNumber)
                            .AsNoTracking().FirstOrDefault();

                        if (salesOrder != null)
                        {
                            var price = salesOrder.Price;
                            var qt = StocksReportOnStockQuantity;

                            // A null quantity gives a null value rather than 0.
                            _stocksReportOnStockValue = qt == null ? (decimal?) null : price * qt;
                        }
                    }
                }

                return _stocksReportOnStockValue;
            }
            set
            {
                _stocksReportOnStockValue = value;
                NotifyPropertyChanged(nameof(StocksReportOnStockValue));
            }
        }

        /// <summary>
        /// The routing check only tests that at least one non-deleted routing exists. The text
        /// itself comes from the first element of the routing-status collection, formatted as "Code
        /// - Description" of its machine, and it is empty when that status or its machine is
        /// missing.
        /// </summary>
        public string MachineFullName => Entity.ProductionOrderRowRoutings.FirstOrDefault(x => !x.IsDeleted).IsNotNull()
                                         && Entity.ProductionOrderRowRoutingStatus.FirstOrDefault().IsNotNull()
                                         && Entity.ProductionOrderRowRoutingStatus.FirstOrDefault().Machine.IsNotNull()
            ? Entity.ProductionOrderRowRoutingStatus.FirstOrDefault().Machine.Code + " - " +
              Entity.ProductionOrderRowRoutingStatus.FirstOrDefault().Machine.Description
            : string.Empty;

        /// <summary>
        /// Uses the same guard as MachineFullName and formats the first status's StartTime date as
        /// day/month/year.
        /// </summary>
        public string ScheduledDate => Entity.ProductionOrderRowRoutings.FirstOrDefault(x => !x.IsDeleted).IsNotNull()
                                       && Entity.ProductionOrderRowRoutingStatus.FirstOrDefault().IsNotNull()
                                       && Entity.ProductionOrderRowRoutingStatus.FirstOrDefault().Machine.IsNotNull()
            ? Entity.ProductionOrderRowRoutingStatus.FirstOrDefault().StartTime.Date.ToString("dd/MM/yyyy")
            : string.Empty;

        /// <summary>
        /// Uses the same guard. Convert.ToInt32 rounds a decimal quantity to the nearest integer,
        /// with halves going to the even integer, so 12.5 gives 12 and 13.5 gives 14.
        /// </summary>
        public int ScheduledQuantity => Entity.ProductionOrderRowRoutings.FirstOrDefault(x => !x.IsDeleted).IsNotNull()
                                        && Entity.ProductionOrderRowRoutingStatus.FirstOrDefault().IsNotNull()
                                        && Entity.ProductionOrderRowRoutingStatus.FirstOrDefault().Machine.IsNotNull()
            ? Convert.ToInt32(Entity.ProductionOrderRowRoutingStatus.FirstOrDefault().Quantity)
            : 0;

        public decimal QualityStock
        {
            get
            {
                var quality = Entity.Quality;
                return 0;
            }
        }

        /// <summary>
        /// Product-type ids are read from AppSettings on every access, so a changed setting takes
        /// effect on the next evaluation.
        /// </summary>
        private int _corrugatedSheet =>
            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");

        private int _foldingCarton =>
            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");

        private int _finishedGood => ProductGroupProductTypes.FinishedGood;

        /// <summary>
        /// Searches the in-memory ReservationRows for the first non-deleted row whose product's
        /// material type is corrugated sheet, folding carton or finished good, and returns that
        /// product's ProductModel FullName. It returns an empty string when no such row or product
        /// exists. The filter runs twice, and First is reached only after the guard has found a
        /// match.
        /// </summary>
        public string ReservationQualityFullName =>
            Entity.ReservationRows.Any(x => !x.IsDeleted) && (Entity.ReservationRows
                .Where(x => (x.Product.ProductGroup.Material.ProductTypeId == _corrugatedSheet ||
                             x.Product.ProductGroup.Material.ProductTypeId == _foldingCarton ||
                             x.Product.ProductGroup.Material.ProductTypeId == _finishedGood) && !x.IsDeleted).FirstOrDefault()
                ?.Product)
                .IsNotNull()
                ? new ProductModel(Entity.ReservationRows.Where(x =>
                        (x.Product.ProductGroup.Material.ProductTypeId == _corrugatedSheet ||
                         x.Product.ProductGroup.Material.ProductTypeId == _foldingCarton ||
                         x.Product.ProductGroup.Material.ProductTypeId == _finishedGood) && !x.IsDeleted).First()
                    .Product)
                    .FullName
                : "";

        /// <summary>
        /// Unlike ReservationQualityFullName, this queries the database for this row's Id with the
        /// same three product types. It converts the first match's MainQuantity to an int, using
        /// banker's rounding, and returns 0 when there is no match. No ordering is applied, so when
        /// several rows match, this query does not fix which one is used.
        /// </summary>
        public int ReservationQuantity
        {
            get
            {
                using ErpDatabaseContainer container =
                    new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                var reservation = container.ReservationRows.Where(x =>
                        !x.IsDeleted && x.ProductionOrderRowId == Entity.Id &&
                        (x.Product.ProductGroup.Material.ProductTypeId == _corrugatedSheet ||
                         x.Product.ProductGroup.Material.ProductTypeId == _foldingCarton ||
                         x.Product.ProductGroup.Material.ProductTypeId == _finishedGood)
                    )
                    .FirstOrDefault();
                if (reservation is not null) return Convert.ToInt32(reservation.MainQuantity);

                return 0;
            }
        }

        /// <summary>
        /// Takes the first BOM of this row's product and returns its detail's GrossM2Unit, or 0
        /// when the product has no BOM.
        /// </summary>
        public decimal GrossUnitMQ
        {
            get
            {
                using ErpDatabaseContainer container =
                    new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // Because lazy loading is off, BomDetail is filled only through the explicit
                // Include below.
                container.Configuration.LazyLoadingEnabled = false;

                var bom = container.Boms.Include(nameof(Bom.BomDetail)).Where(x => x.ProductId == Entity.ProductId)
                    .FirstOrDefault();
                if (bom is not null) return bom.BomDetail.GrossM2Unit;

                return 0;
            }
        }

        public decimal UnitMQ => BomModel.GetM2UnitFromProduct(Entity.ProductId);

        /// <summary>
        /// Returns the sales price per MQ unit. When the sales row's measure unit code is "MQ", the
        /// price is already in that unit and is returned as it is. Otherwise the price is divided
        /// by UnitMQ; for example, a price of 5 with a UnitMQ of 0.25 gives 20. The result is 0
        /// when the product, the measure unit or a positive UnitMQ is missing, or when the price is
        /// 0.
        /// </summary>
        public decimal PriceMQ
        {
            get
            {
                using ErpDatabaseContainer container =
                    new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                container.Configuration.LazyLoadingEnabled = false;

                var product = container.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                if (product is not null)
                {
                    // SalesOrderRowModelAsync may be null, and then the unit id is null, no
                    // measure unit matches, and the result falls through to 0.
                    var measureUnitId = SalesOrderRowModelAsync?.Entity.MeasureUnitId;
                    var measureUnit = container.MeasureUnits.Where(x =>
                        x.Id == measureUnitId).FirstOrDefault();
                    if (measureUnit is not null)
                    {
                        if (measureUnit.Code == "MQ") return SalesOrderRowModelAsync?.Entity.Price ?? 0;

                        // This guard avoids dividing by zero. UnitMQ is recomputed through
                        // BomModel each time it is read here.
                        if (UnitMQ > 0)
                        {
                            var price = SalesOrderRowModelAsync?.Entity.Price ?? 0;

                            if (price == 0) return 0;

                            var priceMq = price / UnitMQ;

                            return priceMq;
                        }
                    }
                }

                return 0;
            }
        }

        private List<ProductionOrderRowRoutingStatusModel> _productionOrderRowRoutingStatusModels;

        /// <summary>
        /// Loaded once from GetStatusModels for this row's Id and then reused by
        /// HasProductionOrderRowRoutingStatus, ProductionStart, ProductionEnd, DelayLevel and
        /// ShouldWarnEnd, so they all work from the same snapshot. Nothing in these members resets
        /// the cache.
        /// </summary>
        public List<ProductionOrderRowRoutingStatusModel> ProductionOrderRowRoutingStatusModels
        {
            get
            {
                if (_productionOrderRowRoutingStatusModels == null)
                {
                    _productionOrderRowRoutingStatusModels =
                        ProductionOrderRowRoutingStatusModel.GetStatusModels(Entity.Id).ToList();
                }

                return _productionOrderRowRoutingStatusModels;
            }
        }

        public bool HasProductionOrderRowRoutingStatus => ProductionOrderRowRoutingStatusModels.Any();

        /// <summary>
        /// Collects the routing of every non-deleted BOM component of this product that has one,
        /// orders them by Sequence, and joins their machine descriptions with " - ". For example,
        /// [Cutter, Folder] gives "Cutter - Folder". Components that share a routing repeat its
        /// machine, and the result is empty when there are none.
        /// </summary>
        public string Machines
        {
            get
            {
                using ErpDatabaseContainer container =
                    new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                List<Machine> machines = container.BomComponents
                    .Where(x => !x.IsDeleted && x.Bom.ProductId == Entity.ProductId && x.BomRoutingId != null)
                    .Select(x => x.BomRouting)
                    .OrderBy(x => x.Sequence)
                    .Select(x => x.Machine)
                    .ToList();

                string machinesText = "";

                for (int i = 0; i < machines.Count; i++)
                {
                    machinesText += (i == 0 ? string.Empty : " - ") + machines.ElementAt(i).Description;
                }

                return machinesText;
            }
        }

        /// <summary>
        /// Takes the StartTime of the first status model in the order GetStatusModels returned
        /// them, or null when the list is empty.
        /// </summary>
        public DateTime? ProductionStart =>
            ProductionOrderRowRoutingStatusModels.Any()
                ? ProductionOrderRowRoutingStatusModels.First().Entity.StartTime
                : (DateTime?) null;

        /// <summary>
        /// Uses the first status flagged IsLastMachine and returns the EndTime of its child model.
        /// It is null when no status is flagged or the flagged one has no child.
        /// </summary>
        public DateTime? ProductionEnd =>
            ProductionOrderRowRoutingStatusModels.Any(x => x.Entity.IsLastMachine)
            && ProductionOrderRowRoutingStatusModels.Where(x => x.Entity.IsLastMachine).FirstOrDefault()
                .ChildProductionOrderRowRoutingStatusModel.IsNotNull()
                ? ProductionOrderRowRoutingStatusModels.Where(x => x.Entity.IsLastMachine)
                    .FirstOrDefault()
                    .ChildProductionOrderRowRoutingStatusModel.Entity.EndTime
                : (DateTime?) null;

        /// <summary>
        /// Compares the total time of the child models with the planned total. The delay is the sum
        /// of child durations, in seconds, over statuses that have a child, and the schedule is the
        /// sum of every status's duration. The percentage over plan is then delay*100/schedule -
        /// 100. The result is 0 with no child time, 1 when on or under plan, 2 when up to 20% over,
        /// and 3 beyond that. For example, 4000s against 3600s is 11.1% over, which gives 2.
        /// </summary>
        public int DelayLevel
        {
            get
            {
                var delay = ProductionOrderRowRoutingStatusModels.Where(x => x.HasChild)
                    .Sum(x => x.ChildProductionOrderRowRoutingStatusModel.Duration.TotalSeconds);

                if (delay > 0)
                {
                    var schedule = ProductionOrderRowRoutingStatusModels.Sum(x => x.Duration.TotalSeconds);
                    // This is double arithmetic, so a zero schedule with a positive delay yields
                    // positive infinity and lands in level 3.
                    var delayPercent = (delay * 100 / schedule) - 100;
                    if (delayPercent <= 0) return 1;
                    if (delayPercent <= 20) return 2;
                    if (delayPercent > 20) return 3;
                }

                return 0;
            }
        }


        /// <summary>
        /// True when the last status model belongs to the row's last non-deleted routing step,
        /// matched by equal Sequence, and that status ends after Entity.ProductionDate. It is false
        /// when there are no status models or no routings.
        /// </summary>
        public bool ShouldWarnEnd
        {
            get
            {
                ProductionOrderRowRoutingStatusModel productionOrderRowRoutingStatusModel =
                    ProductionOrderRowRoutingStatusModels.LastOrDefault();

                if (productionOrderRowRoutingStatusModel != null)
                {
                    using ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager
                        .ConnectionStringsManager
                        .SelectedConnectionString);

                    var productionOrderRoutingLastStatus = container.ProductionOrderRowRoutings
                        .Where(x => !x.IsDeleted && x.ProductionOrderRowId == Entity.Id)
                        .OrderBy(x => x.Sequence).ToList().LastOrDefault();

                    if (productionOrderRoutingLastStatus != null &&
                        productionOrderRoutingLastStatus.Sequence ==
                        productionOrderRowRoutingStatusModel.Entity.Sequence &&
                        productionOrderRowRoutingStatusModel.Entity.EndTime > Entity.ProductionDate) return true;
                }

                return false;
            }
        }

        private IEnumerable<PalletModel> _palletStatusModels;

        /// <summary>
        /// Loaded once for this row's Id through PalletModel and cached in the backing field.
        /// </summary>
        public IEnumerable<PalletModel> PalletStatusModels
        {
            get
            {
                if (_palletStatusModels == null)
                {
                    _palletStatusModels = PalletModel.GetPalletStatusModels(Entity.Id);
                }

                return _palletStatusModels;
            }
        }

        private IEnumerable<PalletModel> _consumedPalletModels;

        /// <summary>
        /// Cached like PalletStatusModels, but keyed by Entity.ProductionOrderId instead of the
        /// row's Id.
        /// </summary>
        public IEnumerable<PalletModel> ConsumedPalletModels
        {
            get
            {
                if (_consumedPalletModels == null)
                {
                    _consumedPalletModels =
                        PalletModel.GetConsumedPalletModels(Entity.ProductionOrderId);
                }

                return _consumedPalletModels;
            }
        }

        private decimal? _subcontractorLoadQuantity;

        /// <summary>
        /// Sums MainQuantity over the load models whose transaction type's SubcontractorTreatmentId
        /// equals SubcontractorLoadId. Sum never yields null, so the total is computed once.
        /// Setting null forces it to be recomputed on the next read.
        /// </summary>
        public decimal? SubcontractorLoadQuantity
        {
            get
            {
                if (!_subcontractorLoadQuantity.HasValue)
                {
                    _subcontractorLoadQuantity = SubcontractorLoadModels.Where(x =>
                                                         x.Entity.ProductTransaction.TransactionType
                                                             .SubcontractorTreatmentId ==
                                                         SubcontractorLoadId)
                        .Sum(x => x.Entity.MainQuantity);
                }

                return _subcontractorLoadQuantity;
            }
            set
            {
                _subcontractorLoadQuantity = value;
                NotifyPropertyChanged(nameof(SubcontractorLoadQuantity));
            }
        }

        private decimal? _subcontractorUnloadQuantity;

        /// <summary>
        /// Mirrors SubcontractorLoadQuantity over the unload models, filtered by
        /// SubcontractorUnloadId.
        /// </summary>
        public decimal? SubcontractorUnloadQuantity
        {
            get
            {
                if (!_subcontractorUnloadQuantity.HasValue)
                {
                    _subcontractorUnloadQuantity = SubcontractorUnloadModels
                        .Where(x => x.Entity.ProductTransaction.TransactionType.SubcontractorTreatmentId ==
                                    SubcontractorUnloadId)
                        .Sum(x => x.Entity.MainQuantity);
                }

                return _subcontractorUnloadQuantity;
            }
            set
            {
                _subcontractorUnloadQuantity = value;
                NotifyPropertyChanged(nameof(SubcontractorUnloadQuantity));
            }
        }

        private decimal? _subcontractorWasteQuantity;

        /// <summary>
        /// Computes waste as the load minus the input consumed by the unloaded output, with the
        /// consumed amount rounded up to a whole unit. For example, a load of 105, an unload of
        /// 200, an out of 2 and an in of 1 give 200/2*1 = 100, so the waste is 5. Setting the load
        /// or unload quantity does not clear this cache; set it to null to have it recomputed.
        /// </summary>
        public decimal? SubcontractorWasteQuantity
        {
            get
            {
                if (!_subcontractorWasteQuantity.HasValue)
                {
                    // The unload getter always fills its value before .Value is read here, unless
                    // null was assigned to it in between.
                    _subcontractorWasteQuantity = SubcontractorLoadQuantity -
                                                  (Math.Ceiling((SubcontractorUnloadQuantity.Value /
                                                                 SubcontractorRequirementNumberOut) *
                                                                SubcontractorRequirementNumberIn));
                }

                return _subcontractorWasteQuantity;
            }
            set
            {
                _subcontractorWasteQuantity = value;
                NotifyPropertyChanged(nameof(SubcontractorWasteQuantity));
            }
        }

        private decimal? _subcontractorProductionLoadQuantity;

        /// <summary>
        /// Uses the same load list as SubcontractorLoadQuantity, but keeps only rows of the
        /// SubcontractorProductionId treatment.
        /// </summary>
        public decimal? SubcontractorProductionLoadQuantity
        {
            get
            {
                if (!_subcontractorProductionLoadQuantity.HasValue)
                {
                    _subcontractorProductionLoadQuantity = SubcontractorLoadModels.Where(x =>
                                                                 x.Entity.ProductTransaction.TransactionType
                                                                     .SubcontractorTreatmentId ==
                                                                 SubcontractorProductionId)
                        .Sum(x => x.Entity.MainQuantity);
                }

                return _subcontractorProductionLoadQuantity;
            }
            set
            {
                _subcontractorProductionLoadQuantity = value;
                NotifyPropertyChanged(nameof(SubcontractorProductionLoadQuantity));
            }
        }

        private decimal? _subcontractorProductionUnloadQuantity;

        /// <summary>
        /// The production counterpart on the unload list, also filtered by
        /// SubcontractorProductionId.
        /// </summary>
        public decimal? SubcontractorProductionUnloadQuantity
        {
            get
            {
                if (!_subcontractorProductionUnloadQuantity.HasValue)
                {
                    _subcontractorProductionUnloadQuantity = SubcontractorUnloadModels
                        .Where(x => x.Entity.ProductTransaction.TransactionType.SubcontractorTreatmentId ==
                                    SubcontractorProductionId).Sum(x => x.Entity.MainQuantity);
                }

                return _subcontractorProductionUnloadQuantity;
            }
            set
            {
                _subcontractorProductionUnloadQuantity = value;
                NotifyPropertyChanged(nameof(SubcontractorProductionUnloadQuantity));
            }
        }

        private List<ProductTransactionRowModel> _subcontractorLoadModels;

        /// <summary>
        /// Loaded once through GetSubcontractorModels for SubcontractorLoadId. The load quantities
        /// and SubcontractorLoadModelsToLink filter this list, and replacing it through the setter
        /// does not clear their caches.
        /// </summary>
        public List<ProductTransactionRowModel> SubcontractorLoadModels
        {
            get
            {
                if (_subcontractorLoadModels == null)
                {
                    _subcontractorLoadModels = GetSubcontractorModels(SubcontractorLoadId);
                }

                return _subcontractorLoadModels;
            }
            set
            {
                _subcontractorLoadModels = value;
                NotifyPropertyChanged(nameof(SubcontractorLoadModels));
            }
        }


        private List<ProductTransactionRowModel> _subcontractorUnloadModels;

        /// <summary>
        /// Loaded once through GetSubcontractorModels for SubcontractorUnloadId, with the extra
        /// flag set; both unload quantities filter this list.
        /// </summary>
        public List<ProductTransactionRowModel> SubcontractorUnloadModels
        {
            get
            {
                if (_subcontractorUnloadModels == null)
                {
                    _subcontractorUnloadModels = GetSubcontractorModels(SubcontractorUnloadId, true);
                }

                return _subcontractorUnloadModels;
            }
            set
            {
                _subcontractorUnloadModels = value;
                NotifyPropertyChanged(nameof(SubcontractorUnloadModels));
            }
        }

        private List<ProductTransactionRowModel> _subcontractorLoadModelsToLink;

        /// <summary>
        /// A snapshot of the load rows that have no LinkedProductTransactionRowId and belong to the
        /// load treatment. It is built on first read and is not rebuilt when
        /// SubcontractorLoadModels is replaced, unless it is set to null.
        /// </summary>
        public List<ProductTransactionRowModel> SubcontractorLoadModelsToLink
        {
            get
            {
                if (_subcontractorLoadModelsToLink == null)
                {
                    _subcontractorLoadModelsToLink = SubcontractorLoadModels.Where(x =>
                            x.Entity.LinkedProductTransactionRowId == null &&
                            x.Entity.ProductTransaction.TransactionType.SubcontractorTreatmentId ==
                            SubcontractorLoadId)
                        .ToList();
                }

                return _subcontractorLoadModelsToLink;
            }
            set
            {
                _subcontractorLoadModelsToLink = value;
                NotifyPropertyChanged(nameof(SubcontractorLoadModelsToLink));
            }
        }
    }
}
