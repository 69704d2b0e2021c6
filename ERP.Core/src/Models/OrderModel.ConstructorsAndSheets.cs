/*
 * Part of the order model: it builds orders (including an unsaved one from a BOM) and drives the
 * sheets order screen, which edits one current pair of production row and sales row at a time.
 * Selecting a row in the production list makes that pair current, and clearing the selection calls
 * LoadNewSheetsOrderRows to replace the pair with blank rows. BuildEstimate,
 * GetAndSetPriceFromSheetsCatalog and UpdateCustomerReferences then read and write that same pair.
 * The sales row handler keeps deliveries in step with edits to currency, quantity and shipping
 * date. Status and detail properties read routing, pallet and purchase data, and the static ids
 * and include paths come from application settings.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
    public partial class OrderModel : BaseModel<Order, IGenericTable<ITableField>>
    {
        #region Constructors

        public OrderModel() : base() { }

        /// <summary>
        /// A null entity is replaced with a fresh Order, so Entity is never null after this
        /// constructor.
        /// </summary>
        public OrderModel(Order entity) : base(entity ?? new Order()) { }

        public OrderModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public OrderModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// An unsaved order for the BOM's product and the quantity, for the quote's customer and
        /// reference when a quote is given (else the BOM's customer).
        /// </summary>
        public OrderModel(Quote quote, int bomId, decimal quantity) : this(_createOrderFromBom(quote, bomId, quantity)) { }

        /// <summary>
        /// Uses its own short-lived context for the selected connection; only the built Order
        /// entity leaves the using block, after the context is disposed. With a null quote both
        /// customerId and customerReference are passed as null.
        /// </summary>
        private static Order _createOrderFromBom(Quote quote, int bomId, decimal quantity)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return BomModel.CreateOrder(bomId, dbContext, quantity: quantity, customerId: quote?.CustomerId, customerReference: quote?.CustomerReference).Entity;
            }
        }

        #endregion

        #region Liste delle righe dei fogli

        /// <summary>
        /// Built on first read and then kept, so rows added to Entity later do not show up unless
        /// this field is reset.
        /// </summary>
        private SheetsProductionOrderRowsEditableListViewModel _sheetsProductionOrderRowsEditableListViewModel;

        /// <summary>
        /// The order's live production rows as the sheets order screen lists them; selecting one
        /// makes it and its sales row the current rows.
        /// </summary>
        public SheetsProductionOrderRowsEditableListViewModel SheetsProductionOrderRowsEditableListViewModel
        {
            get
            {
                // Deleted rows are skipped and the rest are ordered by RowNumber; each entity is
                // wrapped in a new ProductionOrderRowModel.
                if (_sheetsProductionOrderRowsEditableListViewModel == null)
                {
                    _sheetsProductionOrderRowsEditableListViewModel = new SheetsProductionOrderRowsEditableListViewModel();
                    foreach (var productionOrderRow in Entity.ProductionOrderRows.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber))
                    {
                        _sheetsProductionOrderRowsEditableListViewModel.ModelsList.Add(new ProductionOrderRowModel(productionOrderRow));
                    }
                    // Only this list subscribes to PropertyChanged; the handler turns a selection
                    // change into a change of the current production and sales rows.
                    _sheetsProductionOrderRowsEditableListViewModel.PropertyChanged += OnSheetsProductionOrderRowsEditableListViewModelPropertyChanged;
                }
                return _sheetsProductionOrderRowsEditableListViewModel;
            }
        }

        private SheetsSalesOrderRowsEditableListViewModel _sheetsSalesOrderRowsEditableListViewModel;

        /// <summary>
        /// The order's live sales rows as the sheets order screen lists them.
        /// </summary>
        public SheetsSalesOrderRowsEditableListViewModel SheetsSalesOrderRowsEditableListViewModel
        {
            get
            {
                // Lazy like the production list, with the same filter and order, but nothing here
                // subscribes to its events.
                if (_sheetsSalesOrderRowsEditableListViewModel == null)
                {
                    _sheetsSalesOrderRowsEditableListViewModel = new SheetsSalesOrderRowsEditableListViewModel();
                    foreach (var salesOrderRow in Entity.SalesOrderRows.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber))
                    {
                        _sheetsSalesOrderRowsEditableListViewModel.ModelsList.Add(new SalesOrderRowModel(salesOrderRow));
                    }
                }
                return _sheetsSalesOrderRowsEditableListViewModel;
            }
        }

        #endregion

        #region Metodi

        #region Fogli

        /// <summary>
        /// Workaround per fix di aggiornamento stima all'ordine, da rendere in futuro stabile con un maggiore lavoro
        /// </summary>
        public void BuildEstimate(ErpDatabaseContainer dbContext, bool refresh = false)
        {
            try
            {
                // The estimate is looked up through the dbContext passed in, while a rebuilt one
                // is created through App.DatabaseContext below.
                var estimate =
                    dbContext.Estimates.Where(x => x.Id == ProductionOrderRowModel.Entity.EstimateId)
                        .FirstOrDefault();
                // Takes the destination of the first non-deleted delivery. A 0 from an empty set
                // or an unset id becomes null, so it compares equal to an estimate with no
                // destination instead of forcing a rebuild.
                int? destinationId = SalesOrderRowModel.Entity.Deliveries.Where(x => !x.IsDeleted).Select(x => x.DestinationId).FirstOrDefault();
                if (destinationId == 0)
                {
                    destinationId = null;
                }

                // Rebuilds when there is no estimate, when its quantity or destination no longer
                // match this model's Quantity and the delivery destination, or when refresh is
                // true; otherwise both rows keep their current EstimateId.
                if (estimate is null || estimate.Quantity != Quantity || estimate.DestinationId != destinationId || refresh)//se cambio la quantita devo aggiornare la stima
                {
                    var price = SalesOrderRowModel.Entity.Price;

                    // Unless either customized-code check is true, a price in a foreign currency
                    // is turned back by the row's exchange rate. For example, price 110 with rate
                    // 1.1 gives 100. A null or zero rate leaves the price as is, which also avoids
                    // dividing by zero.
                    if (!CustomizedCode.IsPapelera() && !CustomizedCode.IsEmpacar())
                    {
                        if (!SalesOrderRowModel.Entity.ExchangeRateValue.IsNullOrZero())
                        {
                            price /= SalesOrderRowModel.Entity.ExchangeRateValue;
                        }
                    }
                    // The estimate is built from the production row's product and quantity, the
                    // adjusted price, the sales row's measure unit and the destination found
                    // above.
                    var id = _buildEstimateAndGetId(App.DatabaseContext, false, ProductionOrderRowModel.Entity.ProductId, ProductionOrderRowModel.Entity.Quantity, price, SalesOrderRowModel.Entity.MeasureUnitId, destinationId, null);
                    // The same id goes on both rows so the sales and production sides point at one
                    // estimate.
                    SalesOrderRowModel.Entity.EstimateId = id;
                    ProductionOrderRowModel.Entity.EstimateId = id;
                }
            }
            catch (Exception)
            {
                // Any failure while looking up or building clears the estimate link on both rows
                // instead of propagating the exception.
                SalesOrderRowModel.Entity.EstimateId = null;
                ProductionOrderRowModel.Entity.EstimateId = null;
            }
        }

        public void ReloadSheetOrderRow()
        {
            // Reloading overwrites both current row entities with their stored values, so unsaved
            // edits on them are lost.
            App.DatabaseContext.Entry(ProductionOrderRowModel.Entity).Reload();
            App.DatabaseContext.Entry(SalesOrderRowModel.Entity).Reload();

            // Quantity, pallet, quality and row properties are raised so bindings read the
            // reloaded values.
            NotifyPropertyChanged(nameof(Quantity));
            NotifyPropertyChanged(nameof(PalletTypeId));
            NotifyPropertyChanged(nameof(SheetsPerStack));
            NotifyPropertyChanged(nameof(StacksPerPallet));
            NotifyPropertyChanged(nameof(QuantityPerPallet));
            NotifyPropertyChanged(nameof(ProductionOrderRowModel));
            NotifyPropertyChanged(nameof(SalesOrderRowModel));
            NotifyPropertyChanged(nameof(ProductionQualityId));
            NotifyPropertyChanged(nameof(RequestQualityId));
        }

        public void LoadNewSheetsOrderRows()
        {
            // The new sales row is dated now and attached to this order's entity, and it takes the
            // customer defaults just below.
            SalesOrderRowModel = new SalesOrderRowModel(null)
            {
                Entity =
                {
                    ShippingDate = DateTime.Now,
                    Order = Entity
                }
            };

            UpdateCustomerRelatedPropertiesOnSalesOrderRow(SalesOrderRowModel);

            // Cleared so a BOM from the previous row is not carried over to the blank one.
            BomAddViewModel = null;

            // The new production row starts as produced, dated now, with the customer's default
            // certification.
            ProductionOrderRowModel = new ProductionOrderRowModel(null)
            {
                Entity =
                {
                    ProductionDate = DateTime.Now,
                    ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.ProducedId,
                    CertificationId = CustomerModel.GetDefaultCertificationId(Entity.CustomerId)
                }
            };

            PalletTypeId = null;
            SheetsPerStack = null;
            StacksPerPallet = null;
            QuantityPerPallet = null;

            ProductionCustomerReference = null;
            ProductionCustomerReferenceRow = null;
            ProductionCustomerReferenceDate = null;

            SalesCustomerReference = null;
            SalesCustomerReferenceRow = null;
            SalesCustomerReferenceDate = null;

            NoTrimRequired = false;

            // These two are set through their backing fields, so whatever their property setters
            // do is not run here.
            _requestQualityId = null;
            _productionQualityId = null;
            SheetWidth = 0;
            SheetLength = 0;
            Quantity = 0.0m;
        }

        public void UpdateCustomerRelatedPropertiesOnSalesOrderRow(SalesOrderRowModel salesOrderRowModel)
        {
            // Nothing is copied when the order has no customer, meaning a null or zero id. First
            // throws if the id does not exist.
            if (!((int?)Entity.CustomerId).IsNullOrZero())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // AsNoTracking reads the customer without attaching it to the throwaway
                    // context; only its scalar ids are copied onto the row.
                    var customer = dbContext.Customers.Where(x => x.Id == Entity.CustomerId).AsNoTracking().First();
                    salesOrderRowModel.Entity.CarriageTypeId = customer.CarriageTypeId;
                    salesOrderRowModel.Entity.TransportTypeId = customer.TransportTypeId;
                    salesOrderRowModel.Entity.VatId = customer.VatId;
                    salesOrderRowModel.Entity.CurrencyId = customer.CurrencyId;
                    // Payment method goes through the row model's property, while the other values
                    // are written straight to the entity.
                    salesOrderRowModel.PaymentMethodId = customer.PaymentMethodId;
                    salesOrderRowModel.Entity.DeadlineId = customer.DeadlineId;
                    salesOrderRowModel.Entity.SalesAgentId = customer.SalesAgentId;
                    salesOrderRowModel.Entity.SalesAgent2Id = customer.SalesAgent2Id;
                }
            }
        }

        private void BuildBomAddViewModel(Bom bom)
        {
            // A null bom is replaced with a new one, which then takes the defaults below; an
            // existing bom is used as given.
            BomAddViewModel = new BomAddViewModel(null, new BomModel(bom ?? new Bom()));


            if (BomAddViewModel.Model.Entity.IsNew)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Default customer, product category and corrugator come from settings by
                    // code, and the machine group id comes from settings as a number.
                    var defaultCustomerCode = AppSettings.GetValue("ManufacturingInformations.CodiceClienteGenerico");
                    var defaultProductCategoryCode = AppSettings.GetValue("ManufacturingInformations.SheetsOrdersDefaultProductCategory");
                    var defaultCorrugatorCode = AppSettings.GetValue("ManufacturingInformations.SheetsOrdersDefaultCorrugator");
                    //MachineGroup
                    var corrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");


                    BomAddViewModel.Model.Entity.Type = 1;
                    // FirstOrDefault gives 0 when no customer has the default code. The category
                    // lookup uses First and throws when no live category matches.
                    BomAddViewModel.Model.CustomerId = dbContext.Customers.Where(x => x.Code == defaultCustomerCode).Select(x => x.Id).FirstOrDefault();
                    // A fixed placeholder description is set on the new BOM.
                    BomAddViewModel.Model.Description1 = "TMPDescription1";
                    BomAddViewModel.Model.BomDetailModel.Entity.ProductCategoryId = dbContext.ProductCategories.First(x => x.Code == defaultProductCategoryCode && !x.IsDeleted).Id;
                    Machine machine = null;
                    if (!string.IsNullOrEmpty(defaultCorrugatorCode))
                    {
                        // Materials and their product groups are eager-loaded so the navigation
                        // used below is already filled by this query.
                        machine = dbContext.Machines.Include(x => x.MachineMaterials).Include(x => x.MachineMaterials.Select(y => y.Material)).Include(x => x.MachineMaterials.Select(y => y.Material.ProductGroups)).Where(x => x.MachineGroupId == corrugator && x.Code == defaultCorrugatorCode && !x.IsDeleted).FirstOrDefault();
                    }

                    // With no configured code, or no live match for it, the first live machine in
                    // the corrugator group is used instead.
                    if (machine == null)
                    {
                        machine = dbContext.Machines.Include(x => x.MachineMaterials).Include(x => x.MachineMaterials.Select(y => y.Material)).Include(x => x.MachineMaterials.Select(y => y.Material.ProductGroups)).Where(x => x.MachineGroupId == corrugator && !x.IsDeleted).FirstOrDefault();
                    }

                    BomAddViewModel.BomComponentsInnerViewModel.Add(machine);

                    var productTypeFinishedGood = ProductGroupProductTypes.FinishedGood;
                    // Picks the first live output material of the machine whose product type is
                    // finished good; First throws when there is none.
                    var material = machine.MachineMaterials.Where(x => !x.IsInputMaterial && x.Material.ProductTypeId == productTypeFinishedGood && !x.IsDeleted).First().Material;
                    var productGroup = material.ProductGroups.FirstOrDefault(x => !x.IsDeleted);

                    // The component just added for the machine is the last in the list, and its
                    // routing gets that material's first live product group as output.
                    BomAddViewModel.BomComponentsInnerViewModel.BomComponents.Last().Model.Entity.BomRouting.ProductGroupIdOut = productGroup.Id;
                }
            }

        }

        public void GetAndSetPriceFromSheetsCatalog()
        {
            // Does nothing until a current sales row exists.
            if (SalesOrderRowModel != null)
            {
                var distance = DistanceTransportCostModel.GetDistance(Entity.CustomerId, SalesOrderRowModel.Entity);

                int measureUnitId;
                // The catalog price is looked up by customer, row currency, production quality (0
                // when unset), quantity, sheet size, delivery distance and carriage type. The
                // price is always overwritten, but the measure unit is changed only when the
                // catalog returns a non-zero id.
                SalesOrderRowModel.Entity.Price = SheetsCatalogRowFormatHelper.GetSheetsCatalogRowFormatPrice(Entity.CustomerId, SalesOrderRowModel.Entity.CurrencyId, ProductionQualityId.GetValueOrDefault(), Quantity,
                SheetWidth, SheetLength, distance, SalesOrderRowModel.Entity.CarriageTypeId, out measureUnitId);

                if (measureUnitId != 0)
                {
                    SalesOrderRowModel.Entity.MeasureUnitId = measureUnitId;
                }
            }
        }
        #endregion Fogli

        /// <summary>
        /// Aggiorna RiferimentoCliente, DataRiferimentoCliente e RigaRiferimentoCliente, prendendo
        /// i dati dalla testata se questi non sono valorizzati sulle righe.
        /// N.B. non salva le modifiche
        /// </summary>
        public void UpdateCustomerReferences()
        {
            if (ProductionOrderRowModel != null)
            {
                // The header values are only a fallback: a row value that is already set, even an
                // empty string reference, is kept.
                if (ProductionOrderRowModel.Entity.CustomerReference == null)
                {
                    ProductionOrderRowModel.Entity.CustomerReference = Entity.CustomerReference;
                }

                if (!ProductionOrderRowModel.Entity.CustomerReferenceDate.HasValue)
                {
                    ProductionOrderRowModel.Entity.CustomerReferenceDate = Entity.CustomerReferenceDate;
                }

                if (!ProductionOrderRowModel.Entity.CustomerReferenceRow.HasValue)
                {
                    ProductionOrderRowModel.Entity.CustomerReferenceRow = Entity.CustomerReferenceRow;
                }
            }

            if (SalesOrderRowModel != null)
            {
                if (SalesOrderRowModel.Entity.CustomerReference == null)
                {
                    SalesOrderRowModel.Entity.CustomerReference = Entity.CustomerReference;
                }

                if (!SalesOrderRowModel.Entity.CustomerReferenceDate.HasValue)
                {
                    SalesOrderRowModel.Entity.CustomerReferenceDate = Entity.CustomerReferenceDate;
                }

                if (!SalesOrderRowModel.Entity.CustomerReferenceRow.HasValue)
                {
                    SalesOrderRowModel.Entity.CustomerReferenceRow = Entity.CustomerReferenceRow;
                }

                // Every delivery is filled, deleted ones included, using the same fallback rule as
                // the rows.
                foreach (var delivery in SalesOrderRowModel.Entity.Deliveries)
                {
                    if (delivery.CustomerReference == null)
                    {
                        delivery.CustomerReference = Entity.CustomerReference;
                    }

                    if (!delivery.CustomerReferenceDate.HasValue)
                    {
                        delivery.CustomerReferenceDate = Entity.CustomerReferenceDate;
                    }

                    if (!delivery.CustomerReferenceRow.HasValue)
                    {
                        delivery.CustomerReferenceRow = Entity.CustomerReferenceRow;
                    }
                }
            }
        }

        #endregion Metodi

        #region Eventi

        #region Fogli

        private void OnSheetsProductionOrderRowsEditableListViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes on the list are ignored; only a new selection swaps the
            // current rows.
            if (e.PropertyName == nameof(SheetsProductionOrderRowsEditableListViewModel.SelectedModel))
            {
                if (SheetsProductionOrderRowsEditableListViewModel.SelectedModel != null)
                {
                    // The sales row is the one linked to the selected production row, so the two
                    // always change together.
                    ProductionOrderRowModel = SheetsProductionOrderRowsEditableListViewModel.SelectedModel;
                    SalesOrderRowModel = SheetsProductionOrderRowsEditableListViewModel.SelectedModel
                        .SalesOrderRowModel;

                    // Raised so the screen's bound fields refresh from the newly selected pair.
                    NotifyPropertyChanged(nameof(Quantity));
                    NotifyPropertyChanged(nameof(PalletTypeId));
                    NotifyPropertyChanged(nameof(SheetsPerStack));
                    NotifyPropertyChanged(nameof(StacksPerPallet));
                    NotifyPropertyChanged(nameof(QuantityPerPallet));
                    NotifyPropertyChanged(nameof(SheetLength));
                    NotifyPropertyChanged(nameof(SheetWidth));
                    NotifyPropertyChanged(nameof(RequestQualityId));
                    NotifyPropertyChanged(nameof(ProductionQualityId));
                    NotifyPropertyChanged(nameof(NoTrimRequired));
                }
                else
                {
                    // A cleared selection starts a blank pair of rows for a new entry.
                    LoadNewSheetsOrderRows();
                }
            }
        }

        private void OnSheetsSalesOrderRowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The names compared are just the property names, so a CurrencyId change raised by the
            // row model triggers this.
            if (e.PropertyName == nameof(SalesOrderRowModel.Entity.CurrencyId))
            {
                var shouldPopulateSalesOrderRowExchangeRate = AppSettings.GetValue<bool>("Orders.ShouldPopulateSalesOrderRowExchangeRate");

                if (shouldPopulateSalesOrderRowExchangeRate)
                {
                    // Rates for the row's currency are sorted by Date, and the last one, the most
                    // recent, is used; with no rate the value becomes 0.
                    var exchangeRates = App.DatabaseContext.ExchangeRates.Where(x => x.CurrencyId == SalesOrderRowModel.Entity.CurrencyId)
                        .OrderBy(x => x.Date)
                        .ToList();

                    if (exchangeRates.Count > 0)
                    {
                        SalesOrderRowModel.Entity.ExchangeRateValue = exchangeRates.Last().ExchangeRateValue;
                    }
                    else
                    {
                        SalesOrderRowModel.Entity.ExchangeRateValue = 0.0m;
                    }
                }
            }

            if (e.PropertyName == nameof(SalesOrderRowModel.Quantity))
            {
                // Only a single live delivery is kept equal to the row quantity; with several or
                // none, deliveries are left alone.
                if (SalesOrderRowModel.Entity.Deliveries.Where(x => !x.IsDeleted).Count() == 1)
                {
                    // Convert.ToInt32 rounds to the nearest whole number and to the even one on a
                    // tie, so 10.5 gives 10 and 11.5 gives 12.
                    SalesOrderRowModel.Entity.Deliveries.First(x => !x.IsDeleted).ShippingQuantity = Convert.ToInt32(SalesOrderRowModel.Entity.Quantity);
                }
            }

            if (e.PropertyName == nameof(SalesOrderRowModel.Entity.ShippingDate))
            {
                // Every live delivery takes the row's new shipping date, and deliveries not yet
                // saved also take it as their original date.
                foreach (var salesOrderRow in SalesOrderRowModel.Entity.Deliveries.Where(x => !x.IsDeleted))
                {
                    salesOrderRow.ShippingDate = SalesOrderRowModel.Entity.ShippingDate;

                    if (salesOrderRow.IsNew)
                    {
                        salesOrderRow.OriginalDate = SalesOrderRowModel.Entity.ShippingDate;
                    }

                }
            }
        }

        #endregion Fogli

        #endregion Eventi

        #region DrCorr

        /// <summary>
        /// Unlike the sheets lists, deleted rows are included here; each read builds new models
        /// ordered by RowNumber.
        /// </summary>
        public List<ProductionOrderRowModel> DrCorrProductionOrderRowModels => Entity.ProductionOrderRows.OrderBy(x => x.RowNumber).ToList().Select(x => new ProductionOrderRowModel(x)).ToList();

        #endregion DrCorr

        #region Proprietà Statiche

        #region Query

        /// <summary>
        /// Eager-load paths for the order's rows, products, customer and deliveries, built with
        /// nameof so renames stay in step; each read returns a new list.
        /// </summary>
        public static List<string> DefaultIncludes => new List<string>
        {
            $"{nameof(Order.ProductionOrderRows)}.{nameof(ProductionOrderRow.Order)}",
            $"{nameof(Order.ProductionOrderRows)}.{nameof(ProductionOrderRow.Quality)}",
            $"{nameof(Order.ProductionOrderRows)}.{nameof(ProductionOrderRowModel.Product)}.{nameof(ProductModel.ProductGroup)}.{nameof(ProductGroup.Material)}",

    $"{nameof(Order.SalesOrderRows)}.{nameof(SalesOrderRow.Product)}.{nameof(ProductModel.ProductGroup)}.{nameof(ProductGroup.Material)}",
            $"{nameof(Order.Customer)}.{nameof(Customer.Commercial)}",
            $"{nameof(Order.Customer)}.{nameof(Customer.City)}.{nameof(City.Province)}",
            $"{nameof(Order.SalesOrderRows)}.{nameof(SalesOrderRowModel.Deliveries)}"
        };

        #endregion Query

        #region Type

        /// <summary>
        /// Each of these ids is read from settings on every access and is not cached.
        /// </summary>
        public static int ProductionTemplateId =>
            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DefaultOrderTemplates:Production");

        public static int SalesTemplateId =>
            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DefaultOrderTemplates:Sales");

        public static int LockedTemplateId =>
            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DefaultOrderTemplates:Locked");

        public static int FoldingCartonBoxesOrderId =>
            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");

        public static int SheetsOrderId =>
            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:Sheets");
        public static int RollCutOrderId =>
           AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:RollCut");

            public static int BoxesOrderId =>
            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:Boxes");

        #endregion Type

        #endregion Proprietà Statiche

        #region Proprietà

        #region Dettaglio Ordine

        public IEnumerable<ProductionOrderRowRoutingStatusModel> ProductionOrderRowRoutingStatusModels
        {
            get
            {
                // Loaded once per model instance and reused afterwards.
                if (_productionOrderRowRoutingStatusModels is null)
                {
                    _productionOrderRowRoutingStatusModels = ProductionOrderRowRoutingStatusModel.GetStatusModels(Entity.Id, true);
                }
                return _productionOrderRowRoutingStatusModels;
            }
        }

        public int DelayLevel
        {
            get
            {
                // Adds up the durations of the child statuses and compares them with the total
                // duration of all statuses. For example, child 4000 s against total 3600 s gives
                // 4000*100/3600-100 ≈ 11.1, so level 2. Without child time the level is 0, at or
                // below 0 percent it is 1, and above 20 it is 3.
                var childTotal = ProductionOrderRowRoutingStatusModels.Where(x => x.HasChild).Sum(x => x.ChildProductionOrderRowRoutingStatusModel.Duration.TotalSeconds);
                if (childTotal > 0)
                {
                    var total = ProductionOrderRowRoutingStatusModels.Sum(x => x.Duration.TotalSeconds);
                    var percentage = childTotal * 100 / total - 100;
                    if (percentage <= 0)
                    {
                        return 1;
                    }
                    else if (percentage <= 20)
                    {
                        return 2;
                    }
                    else if (percentage > 20)
                    {
                        return 3;
                    }
                }
                return 0;
            }
        }

        public bool ShouldWarnEnd
        {
            get
            {
                if (Enumerable.Any(ProductionOrderRowRoutingStatusModels))
                {
                    // Statuses are grouped by production row number, and the last status of each
                    // group is checked against that row.
                    foreach (var status in ProductionOrderRowRoutingStatusModels.GroupBy(x => x.Entity.ProductionOrderRow.RowNumber).ToList())
                    {
                        var lastStatus = status.Last();
                        // First throws if no production row has the group's row number.
                        var productionOrderRow = Entity.ProductionOrderRows.Where(x => x.RowNumber == status.Key).First();
                        using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // A fresh context is opened for each group to find the row's live
                            // routing with the highest Sequence.
                            var lastProductionOrderRowRouting = context.ProductionOrderRowRoutings.Where(x => !x.IsDeleted && x.ProductionOrderRowId == productionOrderRow.Id).OrderBy(x => x.Sequence).ToList().LastOrDefault();

                            if (lastProductionOrderRowRouting != null)
                            {
                                // Warns only when the last status is for that last routing step
                                // and ends after the row's production date; the first match
                                // returns true.
                                if (lastProductionOrderRowRouting.Sequence == lastStatus.Entity.Sequence)
                                {
                                    if (lastStatus.Entity.EndTime > productionOrderRow.ProductionDate)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                return false;
            }
        }

        public IEnumerable<PalletModel> PalletStatusModels
        {
            get
            {
                // Cached on first read, like the consumed pallets below.
                if (_palletStatusModels is null)
                {
                    _palletStatusModels = PalletModel.GetPalletStatusModels(Entity.Id, true);
                }
                return _palletStatusModels;
            }
        }

        public IEnumerable<PalletModel> ConsumedPalletModels
        {
            get
            {
                if (_consumedPalletModels is null)
                {
                    _consumedPalletModels = PalletModel.GetConsumedPalletModels(Entity.Id, true);
                }
                return _consumedPalletModels;
            }
        }

        #endregion Dettaglio Ordine

        #region Stato Gestionale

        public int PurchaseOrderStatus
        {
            get
            {
                int status = 0;
                foreach (var productionOrderRow in ProductionOrderRowModels)
                {
                    // Keeps the highest status over all production rows and stops scanning once
                    // that value reaches 4.
                    status = productionOrderRow.PurchaseOrderStatus > status ? productionOrderRow.PurchaseOrderStatus : status;
                    if (status == 4)
                    {
                        break;
                    }
                }
                return status;
            }
        }

        public bool IsFinishedGoodPurchased
        {
            get
            {
                // True as soon as any production row reports a purchased finished good.
                foreach (var productionOrderRow in ProductionOrderRowModels)
                {
                    if (productionOrderRow.IsFinishedGoodPurchased)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion Stato Gestionale

        #region Cliente

        /// <summary>
        /// Builds a new model on every read, and each read queries the database through Customer.
        /// </summary>
        public CustomerModel CustomerModel => new CustomerModel(Customer);

        public Customer Customer
        {
            get
            {
                // Every read opens its own context and returns the customer with vehicle type and
                // series loaded; First throws when the order's customer id matches no row.
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.Customers.Include(nameof(Customer.VehicleType))
                        .Include(nameof(Customer.CustomerSeries))
                        .Where(x => x.Id == Entity.CustomerId)
                        .First();
                }
            }
        }

        #endregion Cliente

        #endregion Proprietà
    }
}
