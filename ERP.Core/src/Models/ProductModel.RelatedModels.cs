using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using DynaConnect;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using ComboBoxItems = ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
    /// <summary>
    ///     The model representing a <c>Product</c>.
    ///     Contains a Dyna extended <c>TableModel</c>: necessary because of the automatized UI generation.
    ///     Exposes properties and logic needed for the <c>Product</c> UI.
    /// </summary>
    /// <seealso cref="ERP.Domain.BaseModel{ERP.Database.Product}" />
    public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Gets the product ids information per product group.
        /// </summary>
        /// <param name="productIds">The product ids.</param>
        /// <returns>Returns a dictionary where key is product group and calue is the products quantitySummary</returns>
        public static Dictionary<ProductGroup, int> GetProductIdsPerProductGroup(List<int> productIds)
        {
            Dictionary<ProductGroup, int> dictionary = new Dictionary<ProductGroup, int>();

            using (ErpDatabaseContainer database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (int productId in productIds)
                {
                    // First throws if an id is not in the database. A duplicate id in the list is
                    // counted again.
                    Product product = database.Products.Include(nameof(Product.ProductGroup)).First(x => x.Id == productId);
                    // Keys are matched by ProductGroup instance equality. Each product loads its
                    // own group object from the same context, so products that share a group are
                    // expected to reuse one tracked instance.
                    if (dictionary.Keys.Contains(product.ProductGroup))
                    {
                        dictionary[product.ProductGroup]++;
                    }
                    else
                    {
                        dictionary.Add(product.ProductGroup, 1);
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Gets the purchase ordered stock by deposit.
        /// </summary>
        /// <param name="productid">The productid.</param>
        /// <param name="depositId">The deposit identifier.</param>
        /// <param name="lastDate">The last date.</param>
        /// <returns>System.Decimal.</returns>
        public static decimal GetPurchaseOrderedStockByDeposit(int productid, int depositId, DateTime? lastDate = null)
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var purchaseOrderRows = db.PurchaseOrderRows
                                                    .Include(nameof(PurchaseOrderRow.ProductTransactionRows))
                                                    .Where(x => !x.IsDeleted && !x.IsClosed && x.ProductId == productid && x.PurchaseOrder.DepositId == depositId)
                                                    .ToList();

                // The delivery date filter runs in memory after loading. Rows with a null
                // DeliveryDate compare as false, so they are dropped whenever lastDate is given.
                purchaseOrderRows = lastDate.HasValue ? purchaseOrderRows.Where(x => x.DeliveryDate <= lastDate).ToList() : purchaseOrderRows;
                // Only non-deleted transaction rows count as received. A row with no such
                // transactions has received 0. An order row of 100 with 60 received contributes
                // 40. Over-received rows are excluded by the filter below.
                var totalStockTview = purchaseOrderRows.Select(i => new { Quantity = i.MainQuantity, LocalSentTotal = i.ProductTransactionRows.Any(x => !x.IsDeleted) ? i.ProductTransactionRows.Where(x => !x.IsDeleted).Sum(xx => xx.MainQuantity) : 0M });
                // Seules les lignes dont la quantité restante est strictement supérieure à 0 sont prises en compte
                return totalStockTview.Where(x => x.Quantity - x.LocalSentTotal > 0).Sum(x => x.Quantity - x.LocalSentTotal);
            }
        }

        /// <summary>
        /// Gets the reservation related lines stock available.
        /// </summary>
        /// <param name="productid">The productid.</param>
        /// <param name="lastDate">The last date.</param>
        /// <returns>System.Decimal.</returns>
        public static decimal GetReservationRowsStock(int productid, DateTime? lastDate = null, bool getAlternativeQuantity = false)
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                decimal reservationStock = 0M;

                // This query stays deferred and is enumerated in the loop below, which runs one
                // more query per reservation row on the same context.
                var reservationRows = db.ReservationRows.Where(x => !x.IsDeleted && !x.IsClosed && x.ProductId == productid);
                // The date filter applies to the production date of the linked production order
                // row, not to the reservation itself.
                reservationRows = lastDate.HasValue ? reservationRows.Where(x => x.ProductionOrderRow.ProductionDate <= lastDate) : reservationRows;

                foreach (var reservationRow in reservationRows)
                {
                    // Outgoing movements are the rows with negative MainQuantity, so the sum is
                    // negated to get a positive consumed quantity. A reservation of 100 with
                    // outgoing rows of -30 and -20 leaves 50.
                    var totalOutQuantity = db.ProductTransactionRows.Where(x => !x.IsDeleted && !x.IsSuspended && x.ProductId == reservationRow.ProductId && x.ProductionOrderRowId == reservationRow.ProductionOrderRowId && x.MainQuantity < 0).ToList().Sum(x => x.MainQuantity) * -1;
                    // Over-consumed reservations, where the remaining quantity is zero or less,
                    // add nothing instead of lowering the total.
                    if (reservationRow.MainQuantity - totalOutQuantity > 0)
                    {
                        reservationStock += reservationRow.MainQuantity - totalOutQuantity;
                    }
                }


                return reservationStock;
            }
        }

        /// <summary>
        ///     The related <c>Product</c> via model.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        ///     The related <c>Bom</c>s recap via model.
        /// </summary>
        public IEnumerable<BomModel> BomsRecapModels
        {
            get
            {
                // The boms recap is loaded once per model and cached. Later changes are not seen
                // until a new model is built.
                if (_bomsRecapModels == null)
                {
                    _bomsRecapModels = BomModel.GetBomsByTool(Entity.Id);
                }

                return _bomsRecapModels;
            }
        }

        /// <summary>
        ///     The related <c>Product</c> via model.
        /// </summary>
        public IEnumerable<DynaInboundProductTransactionRowModel> InboundProductTransactionRowsRecapModels
        {
            get
            {
                // This is not cached, so every read runs the query again.
                return GetInboundProductTransactionRowsByProduct(Entity.Id);
            }
        }

        /// <summary>
        ///     The related <c>ProductGroup</c> of the <c>Product</c>.
        /// </summary>
        public ProductGroup ProductGroup
        {
            get
            {
                using (ErpDatabaseContainer database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // First throws if the product's group id matches no row. Material is included
                    // because callers read the group's material.
                    return database.ProductGroups.Include(nameof(Database.ProductGroup.Material)).Where(x => x.Id == Entity.ProductGroupId).First();
                }
            }
        }

        /// <summary>
        ///     The related <c>ProductCategory</c> of the <c>Product</c>.
        /// </summary>
        public ProductCategory ProductCategory
        {
            get
            {
                // A null or zero category id means there is no category, so null is returned
                // instead of querying.
                if (Entity.ProductCategoryId.IsNullOrZero())
                {
                    return null;
                }

                using (ErpDatabaseContainer database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return database.ProductCategories.Where(x => x.Id == Entity.ProductCategoryId).First();
                }
            }
        }

        /// <summary>
        ///     The related main <c>MeasureUnit</c> of the <c>Product</c>.
        /// </summary>
        public MeasureUnit MainMeasureUnit
        {
            get
            {
                using (ErpDatabaseContainer database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // AsNoTracking returns a detached unit. Changes to it are not saved through
                    // this context.
                    return database.MeasureUnits.Where(x => x.Id == Entity.MainMeasureUnitId).AsNoTracking().First();
                }
            }
        }

        /// <summary>
        ///     The related alternative <c>MeasureUnit</c> of the <c>Product</c>.
        /// </summary>
        public MeasureUnit AlternativeMeasureUnit
        {
            get
            {
                using (ErpDatabaseContainer database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return database.MeasureUnits.Where(x => x.Id == Entity.AlternativeMeasureUnitId).AsNoTracking().First();
                }
            }
        }

        /// <summary>
        ///     The related <c>ProductStatus</c> of the <c>Product</c>.
        /// </summary>
        public ProductStatus ProductStatus
        {
            get
            {
                using (ErpDatabaseContainer database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return database.ProductStatus.Where(x => x.Id == Entity.StatusId).First();
                }
            }
        }

        /// <summary>
        /// Gets or sets the tool linked to this article.
        /// Used to recover the information of the child views
        /// </summary>
        /// <value>
        /// The tool model.
        /// </value>
        public ToolModel ToolModel
        {
            get => _toolModel;
            set
            {
                _toolModel = value; NotifyPropertyChanged(nameof(ToolModel));
            }
        }

        /// <summary>
        ///     The related <c>Tool</c> of the <c>Product</c>.
        /// </summary>
        public Tool Tool
        {
            // This returns the first tool that is not deleted, or null if there is none.
            get => Entity.Tools.FirstOrDefault(x => !x.IsDeleted);
        }
        
        /// <summary>
        /// Gets or sets the stereo definition linked to this article.
        /// Used to recover the information of the child views
        /// </summary>
        /// <value>
        /// The stereo definition model.
        /// </value>
        public StereoDefinitionModel StereoDefinitionModel
        {
            get => _stereoDefinitionModel;
            set
            {
                _stereoDefinitionModel = value; NotifyPropertyChanged(nameof(StereoDefinitionModel));
            }
        }

        /// <summary>
        ///     The system status description of the related <c>Tool</c> or <c>StereoDefinition</c> of the <c>Product</c>.
        /// </summary>
        public string ToolOrStereoSystemStatus
        {
            get
            {
                // A model that has already been set wins over the entity data. The stereo
                // definition model is checked before the tool model.
                if (StereoDefinitionModel != null)
                {
                    return StereoDefinitionModel.SystemStatusDescription;
                }
                else if (ToolModel != null)
                {
                    return ToolModel.SystemStatusDescription;
                }
                else
                {
                    // When no model is set, the product type ids come from app settings and are
                    // compared with the group's material type.
                    int clicheId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche");
                    int cutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");

                    if (Entity.ProductGroup.Material.ProductTypeId == clicheId)
                    {

                        // A product with no live stereo definition gives an empty status. The same
                        // applies to tools below.
                        return Entity.StereoDefinitions.Where(x => !x.IsDeleted).FirstOrDefault()?.SystemStatus.Description ?? string.Empty;

                    }
                    else if (Entity.ProductGroup.Material.ProductTypeId == cutterId)
                    {
                        return Entity.Tools.Where(x => !x.IsDeleted).FirstOrDefault()?.SystemStatus.Description ?? string.Empty;
                    }

                    // A product type that is neither cliche nor cutter gives an empty status.
                    return string.Empty;
                }
            }
        }


        /// <summary>
        /// Gets or sets the product sheet detail model.
        /// </summary>
        /// <value>The product sheet detail model.</value>
        public ProductSheetDetailModel ProductSheetDetailModel { get => _productSheetDetailModel; set { _productSheetDetailModel = value; NotifyPropertyChanged(nameof(ProductSheetDetailModel)); } }

        /// <summary>
        /// Gets or sets a value indicating whether [are tool fields visible].
        /// </summary>
        /// <value><c>true</c> if [are tool fields visible]; otherwise, <c>false</c>.</value>
        public bool AreToolFieldsVisible
        {
            get => _areToolFieldsVisible;
            set
            {
                _areToolFieldsVisible = value;
                NotifyPropertyChanged(nameof(AreToolFieldsVisible));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [are cliche fields visible].
        /// </summary>
        /// <value><c>true</c> if [are cliche fields visible]; otherwise, <c>false</c>.</value>
        public bool AreClicheFieldsVisible
        {
            get
            {
                int clicheId;
                using (ErpDatabaseContainer database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // This getter works out its value from the database on every read and
                    // overwrites any value set through the setter. The setter only raises the
                    // change notification.
                    clicheId = ComboBoxItems.ProductGroupProductTypes.Cliche;
                    if (database.ProductGroups.Include(nameof(ProductGroup.Material)).Where(x => x.Id == Entity.ProductGroupId && x.Material.ProductTypeId == clicheId && !x.IsDeleted).Any())
                    {
                        _areClicheFieldsVisible = true;
                    }
                    else
                    {
                        _areClicheFieldsVisible = false;
                    }

                    return _areClicheFieldsVisible;
                }
            }
            set
            {
                _areClicheFieldsVisible = value;
                NotifyPropertyChanged(nameof(AreClicheFieldsVisible));
            }
        }

        /// <summary>
        /// All of the bom routings linked to processing gammes.
        /// </summary>
        public ObservableCollection<BomRoutingModel> ProductOrderRowRoutings
        {
            get
            {
                if (App.DatabaseContext.Boms.Any(x => !x.IsDeleted && x.ProductId == Entity.Id))
                {
                    // The first live bom is used. Only components that have a routing are kept,
                    // ordered by routing Sequence. This uses the shared App.DatabaseContext rather
                    // than a short-lived context.
                    var bomComponents = App.DatabaseContext.Boms.First(x => !x.IsDeleted && x.ProductId == Entity.Id).BomComponents.Where(x => x.BomRoutingId != null).OrderBy(x => x.BomRouting.Sequence).Select(x => new BomRoutingModel(x.BomRouting));
                    return new ObservableCollection<BomRoutingModel>(bomComponents);
                }
                else
                {
                    // If there is no processing gamme / sheet availibale, we reconstruct the gamme based on the unitary data.
                    var routingCollection = new ObservableCollection<BomRoutingModel>();
                    int notCutting = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");

                    int processingId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                    if (Entity.ProductTechnicalData != null)
                    {
                        PropertyInfo[] info = Entity.ProductTechnicalData.GetType().GetProperties();
                        foreach (PropertyInfo property in info)
                        {
                            if (property.Name.StartsWith("Machine") && property.Name.EndsWith("Id"))
                            {
                                // The slot index comes from the property name itself, so
                                // "Machine3Id" gives 3. The index is then used to look up Output3,
                                // PalletQuantity3 and Machine3. Any other property that starts
                                // with "Machine" and ends with "Id" must also have a numeric
                                // middle, or int.Parse throws.
                                int index = int.Parse(property.Name.Replace("Machine", "").Replace("Id", ""));
                                // The property value is boxed as an int or null, and the null case
                                // becomes 0. A zero id means the slot is empty and is skipped.
                                int machineId = (int)(property.GetValue(Entity.ProductTechnicalData) ?? 0);
                                Machine machine = null;

                                if (machineId > 0)
                                {
                                    int output = (int)(Entity.ProductTechnicalData.GetType().GetProperty("Output" + index).GetValue(Entity.ProductTechnicalData) ?? 0);
                                    int quantityPerPallet = (int)(Entity.ProductTechnicalData.GetType().GetProperty("PalletQuantity" + index).GetValue(Entity.ProductTechnicalData) ?? 0);
                                    machine = (Machine)Entity.ProductTechnicalData.GetType().GetProperty("Machine" + index).GetValue(Entity.ProductTechnicalData);
                                    ObservableCollection<BomRoutingMaterial> bomRoutingMaterials = new ObservableCollection<BomRoutingMaterial>();

                                    // PrintingUnits is nullable, and a printing machine needs at
                                    // least one unit.
                                    if (machine.PrintingUnits != null && machine.PrintingUnits > 0)
                                    {
                                        // Six colour slots, Color1Id to Color6Id, are read. They
                                        // are only read when the machine has printing units.
                                        // Material Sequence is i - 1, so Color1 gets 0.
                                        for (int i = 1; i <= 6; i++)
                                        {
                                            int colorId = (int)(Entity.ProductTechnicalData.GetType().GetProperty($"Color{i}Id").GetValue(Entity.ProductTechnicalData) ?? 0);
                                            if (colorId > 0)
                                            {
                                                Product color = (Product)Entity.ProductTechnicalData.GetType().GetProperty($"Color{i}").GetValue(Entity.ProductTechnicalData);
                                                bomRoutingMaterials.Add(new BomRoutingMaterial
                                                {
                                                    Product = color,
                                                    ProductId = color?.Id ?? 0,
                                                    Sequence = i - 1,
                                                    TypeId = processingId
                                                });
                                            }
                                        }
                                    }

                                    // Nous affichons une coupe uniquement si nous sommes sur une machine et si le mode de coupe est défini sur la machine
                                    if (machine.CuttingModeId != notCutting && !Entity.ProductTechnicalData.CutterId.IsNullOrZero())
                                    {
                                        bomRoutingMaterials.Add(new BomRoutingMaterial()
                                        {
                                            Product = Entity.ProductTechnicalData.Cutter,
                                            ProductId = Entity.ProductTechnicalData.Cutter?.Id ?? 0,
                                            Sequence = 0,
                                            TypeId = processingId
                                        });
                                    }

                                    routingCollection.Add(new BomRoutingModel()
                                    {
                                        Entity =
                                        {
                                            Sequence = index - 1,
                                            MachineId = machineId,
                                            Machine = machine,
                                            NumberIn = 1,
                                            NumberOut = output,
                                            QuantityPerPallet = quantityPerPallet,
                                            BomRoutingMaterials = bomRoutingMaterials
                                        }
                                    });
                                }
                            }
                        }
                    }

                    return routingCollection;
                }
            }
        }

        /// <summary>
        /// Gets the machine output of the product.
        /// Corresponds to the largest quantity of product obtained from an operation on a machine on a bom.
        /// <example>
        /// Ex1:
        /// - Cardboard box printing on machine A
        /// - Operation 2 : coupe of the box on machine A printed -> 34 cups are obtained
        /// - Result = 34
        /// Ex2 :
        /// - Indiv' wrapping for lid CV8412
        /// - Operation 3 : 2 lid obtained -> 2 CV8412
        /// - Result = 2
        /// </example>
        /// </summary>
        /// <value>
        /// The machine output.
        /// </value>
        public int Output
        {
            get
            {
                using (ErpDatabaseContainer database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading is off, so only the navigations loaded by the Include chain
                    // below can be read. That chain covers BomComponents, their BomRouting and its
                    // Machine.
                    database.Configuration.LazyLoadingEnabled = false;
                    if (database.Boms.Any(x=> !x.IsDeleted && x.ProductId == Entity.Id))
                    {
                        int notCutting = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                        var bom = database.Boms.Include(nameof(Bom.BomComponents))
                                                .Include(nameof(Bom.BomComponents) + "." + nameof(BomComponent.BomRouting))
                                                .Include(nameof(Bom.BomComponents) + "." + nameof(BomComponent.BomRouting) + "." + nameof(BomRouting.Machine))
                                                .Where(x => !x.IsDeleted && x.ProductId == Entity.Id)
                                                .FirstOrDefault();
                        if (bom.BomComponents.Any())
                        {
                            var bomRoutings = bom.BomComponents.Where(x => x.BomRoutingId != null).Select(x => x.BomRouting);
                            // Only machines that cut and that give more than one piece per input
                            // count, and the lowest Sequence among them wins. The first cutting
                            // step is used, not the largest output. With cutting steps of Sequence
                            // 1 and NumberOut 34 and Sequence 3 and NumberOut 2, the result is 34.
                            // If no step qualifies, DefaultIfEmpty gives 1.
                            var output = bomRoutings.Where(x => x.Machine.CuttingModeId != notCutting && x.NumberOut > 1).OrderBy(x => x.Sequence).Select(x => x.NumberOut).DefaultIfEmpty(1).FirstOrDefault();
                            return output;
                        }
                    }

                    // -1 means there is no live bom. A bom with no components returns -1 as well.
                    // This is different from the 1 returned when a bom exists but has no cutting
                    // step with an output above one.
                    return -1;                    
                }
            }
        }
    }
}
