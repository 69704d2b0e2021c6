using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Windows;
using ERP.Domain.Extensions;
using System.Linq.Dynamic.Core;

namespace ERP.Core.Models
{
    public partial class DynaSheetsOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        #region Fields

        private PriceComparison _priceComparison;
        private SalesOrderRow _salesOrderRow;

        #endregion

        #region Constructors

        public DynaSheetsOrderRowModel() : base() { }

        public DynaSheetsOrderRowModel(ProductionOrderRow entity) : base(entity ?? new ProductionOrderRow()) { }

        public DynaSheetsOrderRowModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public DynaSheetsOrderRowModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        #endregion

        /// <summary>
        /// The sales order row that goes with this production row (same order id and row number).
        /// </summary>
        public SalesOrderRow SalesOrderRow
        {
            get => _salesOrderRow;
            set
            {
                _salesOrderRow = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The row's sales order row read from <paramref name="dbContext"/> with its deliveries: the
        /// sales order and the production order share an id. First throws when none matches.
        /// </summary>
        public SalesOrderRow GetSalesOrderRow(ErpDatabaseContainer dbContext)
        {
            return dbContext.SalesOrderRows.Where(x => x.SalesOrderId == Entity.ProductionOrderId && x.RowNumber == Entity.RowNumber && !x.IsDeleted).Include("Deliveries").First();
        }

        private void _updatePriceHistory(ErpDatabaseContainer dbContext)
        {
            // A new sales row always gets its first price entry without any lookup. The entry is
            // dated today at midnight, while later entries use DateTime.Now.
            if (SalesOrderRow.IsNew)
            {
                var salesOrderRowPrice = new SalesOrderRowPrice
                {
                    SalesOrderRowId = SalesOrderRow.Id,
                    Price = Price,
                    EffectiveDate = DateTime.Today,
                    UserId = SessionHandler.CurrentSession?.UserId,
                    IsDeleted = false
                };

                dbContext.SalesOrderRowPrices.Add(salesOrderRowPrice);
                dbContext.SaveChanges();

                return;
            }

            var priceHistories = dbContext.SalesOrderRowPrices.Where(x => !x.IsDeleted && x.SalesOrderRowId == SalesOrderRow.Id).ToList();

            // Backfills the stored price onto the history when every entry holds zero. All() is
            // true on an empty list, but with no entries there is nothing to change.
            if (priceHistories.All(x => x.Price == decimal.Zero) && SalesOrderRow.Price != decimal.Zero)
            {
                // ToList() forces the projection to run, and that is what applies the assignments.
                // Without it the lambda would never execute.
                priceHistories.Select(x =>
                {
                    x.Price = SalesOrderRow.Price;

                    return x;
                }).ToList();
            }

            // This picks the newest non-deleted entry by EffectiveDate. Entries written with
            // DateTime.Now therefore sort correctly within one day.
            var priceHistory = dbContext.SalesOrderRowPrices.Where(x => x.SalesOrderRowId == SalesOrderRow.Id && !x.IsDeleted).OrderByDescending(x => x.EffectiveDate).FirstOrDefault();

            if (priceHistory != null)
            {
                // An unchanged price never adds a history row.
                if (priceHistory.Price == Price)
                {
                    return;
                }

                // In time mode the newest entry is overwritten only if it falls in the same
                // calendar minute. For example, edits at 10:15:05 and 10:15:50 share one row, but
                // an edit at 10:16 adds a new row.
                if (AppSettings.GetValue<bool>("Advanced.Orders.ShouldUpdatePriceHistoryByTime"))
                {
                    if (priceHistory.EffectiveDate.Date == DateTime.Now.Date)
                    {
                        if (priceHistory.EffectiveDate.Hour == DateTime.Now.Hour)
                        {
                            if (priceHistory.EffectiveDate.Minute == DateTime.Now.Minute)
                            {
                                priceHistory.Price = Price;
                                priceHistory.UserId = SessionHandler.CurrentSession?.UserId;

                                dbContext.SaveChanges();

                                return;
                            }
                        }
                    }
                }
                else
                {
                    // In day mode any change on the same calendar day overwrites the newest entry
                    // instead of adding one.
                    if (priceHistory.EffectiveDate.Date == DateTime.Today.Date)
                    {
                        priceHistory.Price = Price;
                        priceHistory.UserId = SessionHandler.CurrentSession?.UserId;

                        dbContext.SaveChanges();

                        return;
                    }
                }
            }

            // This is reached when there is no history, the newest entry is older than the merge
            // window, or time mode finds a different minute.
            var salesOrderRowPriceNew = new SalesOrderRowPrice
            {
                SalesOrderRowId = SalesOrderRow.Id,
                Price = Price,
                EffectiveDate = DateTime.Now,
                UserId = SessionHandler.CurrentSession?.UserId,
                IsDeleted = false
            };

            dbContext.SalesOrderRowPrices.Add(salesOrderRowPriceNew);
            dbContext.SaveChanges();
        }

        public override ProductionOrderRow Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity has not yet been attached to this context. Both the production row
            // and its sales row are added together so they are inserted in the same SaveChanges.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.SalesOrderRows.Add(SalesOrderRow);
                dbContext.ProductionOrderRows.Add(Entity);
            }

            if (!Entity.IsNew)
            {
                // Only the first non-deleted routing receives the edited pallet and stacking
                // values. Other routings keep their own values.
                var lastProductionOrderRowRouting = Entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).FirstOrDefault();

                if (lastProductionOrderRowRouting != null)
                {
                    if (lastProductionOrderRowRouting.PalletTypeId != PalletTypeId)
                    {
                        lastProductionOrderRowRouting.PalletTypeId = PalletTypeId;
                    }

                    if (lastProductionOrderRowRouting.QuantityPerBundle != SheetsPerStack)
                    {
                        lastProductionOrderRowRouting.QuantityPerBundle = SheetsPerStack;
                    }

                    if (lastProductionOrderRowRouting.LayersPerPallet != StacksPerPallet)
                    {
                        lastProductionOrderRowRouting.LayersPerPallet = StacksPerPallet;
                    }

                    if (lastProductionOrderRowRouting.QuantityPerPallet != QuantityPerPallet)
                    {
                        lastProductionOrderRowRouting.QuantityPerPallet = QuantityPerPallet;
                    }
                }
            }

