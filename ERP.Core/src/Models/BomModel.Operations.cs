using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// What is done with a BOM as a whole: saving it with its product, copies and versions, codes
    /// from counters, orders made from it, the lookups other screens make on BOMs, and its
    /// validation.
    /// </summary>
    public partial class BomModel
    {
        #region Saving

        /// <summary>
        /// Saves the BOM with its detail and its finished product: the product takes the BOM's
        /// code (unless it has one), category, group (of the last routing's output, else the
        /// default finished-good group), box sizes and CONAI weight; areas are recalculated first.
        /// </summary>
        public override Bom Save(ErpDatabaseContainer dbContext)
        {
            UpdateAreas();
            SyncProduct(dbContext);
            var saved = base.Save(dbContext);
            if (Entity.ProductId.IsNullOrZero() && Entity.Product != null && Entity.Product.Id != 0)
            {
                Entity.ProductId = Entity.Product.Id;
                dbContext.SaveChanges();
            }
            return saved ?? (Entity.Id != 0 ? Entity : null);
        }

        private void SyncProduct(ErpDatabaseContainer dbContext)
        {
            if (Entity.Product == null)
            {
                if (!Entity.ProductId.IsNullOrZero())
                    return;
                Entity.Product = new Product();
            }
            var product = Entity.Product;
            if (string.IsNullOrEmpty(product.Code))
                product.Code = Entity.Code;
            if (string.IsNullOrEmpty(product.ExternalCode))
                product.ExternalCode = Entity.Code;
            product.ProductCategoryId = Entity.BomDetail?.ProductCategoryId ?? product.ProductCategoryId;
            int? groupId = LastRouting?.ProductGroupIdOut;
            if (groupId.IsNullOrZero())
                groupId = product.ProductGroupId.IsNullOrZero() ? DefaultBomFinishedGoodProductGroupId : product.ProductGroupId;
            product.ProductGroupId = groupId ?? 0;
            if (Entity.BomDetail != null)
            {
                if (Entity.BomDetail.BoxWidth != 0) product.Dimension1 = Entity.BomDetail.BoxWidth;
                if (Entity.BomDetail.BoxLength != 0) product.Dimension2 = Entity.BomDetail.BoxLength;
                if (Entity.BomDetail.BoxHeight != 0) product.Dimension3 = Entity.BomDetail.BoxHeight;
                product.ConaiWeight = Entity.BomDetail.ConaiWeight;
                product.ConaiId = Entity.BomDetail.ConaiId;
                product.CertificationId = Entity.BomDetail.CertificationId;
                product.QualityId = Entity.BomDetail.ProductionQualityId == 0 ? product.QualityId : Entity.BomDetail.ProductionQualityId;
                product.RequestQualityId = Entity.BomDetail.RequestQualityId;
            }
            if (product.Id == 0 && dbContext.Entry(product).State == EntityState.Detached)
                dbContext.Products.Add(product);
        }

        /// <summary>
        /// Removes components whose routing or product is gone and deleted scores, so a group BOM
        /// built in memory saves cleanly.
        /// </summary>
        public void Sanitize(ErpDatabaseContainer dbContext)
        {
            foreach (var component in Entity.BomComponents.Where(x => x.BomRouting == null && x.ProductId.IsNullOrZero() && x.BomId.IsNullOrZero()).ToList())
                Entity.BomComponents.Remove(component);
            foreach (var score in Entity.BomScoreTypes.Where(x => x.IsDeleted && x.Id == 0).ToList())
                Entity.BomScoreTypes.Remove(score);
            if (Entity.BomDetail != null && Entity.BomDetail.BomStatusId == 0)
                Entity.BomDetail.BomStatusId = BomStatusModel.GetFirstProductionOrderStatusId();
        }

        /// <summary>
        /// Queues the BOM for the corrugator planning system (an article record), when that
        /// interface is on; a cancellation queues its removal.
        /// </summary>
        public static void SyncDataAdd(ErpDatabaseContainer dbContext, Bom bom, bool isCancel)
        {
            if (!DRUtils.IsArticleEnabled || bom == null)
                return;
            string transferClass = DrDataTransferClass.Article.ToString();
            if (!isCancel && dbContext.SyncData.Any(x => x.DrDataTransferClass == transferClass && x.TableRecordId == bom.Id && x.StatusIdComboBoxItem.Name != "Written" && x.StatusIdComboBoxItem.Name != "Error"))
                return;
            dbContext.SyncData.Add(new SyncData
            {
                DrDataTransferClass = transferClass,
                TableRecordId = bom.Id,
                CreatedAt = DateTime.Now,
                UpdatedAt = DateTime.Now,
            });
        }

        /// <summary>
        /// Adds a label type a customer uses, unless listed already, to its list (the combo boxes
        /// "StandardLabelTypes" and "CustomLabelTypes"), after the last item.
        /// </summary>
        public static void ManageLabelTypes(ErpDatabaseContainer dbContext, string standardLabelType, string customLabelType)
        {
            AddLabelType(dbContext, "StandardLabelTypes", standardLabelType);
            AddLabelType(dbContext, "CustomLabelTypes", customLabelType);
        }

        private static void AddLabelType(ErpDatabaseContainer dbContext, string comboBoxDescription, string labelType)
        {
            if (string.IsNullOrWhiteSpace(labelType))
                return;
            var comboBox = dbContext.ComboBoxes.FirstOrDefault(x => x.Description == comboBoxDescription);
            if (comboBox == null)
                return;
            bool exists = dbContext.ComboBoxItems.Any(x => x.ComboBoxId == comboBox.Id && x.Name == labelType && !x.IsDeleted)
                || dbContext.ComboBoxItems.Local.Any(x => x.ComboBoxId == comboBox.Id && x.Name == labelType);
            if (exists)
                return;
            int sortIndex = dbContext.ComboBoxItems.Where(x => x.ComboBoxId == comboBox.Id).Select(x => (int?)x.SortIndex).Max() ?? 0;
            dbContext.ComboBoxItems.Add(new ComboBoxItem { ComboBoxId = comboBox.Id, Name = labelType, SortIndex = sortIndex + 1, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
        }

        /// <summary>
        /// The labels of a pallet of the BOM: label type and labels per pallet, standard first,
        /// then the customer's own.
        /// </summary>
        public Dictionary<string, int> LabelTypes
        {
            get
            {
                var result = new Dictionary<string, int>();
                var detail = Entity.BomDetail;
                if (detail == null)
                    return result;
                if (!string.IsNullOrEmpty(detail.StandardLabelType))
                    result[detail.StandardLabelType] = detail.StandardLabelQuantity ?? 0;
                if (!string.IsNullOrEmpty(detail.CustomLabelType))
                    result[detail.CustomLabelType] = detail.CustomLabelQuantity ?? 0;
                return result;
            }
        }

        #endregion

        #region Copies and versions

        /// <summary>
        /// An unsaved copy of the BOM with the given id: header, detail, routings with their
        /// materials, scores, BCT values and raw material restrictions, and a copy of its product;
        /// each copied row remembers the row it came from (OldId).
        /// </summary>
        public override Bom Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            return WithContext(dbContext, context =>
            {
                IQueryable<Bom> query = context.Boms;
                foreach (string include in DefaultEditIncludes)
                    query = query.Include(include);
                var original = query.AsNoTracking().FirstOrDefault(x => x.Id == id);
                return original == null ? null : Copy(original, context);
            });
        }

        public override Bom Duplicate(ErpDatabaseContainer dbContext) => Entity.IsNew ? Copy(Entity, dbContext) : Duplicate(Entity.Id, dbContext);

        public override Bom Duplicate(Bom entity, ErpDatabaseContainer dbContext = null) => WithContext(dbContext, context => Copy(entity, context));

        private static Bom Copy(Bom original, ErpDatabaseContainer dbContext)
        {
            var copy = new Bom();
            dbContext.Entry(copy).CurrentValues.SetValues(original);
            copy.Id = 0;
            copy.OldId = original.Id;
            copy.BomDetailId = null;

            if (original.BomDetail != null)
            {
                var detail = new BomDetail();
                dbContext.Entry(detail).CurrentValues.SetValues(original.BomDetail);
                detail.Id = 0;
                detail.BomId = 0;
                copy.BomDetail = detail;
            }

            if (original.Product != null)
            {
                var product = new Product();
                dbContext.Entry(product).CurrentValues.SetValues(original.Product);
                product.Id = 0;
                product.Code = null;
                copy.Product = product;
                copy.ProductId = 0;
            }

            foreach (var component in original.BomComponents.Where(x => !x.IsDeleted))
            {
                var newComponent = new BomComponent();
                dbContext.Entry(newComponent).CurrentValues.SetValues(component);
                newComponent.Id = 0;
                newComponent.OldId = component.Id;
                newComponent.BomId = null;
                if (component.BomRouting != null)
                {
                    var routing = new BomRouting();
                    dbContext.Entry(routing).CurrentValues.SetValues(component.BomRouting);
                    routing.Id = 0;
                    routing.OldId = component.BomRouting.Id;
                    foreach (var material in component.BomRouting.BomRoutingMaterials.Where(x => !x.IsDeleted))
                    {
                        var newMaterial = new BomRoutingMaterial();
                        dbContext.Entry(newMaterial).CurrentValues.SetValues(material);
                        newMaterial.Id = 0;
                        newMaterial.BomRoutingId = 0;
                        routing.BomRoutingMaterials.Add(newMaterial);
                    }
                    newComponent.BomRouting = routing;
                    newComponent.BomRoutingId = null;
                }
                copy.BomComponents.Add(newComponent);
            }

            foreach (var score in original.BomScoreTypes.Where(x => !x.IsDeleted))
            {
                var newScore = new BomScoreType();
                dbContext.Entry(newScore).CurrentValues.SetValues(score);
                newScore.Id = 0;
                newScore.BomId = 0;
                copy.BomScoreTypes.Add(newScore);
            }

            foreach (var value in original.BomDetailBctValues.Where(x => !x.IsDeleted))
            {
                var newValue = new BomDetailBctValue();
                dbContext.Entry(newValue).CurrentValues.SetValues(value);
                newValue.Id = 0;
                newValue.BomId = 0;
                copy.BomDetailBctValues.Add(newValue);
            }

            foreach (var restriction in original.BomRawMaterialRestrictions.Where(x => !x.IsDeleted))
            {
                var newRestriction = new BomRawMaterialRestriction();
                dbContext.Entry(newRestriction).CurrentValues.SetValues(restriction);
                newRestriction.Id = 0;
                newRestriction.BomId = 0;
                copy.BomRawMaterialRestrictions.Add(newRestriction);
            }

            copy.CreatedAt = copy.UpdatedAt = DateTime.Now;
            return copy;
        }

        /// <summary>
        /// Makes a copy a BOM of its own: no code (the counter gives one on save), first version
        /// dated now, not a version of another BOM, not first production any more decided.
        /// </summary>
        public void AfterDuplicate()
        {
            Entity.Code = string.Empty;
            Entity.VersionNumber = 0;
            Entity.VersionDate = DateTime.Now;
            Entity.OriginalBomId = null;
            Entity.OriginalVersionId = null;
            Entity.IsReadOnly = false;
            if (Entity.BomDetail != null)
            {
                Entity.BomDetail.IsFirstProduction = true;
                Entity.BomDetail.IsForcedFirstProduction = false;
            }
            if (Entity.Product != null)
            {
                Entity.Product.Code = null;
                Entity.Product.ExternalCode = null;
            }
            InitializeModel();
            _initModel();
        }

        /// <summary>
        /// Takes over what a copy keeps of the BOM it came from: its descriptions (where the
        /// setting says so) and, unless the setting says otherwise, no clichés and colours.
        /// </summary>
        public void ParseFromOriginalBomModel(ErpDatabaseContainer dbContext, BomModel originalBomModel)
        {
            ParseFromOriginalBomModel(dbContext, originalBomModel.Entity.Id, originalBomModel.Description1, originalBomModel.Description2, originalBomModel.Description3,
                AppSettings.GetValue<bool>("ManufacturingInformations.CanDuplicateFatherBomDescription"));
        }

        public void ParseFromOriginalBomModel(ErpDatabaseContainer dbContext, int originalBomId, string description1, string description2, string description3, bool keepDescriptions)
        {
            if (keepDescriptions)
            {
                Description1 = description1;
                Description2 = description2;
                Description3 = description3;
            }
            else
            {
                Description1 = Description2 = Description3 = string.Empty;
            }

            if (!AppSettings.GetValue<bool>("ManufacturingInformations.CanDuplicateFatherBomClichesAndColors"))
            {
                var keptTypes = new[] { "Cliche", "Color", "Paint" }
                    .Select(x => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:" + x)).ToList();
                foreach (var routing in RoutingsInSequence())
                {
                    foreach (var material in routing.BomRoutingMaterials.Where(x => keptTypes.Contains(x.MaterialTypeId)).ToList())
                        routing.BomRoutingMaterials.Remove(material);
                }
            }
            _bomRoutingModels = null;
        }

        /// <summary>
        /// An unsaved new version of the BOM: a copy with the same code and customer, numbered
        /// after the highest version of the original, pointing at the original.
        /// </summary>
        public BomModel CreateNewVersion(ErpDatabaseContainer dbContext)
        {
            var copy = Duplicate(Entity.Id, dbContext);
            int originalId = Entity.OriginalBomId ?? Entity.Id;
            int lastVersion = dbContext.Boms.Where(x => (x.Id == originalId || x.OriginalBomId == originalId) && !x.IsDeleted)
                .Select(x => (int?)x.VersionNumber).Max() ?? Entity.VersionNumber;
            copy.Code = Entity.Code;
            copy.OriginalBomId = originalId;
            copy.OriginalVersionId = Entity.Id;
            copy.VersionNumber = lastVersion + 1;
            copy.VersionDate = DateTime.Now;
            if (copy.Product != null)
            {
                copy.Product.Code = Entity.Product?.Code;
                copy.Product.ExternalCode = Entity.Product?.ExternalCode;
            }
            return new BomModel(copy);
        }

        /// <summary>
        /// Fills this (new) BOM with a copy of another BOM's detail, routings and scores; the
        /// header fields already set here (version, customer) stay.
        /// </summary>
        public Task CloneAsync(Bom source)
        {
            return Task.Run(() =>
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var copy = source.IsNew ? Copy(source, dbContext) : Duplicate(source.Id, dbContext);
                    Entity.Code = source.Code;
                    Entity.CustomerId = source.CustomerId;
                    Entity.Type = source.Type;
                    Entity.IsGeneric = source.IsGeneric;
                    Entity.PurchaseSupplierId = source.PurchaseSupplierId;
                    Entity.OriginalBomId = source.Id == 0 ? source.OriginalBomId : source.Id;
                    Entity.BomDetail = copy.BomDetail;
                    Entity.Product = copy.Product;
                    foreach (var component in copy.BomComponents)
                        Entity.BomComponents.Add(component);
                    foreach (var score in copy.BomScoreTypes)
                        Entity.BomScoreTypes.Add(score);
                    foreach (var value in copy.BomDetailBctValues)
                        Entity.BomDetailBctValues.Add(value);
                }
                _initModel();
            });
        }

        #endregion

        #region Codes

        /// <summary>
        /// Gives the BOM (and its product) the next code of its counter.
        /// </summary>
        public void SetNewCode(ErpDatabaseContainer dbContext)
        {
            var counter = _getCounterModel(BomStatusId, Entity.Type, LastRouting?.ProductGroupIdOut ?? 0, dbContext);
            if (counter == null)
                return;
            Entity.Code = counter.GetNextAvailableCode(null, Entity);
            ProductExternalCode = Entity.Code;
            if (Entity.Product != null)
                Entity.Product.Code = Entity.Code;
            NotifyPropertyChanged(nameof(Entity));
        }

        /// <summary>
        /// The counter BOM codes come from: the one conditioned on the product group, else on the
        /// BOM type, else on the status, else the BOMs' plain counter; null when none is set up.
        /// </summary>
        public static CounterModel _getCounterModel(int bomStatusId, int type, int productGroupId, ErpDatabaseContainer dbContext)
        {
            var table = dbContext.Tables.FirstOrDefault(x => x.Name == "Boms");
            if (table == null)
                return null;
            foreach (var (fieldName, value) in new[] { ("ProductGroupId", productGroupId), ("Type", type), ("BomStatusId", bomStatusId) })
            {
                if (value == 0)
                    continue;
                int? fieldId = dbContext.TableFields.Where(x => x.TableId == table.Id && x.Name == fieldName).Select(x => (int?)x.Id).FirstOrDefault();
                if (fieldId == null)
                    continue;
                var counter = ViewModels.CountersViewModel.GetCounter(table.Id, fieldId.Value, value.ToString(), dbContext);
                if (counter != null)
                    return counter;
            }
            return ViewModels.CountersViewModel.GetCounter(table.Id, dbContext);
        }

        #endregion

        #region Orders

        /// <summary>
        /// Whether a production order may be made from the BOM: its status allows it.
        /// </summary>
        public static bool CanCreateOrder(BomModel bomModel) =>
            bomModel?.Entity?.BomDetail != null && !bomModel.Entity.IsNew && BomStatusModel.CanCreateOrder(bomModel.BomStatusId);

        public static bool CanCreateOrder(int bomId, ErpDatabaseContainer dbContext)
        {
            int statusId = dbContext.BomDetails.Where(x => x.BomId == bomId && !x.IsDeleted).Select(x => x.BomStatusId).FirstOrDefault();
            return BomStatusModel.CanCreateOrder(statusId);
        }

        public static OrderModel CreateOrder(int bomId, ErpDatabaseContainer dbContext, DateTime? requestDate = null, decimal quantity = 0, int? customerId = null, int? salesAgentId = null, string customerReference = null, int? destinationId = null)
        {
            using (var bomModel = new BomModel(bomId, dbContext, DefaultEditIncludes))
            {
                return CreateOrder(bomModel, dbContext, requestDate, quantity, customerId, salesAgentId, customerReference, destinationId);
            }
        }

        /// <summary>
        /// An unsaved, locked order for the BOM's product: one production row carrying the BOM's
        /// quality, sizes and routings (how it is made follows the sheet availability) and one
        /// sales row, both for the quantity, shipped on the request date (else in 20 days).
        /// </summary>
        public static OrderModel CreateOrder(BomModel bomModel, ErpDatabaseContainer dbContext, DateTime? requestDate = null, decimal quantity = 0, int? customerId = null, int? salesAgentId = null, string customerReference = null, int? destinationId = null)
        {
            var orderModel = new OrderModel(new Order());
            orderModel.Entity.CustomerId = customerId ?? bomModel.Entity.CustomerId ?? 0;
            orderModel.Entity.Date = DateTime.Today;
            orderModel.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
            orderModel.Entity.IsLocked = true;
            orderModel.Entity.CustomerReference = customerReference;

            DateTime shippingDate = requestDate ?? DateTime.Today.AddDays(20);
            int productId = bomModel.Entity.ProductId;

            var productionOrderRow = BuildProductionOrderRow(bomModel, dbContext, 0, 1, 0, quantity,
                shippingDate.AddDays(-5) < DateTime.Today ? DateTime.Today : shippingDate.AddDays(-5), true);
            productionOrderRow.CustomerReference = customerReference;
            orderModel.Entity.ProductionOrderRows.Add(productionOrderRow);

            var salesOrderRow = BuildSalesOrderRow(orderModel.Entity, 0, productId, quantity, shippingDate, destinationId, salesAgentId);
            salesOrderRow.CertificationId = bomModel.BomDetail?.CertificationId;
            orderModel.Entity.SalesOrderRows.Add(salesOrderRow);

            return orderModel;
        }

        /// <summary>
        /// A new production row for the BOM's product: the BOM's quality, sizes and certification,
        /// how it is made (after the sheet availability) and, when the routings are locked into
        /// the row, a copy of the BOM's routings in sequence.
        /// </summary>
        internal static ProductionOrderRow BuildProductionOrderRow(BomModel bomModel, ErpDatabaseContainer dbContext, int rowNumber, int jobNumber, int jobRowNumber,
            decimal quantity, DateTime productionDate, bool shouldLockRoutings)
        {
            var productionOrderRow = new ProductionOrderRow
            {
                RowNumber = rowNumber,
                JobNumber = jobNumber,
                JobRowNumber = jobRowNumber,
                ProductId = bomModel.Entity.ProductId,
                CertificationId = bomModel.BomDetail?.CertificationId,
                Quantity = quantity,
                ProductionQuantity = quantity,
                RequirementQuantity = quantity,
                ProductionDate = productionDate,
            };
            if (bomModel.ProductionQualityId != 0)
                productionOrderRow.QualityId = bomModel.ProductionQualityId;
            productionOrderRow.SheetWidth = bomModel.SheetWidth;
            productionOrderRow.SheetLength = bomModel.SheetLength;
            productionOrderRow.ProductionOrderRowRoutingsModeId = RoutingsMode(bomModel, dbContext);

            if (!shouldLockRoutings)
                return productionOrderRow;

            foreach (var routing in bomModel.RoutingsInSequence())
            {
                productionOrderRow.ProductionOrderRowRoutings.Add(new ProductionOrderRowRouting
                {
                    MachineId = routing.MachineId,
                    ProductGroupIdIn = routing.ProductGroupIdIn,
                    ProductGroupIdOut = routing.ProductGroupIdOut,
                    NumberIn = routing.NumberIn,
                    NumberOut = routing.NumberOut,
                    Sequence = routing.Sequence,
                    QuantityPerBundle = routing.QuantityPerBundle,
                    BundlesPerLayer = routing.BundlesPerLayer,
                    LayersPerPallet = routing.LayersPerPallet,
                    QuantityPerPallet = routing.QuantityPerPallet,
                    VerticalBundlesPerPallet = routing.VerticalBundlesPerPallet,
                    PalletTypeId = routing.PalletTypeId,
                    IsPalletStrapped = routing.IsPalletStrapped,
                    IsPalletWrapped = routing.IsPalletWrapped,
                });
            }
            return productionOrderRow;
        }

        /// <summary>
        /// A new sales row of the order for the product, with the order's and the customer's
        /// defaults, shipped on the date given; with a destination it gets one delivery of the
        /// whole quantity.
        /// </summary>
        internal static SalesOrderRow BuildSalesOrderRow(Order order, int rowNumber, int productId, decimal quantity, DateTime shippingDate, int? destinationId, int? salesAgentId = null)
        {
            var salesOrderRow = new SalesOrderRow();
            SalesOrderRowModel.PopulateWithDefaults(salesOrderRow, order);
            SalesOrderRowModel.UpdateFromCustomer(order.CustomerId, order.SeriesId, salesOrderRow);
            salesOrderRow.RowNumber = rowNumber;
            salesOrderRow.ProductId = productId;
            salesOrderRow.Quantity = quantity;
            salesOrderRow.OriginalDate = shippingDate;
            salesOrderRow.ShippingDate = shippingDate;
            if (!salesAgentId.IsNullOrZero())
                salesOrderRow.SalesAgentId = salesAgentId;
            if (!destinationId.IsNullOrZero())
                salesOrderRow.Deliveries.Add(new Delivery { DestinationId = destinationId, ShippingQuantity = (int)quantity, ShippingDate = shippingDate, OriginalDate = shippingDate, SalesAgentId = salesAgentId });
            return salesOrderRow;
        }

        private static int RoutingsMode(BomModel bomModel, ErpDatabaseContainer dbContext)
        {
            int sheetAvailabilityId = bomModel.BomDetail?.SheetAvailabilityId ?? 0;
            var routings = bomModel.RoutingsInSequence().ToList();
            int marketedGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Marketed");
            if (routings.Count == 1)
            {
                int machineId = routings[0].MachineId;
                if (dbContext.Machines.Any(x => x.Id == machineId && x.MachineGroupId == marketedGroupId))
                    return ProductionOrderRowRoutingModel.PurchaseFinishedGoodId;
            }
            if (sheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:Purchased"))
                return ProductionOrderRowRoutingModel.PurchaseCartonId;
            if (sheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:CustomerSupplied"))
                return ProductionOrderRowRoutingModel.CustomerSuppliedId;
            if (sheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:SubcontractorSupplied"))
                return ProductionOrderRowRoutingModel.SubcontractorSuppliedId;
            return ProductionOrderRowRoutingModel.ProducedId;
        }

        /// <summary>
        /// Regenerates the raw material requirements of the open production rows of the BOM's
        /// product after its sizes or qualities changed.
        /// </summary>
        public static void RegenerateRawRequirements(ErpDatabaseContainer dbContext, BomModel bomModel)
        {
            int? productId = bomModel.Entity.ProductId;
            if (productId.IsNullOrZero())
                return;
            var rows = dbContext.ProductionOrderRows.Where(x => x.ProductId == productId && !x.IsDeleted && !x.IsClosed).ToList();
            if (!rows.Any())
                return;
            RequirementModel.BuildRawMaterialRequirements(rows);
        }

        #endregion

        #region Recaps and lookups

        private List<SalesOrderRowModel> _ordersRecapModels;

        /// <summary>
        /// The sales order rows of the BOM's product, newest first.
        /// </summary>
        public List<SalesOrderRowModel> OrdersRecapModels =>
            _ordersRecapModels ??= (Entity.ProductId.IsNullOrZero() ? new List<SalesOrderRowModel>() : SalesOrderRowModel.GetSalesOrderRowModels(Entity.ProductId).ToList());

        public List<SalesOrderRowModel> OrdersRecapModelsTopTen => OrdersRecapModels.Take(10).ToList();

        private List<EstimateItem> _estimatesRecapItems;

        /// <summary>
        /// The estimates made on the BOM, newest first.
        /// </summary>
        public List<EstimateItem> EstimatesRecapItems
        {
            get
            {
                if (_estimatesRecapItems == null)
                {
                    using (var dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _estimatesRecapItems = dbContext.EstimatesEditableList.Where(x => x.BomId == Entity.Id).OrderByDescending(x => x.Id).ToList();
                    }
                }
                return _estimatesRecapItems;
            }
        }

        private List<AttachmentModel> _attachmentModels;

        /// <summary>
        /// The BOM's live attachments, read once.
        /// </summary>
        public List<AttachmentModel> AttachmentModels
        {
            get
            {
                if (_attachmentModels == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _attachmentModels = dbContext.Attachments.Where(x => x.AttachmentType.EntityName == "Bom" && x.TableRecordId == Entity.Id && !x.IsDeleted)
                            .AsNoTracking().ToList().Select(x => new AttachmentModel(x)).ToList();
                    }
                }
                return _attachmentModels;
            }
        }

        /// <summary>
        /// The folder a document printed for the BOM is stored in (the BOM attachments' base folder
        /// and the code), the attachment type to link it with (null when BOMs have none), and
        /// whether a file of the same name is to be overwritten.
        /// </summary>
        public static string GetAttachmentPath(ErpDatabaseContainer dbContext, string bomCode, out bool overrideAttachment, out AttachmentType attachmentType)
        {
            attachmentType = dbContext.AttachmentTypes.Where(x => x.EntityName == "Bom" && !x.IsDeleted).OrderBy(x => x.Id).FirstOrDefault();
            overrideAttachment = attachmentType != null;
            string basePath = attachmentType?.AbsoluteBasePath ?? Path.GetTempPath();
            string path = Path.Combine(basePath, bomCode ?? string.Empty);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The live BOMs whose routings use the given tool (a cutter or cliché product).
        /// </summary>
        public static List<BomModel> GetBomsByTool(int toolProductId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var bomIds = GetBomIdsByTool(toolProductId, dbContext);
                IQueryable<Bom> query = dbContext.Boms;
                foreach (string include in DefaultIncludes)
                    query = query.Include(include);
                return query.Where(x => bomIds.Contains(x.Id)).AsNoTracking().ToList().Select(x => new BomModel(x)).ToList();
            }
        }

        public static List<int> GetBomIdsByTool(int toolProductId, ErpDatabaseContainer dbContext) =>
            dbContext.BomComponents
                .Where(x => !x.IsDeleted && x.BomId != null && !x.Bom.IsDeleted && x.BomRouting.BomRoutingMaterials.Any(m => !m.IsDeleted && m.ProductId == toolProductId))
                .Select(x => x.BomId.Value).Distinct().ToList();

        /// <summary>
        /// The tool family of the first cutter the BOM's routings use; null without one.
        /// </summary>
        public static int? GetToolFamilyIdFromBom(Bom bom, ErpDatabaseContainer dbContext)
        {
            if (bom == null)
                return null;
            var productIds = dbContext.BomComponents
                .Where(x => x.BomId == bom.Id && !x.IsDeleted && x.BomRouting != null)
                .SelectMany(x => x.BomRouting.BomRoutingMaterials)
                .Where(x => !x.IsDeleted).Select(x => x.ProductId).ToList();
            return dbContext.Tools.Where(x => productIds.Contains(x.ProductId) && !x.IsDeleted && x.ToolFamilyId != null)
                .Select(x => x.ToolFamilyId).FirstOrDefault();
        }

        #endregion

        #region Sheet BOMs and cycles

        /// <summary>
        /// Marks a BOM as a sheet BOM: its type, the pieces the sheet itself, descriptions from
        /// the request quality and sizes, and a status when it has none.
        /// </summary>
        public static void SetSheetsBomDetails(BomModel bomModel)
        {
            bomModel.Entity.Type = BomTypes.Sheet;
            var detail = bomModel.Entity.BomDetail;
            if (detail.BomStatusId == 0)
                detail.BomStatusId = BomStatusModel.GetFirstProductionOrderStatusId();
            if (string.IsNullOrEmpty(bomModel.Description1))
                bomModel.Description1 = bomModel.RequestQuality?.Description ?? bomModel.ProductionQuality?.Description;
            if (string.IsNullOrEmpty(bomModel.Description2))
                bomModel.Description2 = bomModel.SheetDimensions;
        }

        /// <summary>
        /// A new, unsaved sheet BOM of the given qualities and sizes, made by the given routings.
        /// </summary>
        public static Bom BuildSheetsBomFrom(int requestQualityId, int productionQualityId, int sheetWidth, int sheetLength, int? salesRollSize, int? certificationId, int? declarationId, bool noTrimRequired, List<BomRouting> bomRoutings, int productCategoryId, ErpDatabaseContainer dbContext)
        {
            var bomModel = new BomModel(new Bom());
            bomModel.RequestQualityId = requestQualityId;
            bomModel.ProductionQualityId = productionQualityId;
            bomModel.Entity.BomDetail.SheetWidth = sheetWidth;
            bomModel.Entity.BomDetail.SheetLength = sheetLength;
            bomModel.Entity.BomDetail.PieceWidth = sheetWidth;
            bomModel.Entity.BomDetail.PieceLength = sheetLength;
            bomModel.Entity.BomDetail.SalesRollSize = salesRollSize;
            bomModel.Entity.BomDetail.CertificationId = certificationId;
            bomModel.Entity.BomDetail.DeclarationId = declarationId;
            bomModel.Entity.BomDetail.NoTrimRequired = noTrimRequired;
            bomModel.Entity.BomDetail.ProductCategoryId = productCategoryId;
            bomModel.Entity.BomDetail.SheetAvailabilityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:Produced");
            SetSheetsBomDetails(bomModel);
            if (bomRoutings.Count > 1)
                bomModel.Entity.BomDetail.SheetLength = sheetLength * bomRoutings.Last().NumberOut;
            foreach (var routing in bomRoutings)
                bomModel.Entity.BomComponents.Add(new BomComponent { BomRouting = routing });
            bomModel.UpdateAreas();
            return bomModel.Entity;
        }

        /// <summary>
        /// Replaces the BOM's routings with those of a routing template, each machine's pieces out
        /// taken from the outputs given per sequence (else the template's).
        /// </summary>
        public static void SetCycleFromRoutingId(BomModel bomModel, int? routingId, Dictionary<int, int> machineOutputs)
        {
            if (routingId.IsNullOrZero())
                return;
            List<RoutingDetail> details;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                details = dbContext.Routings.Where(x => x.Id == routingId).SelectMany(x => x.RoutingDetails).Where(x => !x.IsDeleted).OrderBy(x => x.Sequence).AsNoTracking().ToList();
            }
            foreach (var component in bomModel.Entity.BomComponents.Where(x => x.BomRouting != null).ToList())
                bomModel.Entity.BomComponents.Remove(component);
            foreach (var detail in details)
            {
                int numberIn = detail.NumberIn;
                int numberOut = detail.NumberOut;
                int groupIn = detail.ProductGroupIdIn;
                int groupOut = detail.ProductGroupIdOut;
                if (machineOutputs != null && machineOutputs.TryGetValue(detail.Sequence, out int output) && output != 0)
                    numberOut = output;
                bomModel.Entity.BomComponents.Add(new BomComponent
                {
                    BomRouting = new BomRouting
                    {
                        MachineId = detail.MachineId,
                        Sequence = detail.Sequence,
                        NumberIn = numberIn == 0 ? 1 : numberIn,
                        NumberOut = numberOut == 0 ? 1 : numberOut,
                        ProductGroupIdIn = groupIn,
                        ProductGroupIdOut = groupOut,
                        InsertModeId = detail.InsertModeId,
                        MachineProcessingId = detail.MachineProcessingId,
                        SubcontractorWorkId = detail.SubcontractorWorkId,
                    }
                });
            }
            bomModel._bomRoutingModels = null;
            bomModel.UpdateLastBomRouting();
            bomModel.UpdateAreas();
        }

        /// <summary>
        /// Checks the BOM's sizes for an order: sheet sizes set, tool not larger than the sheet,
        /// piece not larger than the tool. Each problem becomes a failure of the order (blocking)
        /// or a warning, prefixed with the job.
        /// </summary>
        public static void ParseDimensions<T>(ErpDatabaseContainer dbContext, ValidationContext<T> context, Bom bom, bool isBlocking, string prefix)
        {
            var detail = bom?.BomDetail;
            if (detail == null)
                return;
            var messages = new List<string>();
            bool hasRoutings = bom.BomComponents.Any(x => !x.IsDeleted && x.BomRouting != null);
            if (hasRoutings && (detail.SheetWidth == 0 || detail.SheetLength == 0))
                messages.Add(App.Resources.GetByKey("Entities.BomDetail.Properties.SheetSize.Label"));
            if (detail.ToolWidth > detail.SheetWidth && detail.SheetWidth != 0 || detail.ToolLength > detail.SheetLength && detail.SheetLength != 0)
                messages.Add(App.Resources.GetByKey("Entities.BomDetail.Properties.ToolSize.Label"));
            if (detail.ToolWidth != 0 && detail.PieceWidth > detail.ToolWidth || detail.ToolLength != 0 && detail.PieceLength > detail.ToolLength)
                messages.Add(App.Resources.GetByKey("Entities.BomDetail.Properties.PieceSize.Label"));
            foreach (string message in messages)
                context.AddFailure($"{prefix}{bom.Code}: {message}");
        }

        /// <summary>
        /// Calculates the BOM's BCT (box compression strength) from its BCT parameters and keeps
        /// it on the model and as a BCT value of the BOM.
        /// </summary>
        public Task CalculateBctFromParams(ErpDatabaseContainer dbContext, object prototype)
        {
            return Task.Run(() =>
            {
                var quality = ProductionQuality;
                decimal ect = quality?.Ect ?? 0;
                decimal thickness = QualityThickness;
                int width = Entity.BomDetail?.BoxWidth ?? 0;
                int length = Entity.BomDetail?.BoxLength ?? 0;
                decimal perimeter = 2m * (width + length);
                // McKee: BCT = 5.87 * ECT * sqrt(thickness * perimeter), with ECT in kN/m,
                // thickness and perimeter in mm, giving N; kept in kgf.
                CalculatedBCT = ect == 0 || thickness == 0 || perimeter == 0
                    ? null
                    : Math.Round(5.87m * ect * (decimal)Math.Sqrt((double)(thickness * perimeter)) / 9.80665m, 2);
                NotifyPropertyChanged(nameof(CalculatedBCT));
            });
        }

        #endregion

        #region Validation

        public override bool Validate()
        {
            if (Validator == null)
                Validator = new BomValidator();
            return base.Validate();
        }

        #endregion
    }
}
