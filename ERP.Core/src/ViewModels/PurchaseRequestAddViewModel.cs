/*
 * Backs the dialog that creates or edits a purchase request, exposing the entity held in Model
 * through bindable properties, lookup lists and commands. Lookup dictionaries and search-list view
 * models are built on first read and kept in fields. Setters that change a value something else
 * depends on null the matching field and raise a change notification, so the view reads it again.
 * Choosing a production order row sets the product, and setting the product narrows the measure
 * units and cost centers offered. The constructor fills default values, SaveAsync persists through
 * Model.Save on the shared DbContext, and each validation tick re-checks which commands can run.
 */
#region Using Directives

using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseRequests;
using ERP.Core.ViewModels.CostCenters;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.ViewModels.ProductStocks;
using ERP.Core.ViewModels.PurchaseRequests;
using ERP.Core.ViewModels.PurchaseRequestsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ZetaLongPaths;
using ERP.Core.UserControls.ApplicationFunctionalities;

#endregion Using Directives

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel della maschera PurchaseRequestAdd
    /// </summary>
    public class PurchaseRequestAddViewModel : BaseAddViewModel<PurchaseRequestModel, PurchaseRequest>
    {
        #region Fields

        /// <summary>
        /// Riferimento al ViewModel assegnatole dalla View PurchaseRequestSuppliers
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        /// <summary>
        /// Riferimento al ViewModel assegnatole dalla View PurchaseRequestProducts
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;

        /// <summary>
        /// Riferimento al ViewModel assegnatole dalla View PurchaseRequestProductionOrderRows
        /// </summary>
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;

        /// <summary>
        /// Riferimento al ViewModel assegnatole dalla View PurchaseRequestSupplierPlants
        /// </summary>
        private SuppliersPlantsSearchListViewModel _supplierPlantsSearchListViewModel;

        /// <summary>
        /// Riferimento al ViewModel assegnatole dalla View PurchaseRequestCostCenters
        /// </summary>
        private CostCentersDynaSearchListViewModel _costCentersSearchListViewModel;

        /// <summary>
        /// Riferimento al ViewModel delle scadenze
        /// </summary>
        private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;

        /// <summary>
        /// Dictionary che contiene gli items dello specifico combobox
        /// </summary>
        private Dictionary<int, string> _measureUnitComboItems;

        /// <summary>
        /// Dictionary che contiene gli items dello specifico combobox
        /// </summary>
        private Dictionary<int, string> _machineComboItems;

        /// <summary>
        /// Dictionary che contiene gli items dello specifico combobox
        /// </summary>
        private Dictionary<int, string> _machineSectionsComboItems;

        /// <summary>
        /// Dictionary che contiene gli items dello specifico combobox
        /// </summary>
        private Dictionary<int, string> _paymentMethodComboItems;

        /// <summary>
        /// Dictionary che contiene gli items dello specifico combobox
        /// </summary>
        private Dictionary<int, string> _carriageTypeComboItems;

        /// <summary>
        /// Dictionary che contiene gli items dello specifico combobox
        /// </summary>
        private Dictionary<int, string> _transportTypeComboItems;

        /// <summary>
        /// Dictionary che contiene gli items dello specifico combobox
        /// </summary>
        private Dictionary<int, string> _certificationComboItems;

        /// <summary>
        /// Dictionary che contiene gli items dello specifico combobox
        /// </summary>
        private Dictionary<int, string> _declarationComboItems;

        /// <summary>
        /// Dictionary che contiene gli items dello specifico combobox
        /// </summary>
        private Dictionary<int, string> _currencyComboItems;

        /// <summary>
        /// Dictionary che contiene gli items dello specifico combobox
        /// </summary>
        private Dictionary<int, string> _depositComboItems;

        /// <summary>
        /// Dictionary che contiene gli items dello specifico combobox
        /// </summary>
        private Dictionary<int, string> _purchaseOrderReasonComboItems;

        /// <summary>
        /// Default currency, loaded on the first read of SystemCurrency and kept for the lifetime
        /// of this view model.
        /// </summary>
        public Currency _systemCurrency;

        #region Commands

        /// <summary>
        /// Created on the first read of PriceSelectionCommand and reused afterwards.
        /// </summary>
        private DelegateCommand _priceSelectionCommand;

        /// <summary>
        /// Created on the first read of OpenProductStockCommand; its can-execute check is
        /// re-evaluated on each validation tick.
        /// </summary>
        private DelegateCommand _openProductStockCommand;

        #endregion Commands

        #endregion Fields

        #region Properties

        /// <summary>
        /// Restituisce i fornitori
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // The list is built once with the dialog window and then reused; a value assigned
                // through the setter replaces it without rebuilding.
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }
                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Restituisce i prodotti
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // Same on-first-read creation as the supplier list.
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Restituisce gli ordini di produzione
        /// </summary>
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                // Same on-first-read creation as the supplier list.
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }
                return _productionOrderRowsSearchListViewModel;
            }
            set
            {
                _productionOrderRowsSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Restituisce i plants fornitore
        /// </summary>
        public SuppliersPlantsSearchListViewModel SupplierPlantsSearchListViewModel
        {
            get
            {
                if (_supplierPlantsSearchListViewModel == null)
                {
                    // Picks the first supplier-plant row whose PlantId equals the entity's PlantId
                    // and passes that row's own Id to the list; with no match the list is built
                    // without an id. Nothing in this class clears the field, so a PlantId changed
                    // after the first read does not rebuild the list.
                    var supplierPlant = DbContext.SuppliersPlants.FirstOrDefault(x => x.PlantId == Model.Entity.PlantId);
                    if (supplierPlant != null)
                    {
                        _supplierPlantsSearchListViewModel = new SuppliersPlantsSearchListViewModel(supplierPlant.Id, Window);
                    }
                    else
                    {
                        _supplierPlantsSearchListViewModel = new SuppliersPlantsSearchListViewModel(Window);
                    }
                }
                return _supplierPlantsSearchListViewModel;
            }
        }

        /// <summary>
        /// Restituisce i centri di costo
        /// </summary>
        public CostCentersDynaSearchListViewModel CostCentersSearchListViewModel
        {
            get
            {
                if (_costCentersSearchListViewModel == null)
                {
                    // A missing cost center is passed as 0. The ProductId setter nulls this field,
                    // so the next read rebuilds the list with the cost center chosen there.
                    _costCentersSearchListViewModel = new CostCentersDynaSearchListViewModel(Model.Entity.CostCenterId ?? 0, Window);
                }
                return _costCentersSearchListViewModel;
            }
        }

        /// <summary>
        /// Restituisce le scadenze
        /// </summary>
        public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                if (_deadlinesDynaSearchListViewModel == null)
                {
                    // A missing deadline is passed as 0; the list is built once and is not rebuilt
                    // anywhere in this class.
                    _deadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId ?? 0, Window);
                }
                return _deadlinesDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Restituisce gli items del combobox
        /// </summary>
        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (_measureUnitComboItems == null)
                {
                    // With no product (null or 0), every non-deleted unit is offered, labelled
                    // "Code - Description". With a product, only that product's main and
                    // alternative units are offered, labelled by code alone.
                    if (Model.Entity.ProductId.IsNullOrZero())
                    {
                        using (MeasureUnitModel measureUnitModel = new MeasureUnitModel())
                        {
                            _measureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                        }
                    }
                    else
                    {
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            _measureUnitComboItems = new Dictionary<int, string>();
                            // First() throws if no product has this id. The two Include calls load
                            // both units in the same query, so their codes can still be read after
                            // the context is disposed.
                            var prod = dbContext.Products.Where(x => x.Id == Model.Entity.ProductId).Include(x => x.MainMeasureUnit).Include(x => x.AlternativeMeasureUnit).First();
                            _measureUnitComboItems.Add(prod.MainMeasureUnitId, prod.MainMeasureUnit.Code);
                            // The alternative unit may be the same as the main one, and
                            // Dictionary.Add throws on a duplicate key. Example: main 3 and
                            // alternative 3 give one entry; main 3 and alternative 7 give two.
                            if (!_measureUnitComboItems.ContainsKey(prod.AlternativeMeasureUnitId))
                            {
                                _measureUnitComboItems.Add(prod.AlternativeMeasureUnitId, prod.AlternativeMeasureUnit.Code);
                            }
                        }
                    }
                }

                return _measureUnitComboItems;
            }
        }

        /// <summary>
        /// Restituisce gli items del combobox
        /// </summary>
        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                    {
                        // Each non-deleted machine is keyed by its id and labelled "Code -
                        // Description"; the model is disposed once the dictionary is built.
                        _machineComboItems = machineModel.GetEntities(x => !x.IsDeleted)
                                                         .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                                                         .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machineComboItems;
            }
        }

        /// <summary>
        /// Restituisce gli items del combobox
        /// </summary>
        public Dictionary<int, string> MachineSectionsComboItems
        {
            get
            {
                if (_machineSectionsComboItems == null)
                {
                    using (MachineSectionModel machineSectionModel = new MachineSectionModel())
                    {
                        // Only sections of the currently selected machine are listed. The
                        // MachineId setter discards this cache, so the next read filters by the
                        // new machine.
                        _machineSectionsComboItems = machineSectionModel.GetEntities(x => !x.IsDeleted && x.MachineId == MachineId)
                                                                        .Select(x => new { Key = x.Id, Value = x.Name })
                                                                        .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machineSectionsComboItems;
            }
        }

        /// <summary>
        /// Restituisce gli items del combobox
        /// </summary>
        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                if (_paymentMethodComboItems == null)
                {
                    using (PaymentMethodModel paymentMethodModel = new PaymentMethodModel())
                    {
                        // The remaining lookups (carriage, transport, certification, declaration,
                        // currency, deposit, reason) follow the same pattern: non-deleted rows
                        // keyed by id, labelled by Description, loaded once per view model.
                        _paymentMethodComboItems = paymentMethodModel.GetEntities(x => !x.IsDeleted)
                                                                     .Select(x => new { Key = x.Id, Value = x.Description })
                                                                     .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _paymentMethodComboItems;
            }
        }

        /// <summary>
        /// Restituisce gli items del combobox
        /// </summary>
        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                if (_carriageTypeComboItems == null)
                {
                    using (CarriageTypeModel carriageTypeModel = new CarriageTypeModel())
                    {
                        _carriageTypeComboItems = carriageTypeModel.GetEntities(x => !x.IsDeleted)
                                                                   .Select(x => new { Key = x.Id, Value = x.Description })
                                                                   .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _carriageTypeComboItems;
            }
        }

        /// <summary>
        /// Restituisce gli items del combobox
        /// </summary>
        public Dictionary<int, string> TransportTypeComboItems
        {
            get
            {
                if (_transportTypeComboItems == null)
                {
                    using (TransportTypeModel transportTypeModel = new TransportTypeModel())
                    {
                        _transportTypeComboItems = transportTypeModel.GetEntities(x => !x.IsDeleted)
                                                                     .Select(x => new { Key = x.Id, Value = x.Description })
                                                                     .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _transportTypeComboItems;
            }
        }

        /// <summary>
        /// Restituisce gli items del combobox
        /// </summary>
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (CertificationModel certificationModel = new CertificationModel())
                    {
                        _certificationComboItems = certificationModel.GetEntities(x => !x.IsDeleted)
                                                                     .Select(x => new { Key = x.Id, Value = x.Description })
                                                                     .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _certificationComboItems;
            }
        }

        /// <summary>
        /// Restituisce gli items del combobox
        /// </summary>
        public Dictionary<int, string> DeclarationComboItems
        {
            get
            {
                if (_declarationComboItems == null)
                {
                    using (DeclarationModel declarationModel = new DeclarationModel())
                    {
                        _declarationComboItems = declarationModel.GetEntities(x => !x.IsDeleted)
                                                                 .Select(x => new { Key = x.Id, Value = x.Description })
                                                                 .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _declarationComboItems;
            }
        }

        /// <summary>
        /// Restituisce gli items del combobox
        /// </summary>
        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (_currencyComboItems == null)
                {
                    using (CurrencyModel currencyModel = new CurrencyModel())
                    {
                        _currencyComboItems = currencyModel.GetEntities(x => !x.IsDeleted)
                                                           .Select(x => new { Key = x.Id, Value = x.Description })
                                                           .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _currencyComboItems;
            }
        }

        /// <summary>
        /// Restituisce gli items del combobox
        /// </summary>
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted)
                                                         .Select(x => new { Key = x.Id, Value = x.Description })
                                                         .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositComboItems;
            }
        }

        /// <summary>
        /// Restituisce gli items del combobox
        /// </summary>
        public Dictionary<int, string> PurchaseOrderReasonComboItems
        {
            get
            {
                if (_purchaseOrderReasonComboItems == null)
                {
                    using (PurchaseOrderReasonModel purchaseOrderReasonModel = new PurchaseOrderReasonModel())
                    {
                        _purchaseOrderReasonComboItems = purchaseOrderReasonModel.GetEntities(x => !x.IsDeleted)
                                                                                 .Select(x => new { Key = x.Id, Value = x.Description })
                                                                                 .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _purchaseOrderReasonComboItems;
            }
        }

        public int? MachineId
        {
            get
            {
                return Model.Entity.MachineId;
            }
            set
            {
                // Writes straight to the entity; the model wrapper is not involved here.
                Model.Entity.MachineId = value;
                NotifyPropertyChanged(nameof(MachineId));
                // Sections are filtered by machine, so the old section no longer fits. Clearing
                // goes through the MachineSectionId setter so its own notification fires.
                MachineSectionId = null;

                // Dropping the cache before notifying makes the bound combo re-read
                // MachineSectionsComboItems and load the sections of the new machine.
                _machineSectionsComboItems = null;
                NotifyPropertyChanged(nameof(MachineSectionsComboItems));
            }
        }

        public int? MachineSectionId
        {
            get
            {
                return Model.Entity.MachineSectionId;
            }
            set
            {
                Model.Entity.MachineSectionId = value;
                NotifyPropertyChanged(nameof(MachineSectionId));
            }
        }

        /// <summary>
        /// Restituisce il Product id
        /// </summary>
        public int ProductId
        {
            get
            {
                return Model.ProductId;
            }
            set
            {
                Model.ProductId = value;
                // Uso questo sistema perchè le unità di misura sono forzate sulla base del prodotto scelto
                int mainmuid = Model.Entity.MainMeasureUnitId;
                int invmuid = Model.Entity.InvoiceMeasureUnitId;
                // Both unit ids are captured just above, before the combo source is replaced, and
                // written back afterwards. Whatever the bound combos do to their selection while
                // reloading, the entity keeps the ids it had, and the two Model notifications then
                // resync the combos to them.
                _measureUnitComboItems = null;
                NotifyPropertyChanged(nameof(MeasureUnitComboItems));
                Model.Entity.MainMeasureUnitId = mainmuid;
                Model.Entity.InvoiceMeasureUnitId = invmuid;
                Model.NotifyPropertyChanged("MainMeasureUnitId");
                Model.NotifyPropertyChanged("InvoiceMeasureUnitId");

                // These are the non-deleted cost-center links of the new product. When there are
                // none, the current cost center and its list are left as they are.
                var productCostCenters = DbContext.ProductCostCenters.Where(x => !x.IsDeleted && x.ProductId == Model.Entity.ProductId).Select(x => x.CostCenterId).ToList();
                if (productCostCenters.Any())
                {
                    // Any earlier cost center is cleared and is filled only when the product has
                    // exactly one link. Example: links to centers 4 and 9 leave it empty, with the
                    // list limited to 4 and 9; a single link to 4 sets it to 4.
                    Model.Entity.CostCenterId = null;
                    if (productCostCenters.Count == 1)
                    {
                        Model.Entity.CostCenterId = productCostCenters.FirstOrDefault();
                    }
                    // The field is nulled before the getter is read. The new list is then built
                    // with the cost center just chosen, and the product filter is added to that
                    // fresh list rather than stacked on the old one.
                    _costCentersSearchListViewModel = null;
                    CostCentersSearchListViewModel.DefaultWhereExpressions.Add(x => productCostCenters.Contains(x.Id));
                    NotifyPropertyChanged(nameof(CostCentersSearchListViewModel));
                }
                // Both stock values depend on the product, so their bindings are refreshed along
                // with ProductId.
                NotifyPropertyChanged(nameof(ProductId));
                NotifyPropertyChanged(nameof(OrderProductStock));
                NotifyPropertyChanged(nameof(ProductStock));
            }
        }

        /// <summary>
        /// Restituisce l'order row id
        /// </summary>
        public int? ProductionOrderRowId
        {
            get
            {
                return Model.Entity.ProductionOrderRowId;
            }
            set
            {
                Model.Entity.ProductionOrderRowId = value;
                // Null or 0 only clears the link; the product, certification and declaration
                // already on the entity are kept.
                if (!value.IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First() throws when no production order row has this id.
                        ProductionOrderRow orderRow = dbContext.ProductionOrderRows.Where(x => x.Id == value).First();
                        // Goes through the ProductId property rather than the entity, so measure
                        // units and cost centers are recalculated as for a manual product choice.
                        ProductId = orderRow.ProductId;
                        // Certification and declaration are copied only when the order row has
                        // one, so an empty value on the row never wipes what is already set.
                        if (!orderRow.CertificationId.IsNullOrZero())
                        {
                            Model.Entity.CertificationId = orderRow.CertificationId;
                        }
                        if (!orderRow.DeclarationId.IsNullOrZero())
                        {
                            Model.Entity.DeclarationId = orderRow.DeclarationId;
                        }
                    }
                }
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
                NotifyPropertyChanged(nameof(OrderProductStock));
            }
        }

        public decimal OrderProductStock
        {
            get
            {
                // Without a production order row, 0 is returned and no stock query is made.
                if (Model.Entity.ProductionOrderRowId.HasValue)
                {
                    return Model.GetProductCurrentStock(Model.Entity.ProductionOrderRowId);
                }
                else
                {
                    return 0M;
                }
            }
        }

        public decimal ProductStock
        {
            get
            {
                // Computed again on every read; the ProductId setter raises the notification that
                // makes the view re-read it.
                return Model.GetProductCurrentStock();
            }
        }

        public Currency SystemCurrency
        {
            get
            {
                // Loaded once per view model, so a default currency changed elsewhere afterwards
                // is not picked up here.
                if (_systemCurrency == null)
                {
                    _systemCurrency = CurrencyModel.GetDefaultCurrency();
                }
                return _systemCurrency;
            }
        }

        #region Commands
        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                if (_priceSelectionCommand == null)
                {
                    _priceSelectionCommand = new DelegateCommand(param =>
                    {
                        // The command parameter is forwarded unchanged.
                        OpenPriceSelection(param);
                    });
                }
                return _priceSelectionCommand;
            }
        }

        public DelegateCommand OpenProductStockCommand
        {
            get
            {
                if (_openProductStockCommand == null)
                {
                    _openProductStockCommand = new DelegateCommand(param =>
                    {
                        OpenProductStock();
                    }, param =>
                    {
                        // Enabled only while a product is selected; OnValidationTickElapsed tells
                        // the view to re-check this.
                        return CanOpenProductStock();
                    });
                }
                return _openProductStockCommand;
            }
        }
        #endregion Commands
        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Annulla eventuali modifiche e chiude la finestra di dialogo
        /// </summary>
        public override async Task CancelAsync()
        {
            // CloseDialog runs through the application dispatcher, so it executes on the UI thread
            // whichever thread calls CancelAsync.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        /// <summary>
        /// Tenta di salvare l'entità
        /// </summary>
        /// <returns>true se il salvataggio ha successo</returns>
        public override async Task<bool> SaveAsync()
        {
            // Model.Save on the shared DbContext signals success by returning a PurchaseRequest;
            // any other result, null included, takes the failure branch.
            if (Model.Save(DbContext) is PurchaseRequest savedModel)
            {
                // When the dialog was opened from a list, that list is filtered again so it
                // reflects the saved request.
                if (SourceEditableListViewModel != null)
                {
                    SourceEditableListViewModel.Filter();
                }
                // Snackbar messages are queued through the window's own dispatcher.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                // On failure no list is refreshed, an error snackbar is queued and false is
                // returned.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
        }

        public void OpenPriceSelection(object param)
        {
            // A request without a supplier passes 0 to the price selection view model.
            var supplierId = Model.Entity.SupplierId ?? 0;
            // The same Model instance is handed to the child view model. The child window sizes
            // itself to its content and opens as a dialog over this window, titled from a resource
            // key.
            Child priceSelectionSubWindow = new Child(new PurchaseRequestPriceSelection() { DataContext = new PurchaseRequestPriceSelectionViewModel(Model, supplierId) })
            {
                SizeToContent = SizeToContent.WidthAndHeight
            };
            WindowsManager.OpenWindowDialog(priceSelectionSubWindow, Window, "Orders.PriceSelection.Title.Label");
        }

        public bool CanOpenProductStock()
        {
            // A ProductId of 0 means no product, which disables the stock command.
            return !ProductId.IsNullOrZero();
        }
        public void OpenProductStock()
        {
            // Opens the stock list for the current product, passed as a named argument.
            ProductStocksViewListViewModel.OpenViewWindow(productId: ProductId);
        }

        #region export
        public override bool CanExport()
        {
            // Export needs a request that is already saved and the purchase request body template
            // under the client PDF template path. If either is missing, export is disabled.
            return !Model.Entity.IsNew && ZlpIOHelper.FileExists($@"{DynaAssetsManager.GetClientPdfTemplatesPath()}\Purchaserequest\Model\Body.xml");
        }
        public override async Task Export()
        {
            // A separate model is built from the saved id with the default includes on the shared
            // DbContext, and it is disposed once the export finishes.
            using (PurchaseRequestModel purchaseRequestModel = new PurchaseRequestModel(Model.Entity.Id, DbContext, PurchaseRequestModel.DefaultIncludes))
            {
                List<string> files = new List<string>();
                // The export helper takes a list, here holding a single request, and returns the
                // paths of the files it produced.
                files.AddRange(await PurchaseRequestsViewListViewModel.Export(new List<PurchaseRequestModel>() { purchaseRequestModel }, DbContext, Window, false));
                if (files.Any())
                {
                    // Only the first produced file is handed to Process.Start; with no files,
                    // nothing is opened.
                    System.Diagnostics.Process.Start(files.First());
                }
            }
        }

        #endregion
        #endregion Public Methods

        #region Constructors

        /// <summary>
        /// Inizializza l'istanza della classe PurchaseRequestAddViewModel
        /// </summary>
        public PurchaseRequestAddViewModel(IEditableListViewModel<PurchaseRequestModel, PurchaseRequest> editableListViewModel, PurchaseRequestModel entityModel) : base(editableListViewModel, entityModel)
        {
            // A short-lived context on the selected connection string is used only for the deposit
            // lookup and is disposed at the end. The defaults are assigned unconditionally,
            // whatever the model passed in already holds.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                Model.Entity.DeliveryDate = DateTime.Now;
                Model.Entity.ApplicantUserId = SessionHandler.CurrentSession.UserId;
                // The initial status id is read from application settings as an int.
                Model.Entity.StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");
                string depositCode = AppSettings.GetValue("DepositInformations.PurchaseOrdersDepositCode");
                // The deposit is looked up by the code stored in settings; when no deposit has
                // that code, DepositId becomes null.
                Model.Entity.DepositId = dbContext.Deposits.Where(x => x.Code == depositCode).FirstOrDefault()?.Id;
            }
        }

        #endregion Constructors
        /// <summary>
        /// Changes to ProductId or IsNew raise no CanExecuteChanged themselves. On each tick both
        /// commands therefore re-check whether they can run, and then the base handling continues.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            OpenProductStockCommand?.RaiseCanExecuteChanged();
            ExportCommand?.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
    }
}