            if (Entity.IsNew)
            {
                // A new row always resolves its product through the bill of materials before
                // routings are copied. This sets ProductId on both the production row and the
                // sales row.
                _createOrSetProductId(out var savedBomRoutings);

                // Any non-deleted routings already present are removed, so the row holds only the
                // copies built from the resolved bill of materials.
                if (Entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).Any())
                {
                    dbContext.ProductionOrderRowRoutings.RemoveRange(Entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted));
                }

                foreach (var bomRouting in savedBomRoutings)
                {
                    Entity.ProductionOrderRowRoutings.Add(new ProductionOrderRowRouting
                    {
                        Sequence = bomRouting.Sequence - 1,

                        MachineId = bomRouting.MachineId,

                        NumberIn = bomRouting.NumberIn,

                        NumberOut = bomRouting.NumberOut,

                        ProductGroupIdIn = bomRouting.ProductGroupIdIn,

                        ProductGroupIdOut = bomRouting.ProductGroupIdOut,

                        QuantityPerBundle = bomRouting.QuantityPerBundle,

                        LayersPerPallet = bomRouting.LayersPerPallet,

                        BundlesPerLayer = bomRouting.BundlesPerLayer,

                        VerticalBundlesPerPallet = bomRouting.VerticalBundlesPerPallet,

                        QuantityPerPallet = bomRouting.QuantityPerPallet,

                        PalletTypeId = bomRouting.PalletTypeId,

                        IsPalletStrapped = bomRouting.IsPalletStrapped,

                        IsPalletWrapped = bomRouting.IsPalletWrapped,

                        PalletNumBundleLength = bomRouting.PalletNumBundleLength,
                    });
                }
            }

            // The notification decision is taken before SaveChanges runs, so it reflects the sales
            // row as it stands before saving.
            var shouldSendAdvancedInvoiceNotifications = _shouldSendAdvancedInvoiceNotifications(SalesOrderRow);
            var saveChanges = dbContext.SaveChanges();

            // Price history, notifications and estimates run only when SaveChanges reports exactly
            // one affected entry. Any other count returns null.
            if (saveChanges == 1)
            {
                _updatePriceHistory(dbContext);

                if (shouldSendAdvancedInvoiceNotifications)
                {
                    SendAdvancedInvoiceNotifications(SalesOrderRow);
                }

                if (AppSettings.GetValue<bool>("Advanced.Orders.ShouldSaveEstimatesInOrderSave"))
                {
                    // Estimate handling runs only when this setting is on.
                    _manageEstimate(dbContext);
                }

                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// When no context is passed, the method opens its own and disposes it after saving.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool shouldDisposeDbContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                shouldDisposeDbContext = true;
            }

            // First() throws if no production row has this id.
            var productionOrderRow = dbContext.ProductionOrderRows.Include("ProductionOrderRowRoutings").Include("Deliveries").Where(x => x.Id == id).First();

            // Linked estimates are removed outright, while the rows, deliveries, routings and
            // charges are only flagged IsDeleted.
            if (!productionOrderRow.EstimateId.IsNullOrZero())
            {
                var estimateModel = new EstimateModel(productionOrderRow.EstimateId.Value, dbContext);

                dbContext.Estimates.Remove(estimateModel.Entity);
            }

            foreach (var delivery in productionOrderRow.Deliveries)
            {
                delivery.IsDeleted = true;
            }

            foreach (var productionOrderRowRouting in productionOrderRow.ProductionOrderRowRoutings)
            {
                productionOrderRowRouting.IsDeleted = true;
            }

            productionOrderRow.IsDeleted = true;

            // The sales row is matched by order id, row number and product, among non-deleted rows
            // only. First() throws if none matches.
            var salesOrderRow = dbContext.SalesOrderRows.Where(x => x.SalesOrderId == productionOrderRow.ProductionOrderId && x.RowNumber == productionOrderRow.RowNumber && x.ProductId == productionOrderRow.ProductId && !x.IsDeleted).Include("Deliveries").Include("Charges").First();

            if (!salesOrderRow.EstimateId.IsNullOrZero())
            {
                var estimateModel = new EstimateModel(salesOrderRow.EstimateId.Value, dbContext);

                dbContext.Estimates.Remove(estimateModel.Entity);
            }

            foreach (var delivery in salesOrderRow.Deliveries)
            {
                delivery.IsDeleted = true;
            }

            foreach (var charge in salesOrderRow.Charges)
            {
                charge.IsDeleted = true;
            }

            salesOrderRow.IsDeleted = true;

            var documentNumber = dbContext.Orders.Where(x => x.Id == productionOrderRow.ProductionOrderId).Select(x => x.DocumentNumber).First();
            var saveChanges = dbContext.SaveChanges();

            if (shouldDisposeDbContext)
            {
                dbContext.Dispose();
            }

            if (saveChanges == 1)
            {
                // Orders whose document number contains "###" are never written to the sync log,
                // and the method returns false for them.
                if (!documentNumber.Contains("###"))
                {
                    SyncDataLog.Write(dbContext, DrDataTransferClass.WorkOrder, Entity.Id);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This uses its own context, separate from the one passed to Save.
        /// </summary>
        private void _createOrSetProductId(out List<BomRouting> savedBomRoutings)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
            Bom savedBom = null;
            var productionQuality = _getProductionQuality();
            var machineMaterials = _getMachineMaterials();
            var productGroupInId = ProductGroupModel.GetSheetsProductGroupInId(machineMaterials);
            var productGroupOutId = ProductGroupModel.GetSheetsProductGroupOutId(dbContext, productionQuality, machineMaterials);
            var productCategoryId = ProductCategoryModel.GetSheetsProductCategoryId(dbContext, productionQuality, productGroupOutId);
            var bomRoutings = GetSheetsOrdersCycleFromMachineId(MachineId, SheetLength, productGroupInId, productGroupOutId, dbContext, PalletTypeId, SheetsPerStack, StacksPerPallet, QuantityPerPallet, PalletNumBundleLength, VerticalBundlesPerPallet);

                // The bill of materials length is the sheet length times the NumberOut of the last
                // routing step. For example, 1200 × 3 gives 3600.
                var detectedLength = SheetLength * bomRoutings.Last().NumberOut;

            if (TryGetExistentSheetsBom(
                RequestQualityId,
                ProductionQualityId,
                detectedLength,
                SheetWidth,
                NoTrimRequired,
                CertificationId,
                DeclarationId,
                SalesRollSize,
                bomRoutings,
                BomModel.Entity.BomScoreTypes.ToList(),
                StandardLabelType,
                CustomLabelType,
                StandardLabelQuantity,
                CustomLabelQuantity,
                out savedBom))
            {
                // An existing bill of materials with matching quality, size, certification,
                // scoring, labels and routings is reused. A new one is built only when none
                // matches.
                Entity.ProductId = savedBom.ProductId;
                SalesOrderRow.ProductId = savedBom.ProductId;
            }
            else
            {
                var newProductId = _buildAndSaveBom(dbContext, bomRoutings, productCategoryId, out savedBom);

                Entity.ProductId = newProductId;
                SalesOrderRow.ProductId = newProductId;
            }

            // Routings are read through the saved components, ordered by sequence. Components
            // without a routing are excluded.
            savedBomRoutings = dbContext.BomComponents.Where(x => x.BomId == savedBom.Id && !x.IsDeleted && x.BomRoutingId != null).OrderBy(x => x.BomRouting.Sequence).Select(x => x.BomRouting).ToList();
            }
        }

        /// <summary>
        /// This repeats the derivation used when a bill of materials is resolved, without saving
        /// anything. The result matches the detectedLength passed to the lookup.
        /// </summary>
        public int GetComparisonSheetLength(ErpDatabaseContainer dbContext)
        {
            var productionQuality = _getProductionQuality();
            var machineMaterials = _getMachineMaterials();
            var productGroupInId = ProductGroupModel.GetSheetsProductGroupInId(machineMaterials);
            var productGroupOutId = ProductGroupModel.GetSheetsProductGroupOutId(dbContext, productionQuality, machineMaterials);
            var productCategoryId = ProductCategoryModel.GetSheetsProductCategoryId(dbContext, productionQuality, productGroupOutId);
            var bomRoutings = GetSheetsOrdersCycleFromMachineId(MachineId, SheetLength, productGroupInId, productGroupOutId, dbContext, PalletTypeId, SheetsPerStack, StacksPerPallet, QuantityPerPallet, PalletNumBundleLength, VerticalBundlesPerPallet);

            return SheetLength * bomRoutings.Last().NumberOut;
        }

        private int _buildAndSaveBom(ErpDatabaseContainer dbContext, List<BomRouting> bomRoutings, int productCategoryId, out Bom savedBom)
        {
            BomModel.SetSheetsBomDetails(BomModel);

            BomModel.Entity.BomDetail.ProductCategoryId = productCategoryId;

            BomModel.Entity.BomDetail.StandardLabelType = StandardLabelType;
            BomModel.Entity.BomDetail.StandardLabelQuantity = StandardLabelQuantity;
            BomModel.Entity.BomDetail.CustomLabelType = CustomLabelType;
            BomModel.Entity.BomDetail.CustomLabelQuantity = CustomLabelQuantity;

            // Piece dimensions keep the single-sheet size before SheetLength may be scaled below.
            BomModel.PieceWidth = BomModel.SheetWidth;
            BomModel.PieceLength = BomModel.SheetLength;

            // Only routings with more than one step scale the length, using the last step's
            // NumberOut. With a single step SheetLength is left as is.
            if (bomRoutings.Count > 1)
            {
                var trimBomRouting = bomRoutings.Last();

                var numberOut = trimBomRouting.NumberOut;

                BomModel.SheetLength = BomModel.SheetLength * numberOut;
            }

            // Existing routing components are replaced. Components without a routing stay on the
            // bill of materials.
            foreach (var bomComponent in BomModel.Entity.BomComponents.Where(x => x.BomRouting != null).ToList())
            {
                BomModel.Entity.BomComponents.Remove(bomComponent);
            }

            foreach (var bomRouting in bomRoutings)
            {
                var bomComponent = new BomComponent
                {
                    BomRouting = bomRouting
                };

                BomModel.Entity.BomComponents.Add(bomComponent);
            }

            savedBom = BomModel.Save(dbContext);

            return BomModel.Entity.ProductId;
        }

        private List<MachineMaterial> _getMachineMaterials()
        {
            using (var machineMaterialModel = new MachineMaterialModel())
            {
                return machineMaterialModel.GetEntities(x => x.MachineId == MachineId && !x.IsDeleted, new List<string> { "Material.ProductGroups" }).ToList();
            }
        }

        private Quality _getProductionQuality()
        {
            using (var qualityModel = new QualityModel())
            {
                return qualityModel.GetEntity(ProductionQualityId, new List<string> { "FluteDefinition" });
            }
        }

        /// <summary>
        /// When machine load is enabled, both dates are set to the earliest production date found
        /// for this machine. If none is found, the dates are left unchanged.
        /// </summary>
        private void _manageProductionAndShippingDate()
        {
            if (DRUtils.IsMachineLoadEnabled)
            {
                var productionDate = ProductionOrderRowModel.GetMinProductionDate(Entity, new List<int> { MachineId });

                if (productionDate.HasValue)
                {
                    ProductionDate = productionDate.Value;
                    ShippingDate = productionDate.Value;
                }
            }
        }

        private void _manageEstimate(ErpDatabaseContainer dbContext)
        {
            try
            {
                var estimate = dbContext.Estimates.Where(x => x.Id == SalesOrderRow.EstimateId).FirstOrDefault();
              int?  destinationId;
                // A destination of 0 is stored as null. If there is no non-deleted delivery, the
                // result is also null.
                if (SalesOrderRow.Deliveries.Where(x => !x.IsDeleted).Select(x => x.DestinationId).FirstOrDefault() == 0)

                    destinationId= null; 
                       else

                    destinationId= SalesOrderRow.Deliveries.Where(x => !x.IsDeleted).Select(x => x.DestinationId).FirstOrDefault() ;
                var isMarketed = false;

                // The estimate is rebuilt only when it is missing or when its quantity,
                // destination or marketed flag differs from the sales row. A price change alone
                // does not trigger a rebuild.
                if (estimate == null || estimate.Quantity != SalesOrderRow.Quantity || estimate.DestinationId != destinationId || estimate.IsMarketed != isMarketed)
                {
                    var price = SalesOrderRow.Price;

                    // Apart from the two customizations, the price is converted by the row's
                    // exchange rate. For example, 120 at a rate of 1.2 gives 100. A null or zero
                    // rate leaves the price unchanged.
                    if (!CustomizedCode.IsGardano() && !CustomizedCode.IsQuameren() && !SalesOrderRow.ExchangeRateValue.IsNullOrZero())
                    {
                        price /= SalesOrderRow.ExchangeRateValue.Value;
                    }

                    var estimateId = _buildEstimateAndGetId(dbContext, isMarketed, SalesOrderRow.ProductId, SalesOrderRow.Quantity, price, SalesOrderRow.MeasureUnitId, destinationId);

                    SalesOrderRow.EstimateId = estimateId;
                    Entity.EstimateId = estimateId;

                    dbContext.SaveChanges();
                }
            }
            catch (Exception)
            {
            }
        }

        private int? _buildEstimateAndGetId(ErpDatabaseContainer dbContext, bool isMarketed, int productId, decimal quantity, decimal price, int measureUnitId, int? destinationId = null)
        {
            var order = dbContext.Orders.Where(x => x.Id == Entity.ProductionOrderId).First();
            var bomId = dbContext.Boms.Where(x => x.ProductId == productId).Select(x => x.Id).FirstOrDefault();

            // A product without a bill of materials gives id 0, which yields a null estimate id.
            if (!((int?)bomId).IsNullOrZero())
            {
                return EstimateModel.BuildEstimateAndGetId(
                    isMarketed,
                    bomId,
                    quantity,
                    order.CustomerId,
                    order.Date,
                    price,
                    measureUnitId,
                    destinationId);
            }

            return null;
        }

        private void _managePalletNumBundle()
        {
            // With a pallet type set, both the pallet rule and the flute rule must succeed before
            // any of the three stacking values change.
            if (!PalletTypeId.IsNullOrZero())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var order = dbContext.Orders.Where(x => x.Id == Entity.ProductionOrderId).First();

                    if (order == null)
                    {
                        return;
                    }

                    var getValueOrDefault = PalletTypePalletizationRuleModel.TryGetSheetsPalletNumBundle(
                        PalletTypeId.GetValueOrDefault(),
                        SheetWidth,
                        SheetLength,
                        order.CustomerId,
                        ProductionQualityId,
                        true,
                        out var numBundle,
                        out var palletNumBundleLength);

                    if (getValueOrDefault)
                    {
                        var fluteId =
                            dbContext.Qualities.Where(x => x.Id == ProductionQualityId).Select(x => x.FluteId).FirstOrDefault().GetValueOrDefault();

                        var getValueOrDefault2 =
                            FluteDefinitionPalletizationRuleModel.TryGetSheetsSheetsPerStack(fluteId, SheetWidth, SheetLength, order.CustomerId, true,
                                out var sheetsPerStack);

                        if (getValueOrDefault2)
                        {
                            PalletNumBundleLength = palletNumBundleLength;
                            StacksPerPallet = numBundle;
                            SheetsPerStack = sheetsPerStack;
                        }
                    }
                }
            }
            else
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var order = dbContext.Orders.Where(x => x.Id == Entity.ProductionOrderId).FirstOrDefault();

                    if (order == null)
                    {
                        return;
                    }

                    var fluteId =
                        dbContext.Qualities.Where(x => x.Id == ProductionQualityId).Select(x => x.FluteId).FirstOrDefault().GetValueOrDefault();

                    var getValueOrDefault2 =
                        FluteDefinitionPalletizationRuleModel.TryGetSheetsSheetsPerStack(fluteId, SheetWidth, SheetLength, order.CustomerId, true,
                            out var sheetsPerStack);

                    if (getValueOrDefault2)
                    {
                        // Without a pallet type, a successful flute rule always sets one stack per
                        // pallet.
                        StacksPerPallet = 1;
                        SheetsPerStack = sheetsPerStack;
                    }
                }
            }
        }
    }
}
