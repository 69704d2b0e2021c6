/*
 * Drives the WPF screen that edits a single purchase request: it loads the request, feeds its
 * combos and search lists, and turns the request into supplier quotes, supplier orders or a
 * consume stock transaction. The constructor builds PurchaseRequestModel on the view model's
 * DbContext with a fixed set of include paths, chooses the action bar from the request type, then
 * runs base initialisation. Combo dictionaries and search-list view models are built lazily on
 * first read and cached in fields. The MachineId and ProductId setters clear some of those caches
 * and raise notifications so bound controls read them again. The quote, order and consume commands
 * share the window's DbContext and open further windows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using DynaConnect.Output;

using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CostCenters;
using ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.UserControls.PurchaseQuotes;
using ERP.Core.UserControls.PurchaseRequests;
using ERP.Core.ViewModels.CostCenters;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Core.ViewModels.ProductStocks;
using ERP.Core.ViewModels.PurchaseRequests;
using ERP.Core.ViewModels.PurchaseRequestsView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

using global::DynaConnect.Output;

using Infralution.Localization.Wpf;

using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

using ZetaLongPaths;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels
{
    public class PurchaseRequestEditViewModel : BaseEditViewModel<PurchaseRequestModel, PurchaseRequest>
    {
        /// <summary>
        /// The search-list view models are created on first access and kept in these fields for the
        /// life of this view model. Only the cost-centre one is rebuilt later, by the ProductId
        /// setter.
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        private ProductsSearchListViewModel _productsSearchListViewModel;

        private SuppliersPlantsSearchListViewModel _supplierPlantsSearchListViewModel;

        private CostCentersDynaSearchListViewModel _costCentersSearchListViewModel;

        private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;

        /// <summary>
        /// The combo caches map entity id to display text, and null means not loaded yet. MachineId
        /// resets the machine-section cache and ProductId resets the measure-unit cache; the others
        /// stay as first loaded.
        /// </summary>
        private Dictionary<int, string> _measureUnitComboItems;

        private Dictionary<int, string> _machineComboItems;

        private Dictionary<int, string> _machineSectionsComboItems;

        private Dictionary<int, string> _paymentMethodComboItems;

        private Dictionary<int, string> _carriageTypeComboItems;

        private Dictionary<int, string> _transportTypeComboItems;

        private Dictionary<int, string> _certificationComboItems;

        private Dictionary<int, string> _declarationComboItems;

        private Dictionary<int, string> _currencyComboItems;

        private Dictionary<int, string> _depositComboItems;

        private Dictionary<int, string> _purchaseOrderReasonComboItems;

        /// <summary>
        /// This is the only search list with a public setter, so outside code can swap in another
        /// instance. Otherwise the getter builds one that preselects the request's supplier.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (this._suppliersSearchListViewModel == null)
                {
                    // A missing supplier id becomes zero, so the search list opens without a
                    // preselected supplier.
                    this._suppliersSearchListViewModel = new SuppliersSearchListViewModel(base.Model.SupplierId.GetValueOrDefault(), base.Window);
                }
                return this._suppliersSearchListViewModel;
            }
            set
            {
                this._suppliersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// The product id is read only on the first access. Because the instance is then cached, a
        /// later ProductId change does not move this list's preselection.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (this._productsSearchListViewModel == null)
                {
                    this._productsSearchListViewModel = new ProductsSearchListViewModel(base.Model.Entity.ProductId, base.Window);
                }
                return this._productsSearchListViewModel;
            }
            set
            {
                this._productsSearchListViewModel = value;
            }
        }

        public SuppliersPlantsSearchListViewModel SupplierPlantsSearchListViewModel
        {
            get
            {
                if (this._supplierPlantsSearchListViewModel == null)
                {
                    // The plant is matched on PlantId alone; when no supplier plant uses it, the
                    // search list opens without a preselection.
                    SupplierPlant supplierPlant =
                        DbContext.SuppliersPlants.FirstOrDefault(x => x.PlantId == Model.Entity.PlantId);

                    if (supplierPlant != null)
                    {
                        // The preselection passed here is the found supplier plant's own Id, not
                        // the PlantId that was used to find it.
                        this._supplierPlantsSearchListViewModel = new SuppliersPlantsSearchListViewModel(supplierPlant.Id,
                            Window);
                    }
                    else
                    {
                        this._supplierPlantsSearchListViewModel = new SuppliersPlantsSearchListViewModel(base.Window);
                    }
                }
                return this._supplierPlantsSearchListViewModel;
            }
        }

        /// <summary>
        /// The ProductId setter sets the backing field to null and then adds its filter through
        /// this getter. The filter therefore lands on the fresh instance created here.
        /// </summary>
        public CostCentersDynaSearchListViewModel CostCentersSearchListViewModel
        {
            get
            {
                if (this._costCentersSearchListViewModel == null)
                {
                    // A request without a cost centre passes zero, so the list opens with nothing
                    // preselected.
                    this._costCentersSearchListViewModel = new CostCentersDynaSearchListViewModel(
                        base.Model.Entity.CostCenterId.GetValueOrDefault(), base.Window);
                }
                return this._costCentersSearchListViewModel;
            }
        }

        /// <summary>
        /// This is built once like the cost-centre list. A request without a deadline passes zero
        /// here.
        /// </summary>
        public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                if (this._deadlinesDynaSearchListViewModel == null)
                {
                    this._deadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(
                        base.Model.Entity.DeadlineId.GetValueOrDefault(), base.Window);
                }
                return this._deadlinesDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// The product is loaded through a short-lived context of its own, so its units are not
        /// attached to the window's DbContext.
        /// </summary>
        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (this._measureUnitComboItems == null)
                {
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        this._measureUnitComboItems = new Dictionary<int, string>();

                        // First throws when the product id matches no row, so this list can only
                        // be read once a valid product is set.
                        var product = context.Products.Where(x => x.Id == Model.Entity.ProductId).Include(q => q.MainMeasureUnit).Include(x => x.AlternativeMeasureUnit).First();
                        // The main unit is always added. For example, main unit 3 with alternative
                        // unit 5 yields two entries, while 3 and 3 yields one.
                        this._measureUnitComboItems.Add(product.MainMeasureUnitId, product.MainMeasureUnit.Code);
                        // Main and alternative unit may be the same unit; the check avoids a
                        // duplicate-key exception in that case.
                        if (!this._measureUnitComboItems.ContainsKey(product.AlternativeMeasureUnitId))
                        {
                            this._measureUnitComboItems.Add(product.AlternativeMeasureUnitId, product.AlternativeMeasureUnit.Code);
                        }
                    }
                }
                return this._measureUnitComboItems;
            }
        }

        /// <summary>
        /// Only machines not marked deleted are listed. The text joins code and description with "
        /// - ", so code M1 and description Lathe show as "M1 - Lathe".
        /// </summary>
        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (this._machineComboItems == null)
                {
                    // The machine model is disposed once the dictionary is built. Later reads
                    // return only the cached dictionary.
                    using (MachineModel machineModel = new MachineModel())
                    {
                        this._machineComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return this._machineComboItems;
            }
        }

        /// <summary>
        /// Non-deleted sections of the currently selected machine are shown by name. With no
        /// machine selected, the comparison is made against a null MachineId.
        /// </summary>
        public Dictionary<int, string> MachineSectionsComboItems
        {
            get
            {
                if (this._machineSectionsComboItems == null)
                {
                    using (MachineSectionModel sectionModel = new MachineSectionModel())
                    {
                        // MachineId is read when the list is first built; the MachineId setter
                        // resets this cache so the list follows the selected machine.
                        this._machineSectionsComboItems = sectionModel.GetEntities(x => !x.IsDeleted && x.MachineId == MachineId).Select(x => new { x.Id, Value = x.Name }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return this._machineSectionsComboItems;
            }
        }

        /// <summary>
        /// Payment methods, carriage and transport types, certifications, declarations, currencies,
        /// deposits and order reasons all follow one pattern: non-deleted entities keyed by Id with
        /// Description as text, loaded once and never reset in this class.
        /// </summary>
        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                if (this._paymentMethodComboItems == null)
                {
                    using (PaymentMethodModel typeModel = new PaymentMethodModel())
                    {
                        this._paymentMethodComboItems = typeModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Value = x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return this._paymentMethodComboItems;
            }
        }

        /// <summary>
        /// Carriage types are filled by the same pattern. The request's CarriageTypeId is also one
        /// of the filters QueuePurchaseOrders uses to find matching orders.
        /// </summary>
        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                if (this._carriageTypeComboItems == null)
                {
                    using (CarriageTypeModel typeModel = new CarriageTypeModel())
                    {
                        this._carriageTypeComboItems = typeModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Value = x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return this._carriageTypeComboItems;
            }
        }

        /// <summary>
        /// Transport types follow the same pattern. TransportTypeId is likewise used as an
        /// order-matching filter when queuing.
        /// </summary>
        public Dictionary<int, string> TransportTypeComboItems
        {
            get
            {
                if (this._transportTypeComboItems == null)
                {
                    using (TransportTypeModel typeModel = new TransportTypeModel())
                    {
                        this._transportTypeComboItems = typeModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Value = x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return this._transportTypeComboItems;
            }
        }

        /// <summary>
        /// The selected certification may be overwritten when a production order row that carries
        /// one is assigned.
        /// </summary>
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (this._certificationComboItems == null)
                {
                    using (CertificationModel certificationModel = new CertificationModel())
                    {
                        this._certificationComboItems = certificationModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Value = x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return this._certificationComboItems;
            }
        }

        /// <summary>
        /// The selected declaration may be overwritten in the same way, from a production order row
        /// that carries one.
        /// </summary>
        public Dictionary<int, string> DeclarationComboItems
        {
            get
            {
                if (this._declarationComboItems == null)
                {
                    using (DeclarationModel declarationModel = new DeclarationModel())
                    {
                        this._declarationComboItems = declarationModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Value = x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return this._declarationComboItems;
            }
        }

        /// <summary>
        /// These are the selectable currencies. SystemCurrency below is fetched separately through
        /// CurrencyModel.GetDefaultCurrency.
        /// </summary>
        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (this._currencyComboItems == null)
                {
                    using (CurrencyModel currencyModel = new CurrencyModel())
                    {
                        this._currencyComboItems = currencyModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Value = x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return this._currencyComboItems;
            }
        }

        /// <summary>
        /// The chosen deposit matters beyond display: CanCreateConsume requires a DepositId, and
        /// queuing matches orders on it.
        /// </summary>
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (this._depositComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        this._depositComboItems = depositModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Value = x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return this._depositComboItems;
            }
        }

        /// <summary>
        /// Queuing orders falls back to the default order reason when the request has none selected
        /// from this list.
        /// </summary>
        public Dictionary<int, string> PurchaseOrderReasonComboItems
        {
            get
            {
                if (this._purchaseOrderReasonComboItems == null)
                {
                    using (PurchaseOrderReasonModel purchaseOrderReasonModel = new PurchaseOrderReasonModel())
                    {
                        this._purchaseOrderReasonComboItems = purchaseOrderReasonModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Value = x.Description }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return this._purchaseOrderReasonComboItems;
            }
        }

        /// <summary>
        /// The getter and setter go straight to the entity, so a change is held in the tracked
        /// entity until the next save.
        /// </summary>
        public int? MachineId
        {
            get => Model.Entity.MachineId;
            set
            {
                Model.Entity.MachineId = value;
                NotifyPropertyChanged(nameof(MachineId));

                // Changing the machine clears the section and drops the cached section list, so
                // the next read reloads only sections of the new machine.
                MachineSectionId = default;
                _machineSectionsComboItems = default;
                // Raising the notification after the reset makes bound combos read the property
                // again, and that read triggers the reload for the new machine.
                NotifyPropertyChanged(nameof(this.MachineSectionsComboItems));
            }
        }

        /// <summary>
        /// Writing through this property, not the entity, also raises the notification. MachineId
        /// relies on this to clear a section combo that is bound to it.
        /// </summary>
        public int? MachineSectionId
        {
            get => Model.Entity.MachineSectionId;
            set
            {
                Model.Entity.MachineSectionId = value;
                NotifyPropertyChanged(nameof(MachineSectionId));
            }
        }

        public int? ProductionOrderRowId
        {
            get => Model.Entity.ProductionOrderRowId;
            set
            {
                Model.Entity.ProductionOrderRowId = value;

                // A null or zero row id only stores the value; otherwise the product, and any
                // certification or declaration of the row, are copied from the production order
                // row, and First throws if the row does not exist.
                if (!value.IsNullOrZero())
                {
                    using (ErpDatabaseContainer baseEntities = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {

                        // The guard above has excluded null, so the cast cannot fail here.
                        ProductionOrderRow row = baseEntities.ProductionOrderRows.Where(x => x.Id == (int)value).First();
                        // Assigning through the ProductId property rather than the entity also
                        // refreshes measure units, cost centres and stock figures.
                        this.ProductId = row.ProductId;

                        // Certification and declaration are written only when the row carries a
                        // non-zero value, so a choice already on the request survives a row
                        // without one.
                        if (!row.CertificationId.IsNullOrZero())
                        {
                            Model.Entity.CertificationId = row.CertificationId;
                        }

                        if (!row.DeclarationId.IsNullOrZero())
                        {
                            Model.Entity.DeclarationId = row.DeclarationId;
                        }
                    }
                }
                // Both notifications are raised even for a null or zero id. This lets
                // OrderProductStock fall back to zero when the row is cleared.
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
                NotifyPropertyChanged(nameof(OrderProductStock));
            }
        }

        /// <summary>
        /// A product change cascades through the class: the model product, the measure-unit combo,
        /// the cost-centre choice and its search filter, and both stock figures.
        /// </summary>
        public int ProductId
        {
            get => Model.ProductId;
            set
            {
                Model.ProductId = value;

                // The two measure-unit ids are captured before the combo list is reset, because
                // rebinding the combo to the new product's units can overwrite the selected
                // values; they are written back and re-notified afterwards.
                int mainMeasureUnitid = Model.Entity.MainMeasureUnitId;
                int invoiceMeasureUnitId = Model.Entity.InvoiceMeasureUnitId;

                // Setting the cache to null makes the next MeasureUnitComboItems read query the
                // new product. The notification that follows makes the bound combo perform that
                // read.
                this._measureUnitComboItems = default;
                this.NotifyPropertyChanged(nameof(MeasureUnitComboItems));

                // These writes restore the ids captured above. If a combo rebinding had
                // overwritten them, they are put back and notified on the model.
                Model.Entity.MainMeasureUnitId = mainMeasureUnitid;
                Model.Entity.InvoiceMeasureUnitId = invoiceMeasureUnitId;
                Model.NotifyPropertyChanged(nameof(Model.Entity.MainMeasureUnitId));
                Model.NotifyPropertyChanged(nameof(Model.Entity.InvoiceMeasureUnitId));

                /*INizio blocco centro di costo*/
                List<int> productCostCenters = this.DbContext
                    .ProductCostCenters
                    .Where(x => !x.IsDeleted && x.ProductId == Model.Entity.ProductId)
                    .Select(x => x.CostCenterId)
                    .ToList();

                if (productCostCenters.Any())
                {
                    // With several cost centres for the product the field is cleared so the user
                    // must pick one; with exactly one it is filled in directly. With none, the
                    // current cost centre and the search filter are left untouched.
                    Model.Entity.CostCenterId = null;

                    if (productCostCenters.Count == 1)
                    {
                        // FirstOrDefault of a one-element list is that element, so a product whose
                        // only cost centre is 7 gets CostCenterId 7.
                        Model.Entity.CostCenterId = productCostCenters.FirstOrDefault();
                    }

                    // Each product change rebuilds the search list, so only the current product's
                    // cost centres are offered.
                    this._costCentersSearchListViewModel = null;
                    // The filter lambda captures this product's id list, so centres [4, 9] limit
                    // the search to ids 4 and 9. The filter keeps that list until the next product
                    // change rebuilds the search.
                    this.CostCentersSearchListViewModel.DefaultWhereExpressions.Add(x => productCostCenters.Contains(x.Id));
                    this.NotifyPropertyChanged(nameof(this.CostCentersSearchListViewModel));
                }

                // Both stock figures depend on the product and are computed on read, so they are
                // re-notified to make their getters run again.
                this.NotifyPropertyChanged(nameof(this.ProductId));
                this.NotifyPropertyChanged(nameof(this.OrderProductStock));
                this.NotifyPropertyChanged(nameof(this.ProductStock));
            }
        }

        public decimal OrderProductStock
        {
            get
            {
                // Without a production order row the order stock is reported as zero instead of
                // querying.
                if (Model.Entity.ProductionOrderRowId.HasValue)
                {
                    // The production order row id is passed to the model here. ProductStock calls
                    // the same method with no argument.
                    return Model.GetProductCurrentStock(Model.Entity.ProductionOrderRowId);
                }
                return decimal.Zero;
            }
        }

        /// <summary>
        /// This is computed on every read and never cached. The ProductId setter notifies it so
        /// bindings refresh.
        /// </summary>
        public decimal ProductStock => Model.GetProductCurrentStock();

        public bool IsGrouped { get; }

        /// <summary>
        /// This backing field is filled by SystemCurrency on its first read and is not reloaded
        /// afterwards.
        /// </summary>
        public Currency _systemCurrency;

        public Currency SystemCurrency
        {
            get
            {
                if (_systemCurrency is null)
                {
                    // The default currency is fetched only on the first access, and the cached
                    // value is returned from then on.
                    _systemCurrency = CurrencyModel.GetDefaultCurrency();
                }

                return _systemCurrency;
            }
        }

        #region Comandi

        /// <summary>
        /// Each command is created on first read and then reused. RaiseCanExecuteChanged calls
        /// therefore reach the same instance the view bound to.
        /// </summary>
        private DelegateCommand _openOrderCommand;
        public DelegateCommand OpenOrderCommand
        {
            get
            {
                if (_openOrderCommand == null)
                {
                    _openOrderCommand = new DelegateCommand(param => this.OpenOrder());
                }

                return _openOrderCommand;
            }
        }

        private DelegateCommand _priceSelectionCommand;
        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                if (_priceSelectionCommand == null)
                {
                    // The command parameter is forwarded, although OpenPriceSelection does not
                    // read it.
                    _priceSelectionCommand = new DelegateCommand(param => this.OpenPriceSelection(param));
                }

                return _priceSelectionCommand;
            }
        }

        private DelegateCommand _openPurchaseOrderCommand;
        public DelegateCommand OpenPurchaseOrderCommand
        {
            get
            {
                if (_openPurchaseOrderCommand == null)
                {
                    _openPurchaseOrderCommand = new DelegateCommand(param => this.OpenPurchaseOrder());
                }

                return _openPurchaseOrderCommand;
            }
        }

        private DelegateCommand _queuePurchaseOrdersCommand;
        public DelegateCommand QueuePurchaseOrdersCommand
        {
            get
            {
                if (_queuePurchaseOrdersCommand == null)
                {
                    // The enable state comes from CanQueuePurchaseOrders, which also demands a
                    // supplier, unlike the create variant below.
                    _queuePurchaseOrdersCommand = new DelegateCommand(param => this.QueuePurchaseOrders(), param => this.CanQueuePurchaseOrders());
                }
                return _queuePurchaseOrdersCommand;
            }
        }

        private DelegateCommand _createPurchaseOrdersCommand;
        public DelegateCommand CreatePurchaseOrdersCommand
        {
            get
            {
                if (_createPurchaseOrdersCommand == null)
                {
                    // Creating is gated by the model's rule only, with no supplier requirement.
                    _createPurchaseOrdersCommand = new DelegateCommand(param => this.CreatePurchaseOrders(), param => this.CanCreatePurchaseOrders());
                }
                return _createPurchaseOrdersCommand;
            }
        }

        private DelegateCommand _openProductStockCommand;
        public DelegateCommand OpenProductStockCommand
        {
            get
            {
                if (_openProductStockCommand == null)
                {
                    // The enable state follows whether a non-zero product is set. It is refreshed
                    // on every validation tick.
                    _openProductStockCommand = new DelegateCommand(param => this.OpenProductStock(), param => this.CanOpenProductStock());
                }

                return _openProductStockCommand;
            }
        }

        private DelegateCommand _queuePurchaseQuotesCommand;
        public DelegateCommand QueuePurchaseQuotesCommand
        {
            get
            {
                if (_queuePurchaseQuotesCommand == null)
                {
                    // Queuing and creating quotes share the same CanCreatePurchaseQuote check on
                    // the request id.
                    _queuePurchaseQuotesCommand = new DelegateCommand(param => this.QueuePurchaseQuotes(), param => this.CanQueuePurchaseQuotes());
                }

                return _queuePurchaseQuotesCommand;
            }
        }

        private DelegateCommand _createPurchaseQuotesCommand;
        public DelegateCommand CreatePurchaseQuotesCommand
        {
            get
            {
                if (_createPurchaseQuotesCommand == null)
                {
                    _createPurchaseQuotesCommand = new DelegateCommand(param => this.CreatePurchaseQuotes(), param => this.CanCreatePurchaseQuotes());
                }

                return _createPurchaseQuotesCommand;
            }
        }

        /// <summary>
        /// _hasConsumedCreated caches whether a transaction row already points at this request,
        /// where null means not yet checked. _isCreatingConsume backs IsCreatingConsume.
        /// </summary>
        private DelegateCommand _createConsumeCommand;
        private bool? _hasConsumedCreated;
        private bool _isCreatingConsume;

        public DelegateCommand CreateConsumeCommand
        {
            get
            {
                if (_createConsumeCommand == null)
                {
                    // CanCreateConsume is re-evaluated on each validation tick through
                    // OnValidationTickElapsed, as well as on WPF's own requery.
                    _createConsumeCommand = new DelegateCommand(param => this.CreateConsume(), param => this.CanCreateConsume());
                }

                return _createConsumeCommand;
            }
        }

        #endregion Comandi

        #region Metodi

        /// <summary>
        /// The include paths load the product, production order row, supplier and lookup entities
        /// together with the request. Commands such as OpenOrder and CanCreateConsume read these
        /// navigation properties directly.
        /// </summary>
        public PurchaseRequestEditViewModel(IEditableListViewModel<PurchaseRequestModel, PurchaseRequest> editableListViewModel, int purchaseRequestId) : base(editableListViewModel, purchaseRequestId)
        {

            // The model is built on the view model's DbContext, so saving, cancelling and the
            // quote, order and consume operations all share its tracked entities.
            Model = new PurchaseRequestModel(purchaseRequestId, this.DbContext, new List<string>
            {
                "ProductionOrderRow.Product.ProductGroup.Material",
                "ProductionOrderRow.Order.Customer",
                "Product.ProductGroup.Material",
                "MainMeasureUnit",
                "InvoiceMeasureUnit",
                "StatusIdComboBoxItem",
                "Supplier.City.Province",
                "Plant",
                "Deposit",
                "PaymentMethod",
                "TransportType",
                "CarriageType",
                "Deadline",
                "Currency",
                "PurchaseOrderReason"
            });
            // Consume requests get a different action bar from ordinary purchase requests; the
            // choice is made once, from the type loaded here.
            if (Model.Entity.Type == PurchaseRequestType.Consume)
            {
                WindowActions = new ConsumePurchaseRequestEditWindowActions { DataContext = this };
            }
            else
            {
                WindowActions = new PurchaseRequestEditWindowActions { DataContext = this };
            }
            // This runs last, once both Model and WindowActions are set.
            InitializeViewModel();
        }

        /// <summary>
        /// CanExecute of these two commands depends on data that changes outside WPF's command
        /// requery, so they are refreshed on every validation tick.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            this.OpenProductStockCommand.RaiseCanExecuteChanged();
            this.CreateConsumeCommand.RaiseCanExecuteChanged();

            // The base tick runs after both commands have been refreshed.
            await base.OnValidationTickElapsed();
        }

        #region Crea/accoda Offerte a Fornitore

        private bool CanCreatePurchaseQuotes()
        {
            // Only the request id is passed; the rule itself is applied by PurchaseRequestModel.
            return PurchaseRequestModel.CanCreatePurchaseQuote(this.Model.Entity.Id);
        }

        private async void CreatePurchaseQuotes()
        {
            // The request id goes in as a one-element list and the quotes are built on the
            // window's context. An empty result is reported as a failure.
            List<PurchaseQuote> purchaseQuotes = PurchaseRequestModel.CreateOrQueuePurchaseQuotes(new List<int> { this.Model.Entity.Id }, this.DbContext);

            if (purchaseQuotes.Any())
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("offerte a Fornitore Create");

                // One add window opens for each created quote, each through OpenWindowDialog with
                // this window as owner.
                foreach (PurchaseQuote purchaseQuote in purchaseQuotes)
                {
                    // Each quote model is disposed once its dialog call returns.
                    using (PurchaseQuoteModel purchaseQuoteModel = new PurchaseQuoteModel(purchaseQuote))
                    {
                        WindowsManager.OpenWindowDialog(new AddWindow(new PurchaseQuoteAdd(null, purchaseQuoteModel))
                        {
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            SizeToContent = SizeToContent.Manual
                        }, this.Window, "PurchaseQuotes.PurchaseQuoteAdd.Title.Label");
                    }
                }
            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella creazione delle offerte a Fornitore");
            }
        }

        private bool CanQueuePurchaseQuotes()
        {
            return PurchaseRequestModel.CanCreatePurchaseQuote(this.Model.Entity.Id);
        }

        private async void QueuePurchaseQuotes()
        {
            // This search list is built fresh on every call, so the supplier filter added below
            // never accumulates across calls.
            PurchaseQuotesSearchListViewModel purchaseQuotesSearchListViewModel =
                new PurchaseQuotesSearchListViewModel(this.Window);

            // Only quotes of the request's current supplier are offered for queuing.
            purchaseQuotesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x =>
                x.SupplierId == Model.Entity.SupplierId);

            // SelectItem is awaited, so the rest of the method runs only after the user closes the
            // search.
            int purchaseQuoteId = await purchaseQuotesSearchListViewModel.SelectItem();
            // A zero id means the user closed the search without choosing a quote.
            if (purchaseQuoteId.IsNullOrZero())
            {
                return;
            }

            // First throws if the chosen quote no longer exists in the database.
            PurchaseQuote purchaseQuote =
                this.DbContext.PurchaseQuotes.Where(x => x.Id == purchaseQuoteId).First();

            // With a quote id, the request is added to that existing quote. CreatePurchaseQuotes
            // makes the same call without an id.
            PurchaseRequestModel.CreateOrQueuePurchaseQuotes(new List<int> { this.Model.Entity.Id }, this.DbContext, purchaseQuote.Id);

            // The quote already exists, so it opens in an edit window rather than an add window.
            WindowsManager.OpenWindowDialog(new EditWindow(new PurchaseQuoteEdit(null, purchaseQuote.Id))
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                SizeToContent = SizeToContent.Manual
            }, this.Window, "PurchaseQuotes.PurchaseQuoteEdit.Title.Label");
        }

        #endregion Crea/accoda Offerte a Fornitore

        public bool CanOpenProductStock()
        {
            // A product id of zero counts as not set.
            return !this.ProductId.IsNullOrZero();
        }

        public void OpenProductStock()
        {
            // The stock view opens for the current product id.
            ProductStocksViewListViewModel.OpenViewWindow(this.ProductId);
        }

        /// <summary>
        /// There is no await in the body, so the save runs synchronously and the returned task is
        /// already complete.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // A null result from Save means the save failed; the snackbar is updated through the
            // window's dispatcher.
            PurchaseRequest saved = this.Model.Save(this.DbContext);

            if (saved != null)
            {
                // Dispatcher.Invoke runs the snackbar update on the window's UI thread, whatever
                // thread SaveAsync is called from.
                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null));
                });

                // True reports success to the caller. The failure branch below returns false after
                // the error message.
                return true;
            }

            this.Window.Dispatcher.Invoke(() =>
            {
                this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null));
            });

            return false;
        }

        public override async Task CancelAsync()
        {
            // Cancelling reloads the entity from the database, discarding unsaved edits tracked by
            // this context.
            await this.DbContext.Entry(Model.Entity).ReloadAsync();
        }

        public override bool CanDelete()
        {
            // The permission lookup uses its own context, leaving the window's DbContext
            // untouched.
            using (var baseEntities = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                int userId = SessionHandler.CurrentSession?.UserId ?? 0;

                // Deletion is denied only when a "PurchaseRequestsDelete" secure field exists and
                // the current user has it visible and read-only; otherwise the base rule decides.
                // With no session the user id is zero and the check is skipped.
                int secureFieldId = (from sf in baseEntities.SecureFields
                                     where sf.IsDeleted == false
                                        && sf.Name == "PurchaseRequestsDelete"
                                     select sf.Id).FirstOrDefault();

                // FirstOrDefault yields zero when no such secure field exists, and zero skips the
                // check. For example, a missing field with user 5 falls through to the base rule.
                if (!secureFieldId.IsNullOrZero() && !userId.IsNullOrZero())
                {
                    if ((from usf in baseEntities.UserSecureFields
                         where usf.IsDeleted == false
                            && usf.UserId == userId
                            && usf.SecureFieldId == secureFieldId
                            && usf.IsReadOnly == true
                            && usf.IsVisible == true
                         select usf).Any())
                    {
                        return false;
                    }
                }
            }

            // When neither check blocks deletion, the base class decides.
            return base.CanDelete();

        }

        public void OpenPriceSelection(object param)
        {
            // A request without a supplier passes zero to the price selection view model.
            int supplierId = this.Model.Entity.SupplierId.GetValueOrDefault();

            // The selection view model receives the shared Model itself, so a price it picks can
            // be written onto this request.
            PurchaseRequestPriceSelection priceSelection = new PurchaseRequestPriceSelection
            {
                DataContext = new PurchaseRequestPriceSelectionViewModel(this.Model, supplierId)
            };

            Child child = new Child(priceSelection)
            {
                SizeToContent = SizeToContent.WidthAndHeight
            };
            WindowsManager.OpenWindowDialog(child, this.Window, "Orders.PriceSelection.Title.Label");
        }

        /// <summary>
        /// The first non-deleted purchase order row linked to this request decides which purchase
        /// order opens.
        /// </summary>
        public void OpenPurchaseOrder()
        {
            PurchaseOrderRow purchaseOrderRow =
                this.DbContext.PurchaseOrderRows.Where(x =>
                        x.PurchaseRequestId == this.Model.Entity.Id && !x.IsDeleted)
                    .FirstOrDefault();

            // The order opens read-only in a maximised view window that is a dialog of this
            // window.
            WindowsManager.OpenWindowDialog(
                new ViewWindow(new PurchaseOrderEdit(null, purchaseOrderRow.PurchaseOrderId))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                }, this.Window, "PurchaseOrders.PurchaseOrderView.Title.Label");
        }

        /// <summary>
        /// For every active row of the order, a single product cost centre is assigned directly;
        /// with several the user picks one in a dialog. Rows whose product has no cost centre are
        /// left unchanged.
        /// </summary>
        private void _manageCostCenters(int purchaseOrderId)
        {
            // Rows are loaded into the window's DbContext, so CostCenterId changes on them are
            // tracked and written by SaveChanges.
            List<PurchaseOrderRow> purchases =
                this.DbContext.PurchaseOrderRows.Where(x => x.PurchaseOrderId == purchaseOrderId && !x.IsDeleted)
                    .ToList();

            foreach (var purchaseOrderRow in purchases)
            {
                // Whole CostCenter entities are loaded, not only ids, because the selector
                // displays them.
                List<CostCenter> productCostCenters = this.DbContext.ProductCostCenters
                    .Where(x => x.ProductId == purchaseOrderRow.ProductId && !x.IsDeleted)
                    .Select(x => x.CostCenter)
                    .ToList();

                if (productCostCenters.Any())
                {
                    if (productCostCenters.Count == 1)
                    {
                        // With a single centre, the assignment is only tracked here and gets
                        // written by a later SaveChanges on this context.
                        purchaseOrderRow.CostCenterId = productCostCenters.FirstOrDefault().Id;
                    }
                    else
                    {
                        // The order text is the document number plus RowNumber + 1 in two digits,
                        // so document P12 with RowNumber 0 gives "P12.01". Without a production
                        // order row it is empty.
                        var costCenterSelector = new CostCentersSelectorItem()
                        {
                            CostCenters = productCostCenters,
                            Product = purchaseOrderRow.Product,
                            Order = purchaseOrderRow.ProductionOrderRowId != default ? purchaseOrderRow.ProductionOrderRow.Order.DocumentNumber + "." + (purchaseOrderRow.ProductionOrderRow.RowNumber + 1).ToString("00") : "",
                            Supplier = purchaseOrderRow.PurchaseOrder.Supplier
                        };

                        // The callback writes the chosen id onto this particular row, which the
                        // loop variable captures.
                        WindowsManager.OpenWindowDialog(new Child(new CostCentersSelector(costCenterSelector, (int id) =>
                        {
                            purchaseOrderRow.CostCenterId = id;
                        })), this.Window, "CostCenters.SelectCostCenter.Title.Label");

                        // Saving happens only after the selection dialog closes, so the chosen id
                        // set by the callback is persisted; single-centre assignments are saved by
                        // the later save calls.
                        this.DbContext.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Queuing needs a supplier, because only existing orders of that supplier are offered.
        /// </summary>
        private bool CanQueuePurchaseOrders()
        {
            return Model.Entity.SupplierId.HasValue && PurchaseRequestModel.CanCreatePurchaseOrder(this.Model.Entity.Id);
        }

        private async void QueuePurchaseOrders()
        {
            // A None result stops the operation and Close also closes this window; any other
            // result goes on.
            ValidationResultItem validationResultItem = await PurchaseValidationHelper.ManageValidation<PurchaseRequest>(this.Window, this.Model.Entity.Id);
            // Any RequiredActionType other than None or Close falls through and the queuing goes
            // ahead.
            switch (validationResultItem.RequiredActionType)
            {
                case RequiredActionType.None:
                    return;

                case RequiredActionType.Close:
                    this.Window.Close();
                    return;

            }
            // A new order search is built on every call, so its filters start empty.
            PurchaseOrdersSearchListViewModel purchaseOrdersSearchListViewModel = new PurchaseOrdersSearchListViewModel(this.Window);

            // The search window is built before the filters are added and before SelectItem is
            // awaited.
            purchaseOrdersSearchListViewModel.SearchListWindow = purchaseOrdersSearchListViewModel.GetSearchListWindow();

            // Missing values become zero, so a request without, for example, a deadline only
            // matches orders whose deadline id is zero.
            int supplierId = Model.Entity.SupplierId ?? default;
            int paymentMethodId = Model.Entity.PaymentMethodId ?? default;
            int transportTypeId = Model.Entity.TransportTypeId ?? default;
            int carriageTypeId = Model.Entity.CarriageTypeId ?? default;
            int deadlineId = Model.Entity.DeadlineId ?? default;
            int currencyId = Model.Entity.CurrencyId ?? default;
            int depositId = Model.Entity.DepositId ?? default;
            // Without a reason the default purchase-order reason is used, so the filter still
            // matches a concrete reason.
            int purchaseOrderReasonId = Model.Entity.PurchaseOrderReasonId ?? PurchaseOrderModel.GetDefaultPurchaseOrderReason(false);
            // Each filter demands exact equality, so only orders matching the request on all eight
            // fields are offered. For example, payment method 2 lists only orders with payment
            // method 2.
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SupplierId == supplierId);
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.PaymentMethodId == paymentMethodId);
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.TransportTypeId == transportTypeId);
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CarriageTypeId == carriageTypeId);
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.DeadlineId == deadlineId);
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CurrencyId == currencyId);
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.DepositId == depositId);
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.PurchaseOrderReasonId == purchaseOrderReasonId);

            // The method resumes here once the user has picked an order or closed the search.
            int purchaseOrderId = await purchaseOrdersSearchListViewModel.SelectItem();

            if (purchaseOrderId.IsNullOrZero())
            {
                return;
            }

            // The order is taken from the rows already loaded in the search list; if it is not
            // among them nothing is queued.
            PurchaseOrder purchaseOrder = purchaseOrdersSearchListViewModel.ModelsList.Where(x => x.Entity.Id == purchaseOrderId).Select(x => x.Entity).FirstOrDefault();

            if (purchaseOrder != null)
            {
                // Both branches run the same steps: queue the request into the chosen order, ask
                // for cost centres when the request has none, and open the order for editing.
                if(purchaseOrder.PurchaseOrderReason.IsSubcontractorWork)
                {
                    // Passing the order id adds the request to that existing order instead of
                    // creating a new one.
                    PurchaseRequestModel.CreateOrQueuePurchaseOrders(new List<int> { this.Model.Entity.Id }, this.DbContext, purchaseOrder.Id);
               
                    // Cost centres are asked per order row only when the request itself carries
                    // none.
                    if (!Model.Entity.CostCenterId.HasValue)
                    {
                        _manageCostCenters(purchaseOrder.Id);
                    }

                    // The order opens through OpenWindow in a maximised edit window, with the
                    // third argument set to true.
                    WindowsManager.OpenWindow(new EditWindow(new PurchaseOrderEdit(null, purchaseOrder.Id, true))
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    }
                , "PurchaseOrders.PurchaseOrderEdit.Title.Label");
                }
                else
                {
                    PurchaseRequestModel.CreateOrQueuePurchaseOrders(new List<int> { this.Model.Entity.Id }, this.DbContext, purchaseOrder.Id);

                    if (!Model.Entity.CostCenterId.HasValue)
                    {
                        _manageCostCenters(purchaseOrder.Id);
                    }

                    WindowsManager.OpenWindow(new EditWindow(new PurchaseOrderEdit(null, purchaseOrder.Id, true))
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    }
                    , "PurchaseOrders.PurchaseOrderEdit.Title.Label");
                }     
            }
        }

        private bool CanCreatePurchaseOrders()
        {
            return PurchaseRequestModel.CanCreatePurchaseOrder(this.Model.Entity.Id);
        }

        private async Task CreatePurchaseOrders()
        {
            // Same validation gate as for queuing: None aborts, Close also closes this window.
            ValidationResultItem validationResultItem = await PurchaseValidationHelper.ManageValidation<PurchaseRequest>(this.Window, this.Model.Entity.Id);
            // The validation gate matches the one in QueuePurchaseOrders.
            switch (validationResultItem.RequiredActionType)
            {
                case RequiredActionType.None:
                    return;

                case RequiredActionType.Close:
                    this.Window.Close();
                    return;
            }

            // Without an order id, new orders are created. Every returned id is processed in turn
            // in the loop below.
            List<int> purchaseOrderIds = PurchaseRequestModel.CreateOrQueuePurchaseOrders(new List<int> { this.Model.Entity.Id }, this.DbContext);

            if (purchaseOrderIds.Any())
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Ordini a Fornitore Creati");

                foreach (int purchaseOrderId in purchaseOrderIds)
                {

                    // The request's cost centre does not change inside the loop, so either every
                    // created order gets the cost-centre step or none does.
                    if (!Model.Entity.CostCenterId.HasValue)
                    {
                        _manageCostCenters(purchaseOrderId);
                    }

                    // The e-mail offer is made only when the setting is on and the supplier has an
                    // active address book entry of the webord type.
                    if (AppSettings.GetValue<bool>("Webord.IsWebordEnabled"))
                    {
                        // An exception anywhere in the e-mail step is caught here. The loop then
                        // still opens the order window below.
                        try
                        {
                            // The order is read from the window's context, where it was just
                            // created.
                            PurchaseOrder purchaseOrder = this.DbContext.PurchaseOrders.Where(x => x.Id == purchaseOrderId).FirstOrDefault();
                            if (purchaseOrder != null)
                            {
                                using (ErpDatabaseContainer con = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                {
                                    // A separate no-tracking context reads the supplier so its
                                    // address books are not attached to the window's context.
                                    Supplier supplier = con.Suppliers.Include("AddressBooks.AddressBookDetails").AsNoTracking().Where(x => x.Id == purchaseOrder.SupplierId).FirstOrDefault();
                                    // Only non-deleted address books are searched, and any detail
                                    // with the webord address type is enough to offer sending.
                                    if (supplier.AddressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Where(x => x.AddressTypeId == AddressBookModel.SupplierWebordTypeId).Any())
                                    {
                                        switch (MessageBox.Show("SEND IT THROUGH EMAIL?", "", MessageBoxButton.YesNo))
                                        {
                                            case MessageBoxResult.Yes:
                                                // The recipients are queried from the supplier's
                                                // address books by webord and e-mail types on the
                                                // separate context. The Mongo connection string is
                                                // null when it is not configured.
                                                if (DynaOrdOutput.SendEmail(purchaseOrder.Id, EmailModel.QueryAddressBooks(x => x.AddressBook.SupplierId == purchaseOrder.SupplierId, AddressBookModel.SupplierWebordTypeId, AddressBookModel.EmailTypeId, con), ConfigurationManager.ConnectionStrings["Mongo"]?.ConnectionString))
                                                {
                                                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Success.Label", "", null));
                                                }
                                                else
                                                {
                                                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Error.Label", "", null));
                                                }
                                                break;
                                            case MessageBoxResult.No:
                                                break;
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Each created order opens in its own maximised edit window, after its
                    // cost-centre and e-mail steps have run.
                    WindowsManager.OpenWindow(new EditWindow(new PurchaseOrderEdit(null, purchaseOrderId, true))
                    {
                        WindowState = WindowState.Maximized,
                        SizeToContent = SizeToContent.Manual
                    }
                    , "PurchaseOrders.PurchaseOrderEdit.Title.Label");
                }
            }
            else
            {
                // An empty id list from the model is treated as a failure and no window opens.
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella creazione degli Ordini a Fornitore");
            }
        }
        #region consumo

        private bool? HasConsumedCreated
        {
            get
            {
                if (_hasConsumedCreated == null)
                {
                    // The result is cached; it is reset to null after the consume window closes so
                    // the check runs again.
                    _hasConsumedCreated = DbContext.ProductTransactionRows.Any(x => !x.IsDeleted && Model.Entity.Id == x.PurchaseRequestId);
                }

                return _hasConsumedCreated;
            }
        }

        private bool CanCreateConsume()
        {
            // Consume needs a configured transaction type code, a deposit, and not both product
            // group and deposit handled by UDC; it is offered only once, while no transaction row
            // points to this request.
            if (string.IsNullOrWhiteSpace(PurchaseRequestModel.ConsumeTransactionTypeCode)) return false;
            // The Product and Deposit navigation properties are read here. A UDC-handled product
            // group with a deposit that is not UDC-handled still allows consume.
            if (!Model.Entity.DepositId.HasValue ||
                (Model.Entity.Product.ProductGroup.IsUdcHandled == true && Model.Entity.Deposit.IsUdcHandled == true)) return false;
            // The getter always fills the cache before returning, so Value is read from a set
            // flag.
            return !HasConsumedCreated.Value;
        }

        /// <summary>
        /// The setter raises a change notification, so bindings can follow the busy state.
        /// </summary>
        public bool IsCreatingConsume
        {
            get { return _isCreatingConsume; }
            set
            {
                _isCreatingConsume = value;
                NotifyPropertyChanged(nameof(IsCreatingConsume));
            }
        }

        private async Task CreateConsume()
        {
            // Guards against a second consume being started while one is being created.
            if (IsCreatingConsume)
            {
                return;
            }

            // Dispatcher.CurrentDispatcher belongs to the calling thread, so this Invoke runs
            // synchronously on that thread.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsCreatingConsume = true;
            });

            // The transaction is built from a one-element list holding this request's id, on the
            // shared DbContext.
            var dynaTransformationProductTransactionModel = PurchaseRequestModel.CreateConsumeProductTransaction(new List<int>() { Model.Entity.Id }, DbContext);

            // A null model means the transaction could not be built; the busy flag is cleared
            // before reporting the error.
            if (dynaTransformationProductTransactionModel == null)
            {

                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsCreatingConsume = false;
                });
                // The failure is reported through a notification alert rather than the snackbar
                // used elsewhere.
                NotificationAlert.NotificationAlertManager.Send(string.Empty, Resources.Default_Notifications_ErrorSaving_Text, Notification.Wpf.NotificationType.Error, "");
                return;
            }

            // The add view receives the same DbContext as this view model, so both work on one set
            // of tracked entities.
            AddWindow addWindow = new AddWindow(new DynaTransformationProductTransactionAdd(null, dynaTransformationProductTransactionModel, DbContext))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            // The window title comes from the consume transaction type. onClosed runs after the
            // add window closes, and _onAddClosing is attached to its closing event.
            WindowsManager.OpenWindow(addWindow, PurchaseRequestModel.ConsumeTransactionType.Description, onClosed: () =>
            {
                // If a transaction row now exists for this request the consume was saved, so the
                // request window is closed as well.
                _hasConsumedCreated = null;

                // Resetting the cache just before this read forces a fresh database check.
                if (HasConsumedCreated.Value)
                {
                    this.Window.Close();
                }
            }, willCloseEvent: _onAddClosing);

            // The busy flag is cleared once the add window has been opened.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsCreatingConsume = false;
            });
        }

        /// <summary>
        /// Closing an add window whose transaction is already stored but not saved is intercepted:
        /// without later movements the user may delete it, otherwise closing is refused with a
        /// message.
        /// </summary>
        private async void _onAddClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The sender is expected to be the AddWindow opened in CreateConsume, with the
            // transformation add view model as its DataContext.
            AddWindow window = sender as AddWindow;
            DynaTransformationProductTransactionAddViewModel context = window.DataContext as DynaTransformationProductTransactionAddViewModel;

            // Nothing was stored yet, or it was saved, so the window may close normally.
            if (context.Model.Entity.Id.IsNullOrZero() || context.IsSaved) return;

            // The handler is async void, so the close is cancelled before the first await.
            // Otherwise the event would finish and the window close before the user answered.
            e.Cancel = true;

            // Later movements on the stored transaction decide whether deleting is offered at all.
            if (!ProductTransactionHelpers.HasLaterMovements(context.Model.Entity.Id))
            {
                MetroDialogSettings settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text", null, null),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text", null, null),
                };

                // The Yes and No texts come from resources and are shown in a dialog over the add
                // window.
                var result = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Messages.CancelAdd.Label", null, null), "", MessageDialogStyle.AffirmativeAndNegative, settings);

                if (result == MessageDialogResult.Affirmative)
                {
                    // The delete runs on the shared DbContext and removes the stored transaction.
                    context.Model.Delete(DbContext);

                    // Both closing handlers are detached so the Close call below does not trigger
                    // this prompt again.
                    window.Closing -= _onAddClosing;
                    window.Closing -= window.DynaWindow_Closing;

                    // With both handlers detached, this Close completes, and CreateConsume's
                    // onClosed callback then runs again.
                    window.Close();
                }
            }
            else
            {
                MetroDialogSettings settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Close.Button.Text", null, null),
                };

                // Only a Close button is offered. The window stays open because e.Cancel was
                // already set.
                var result = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Tooltips.DeleteDisabled.Text", null, null), App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text", null, null), MessageDialogStyle.Affirmative, settings);
            }
        }
        #endregion

        public override bool CanExport()
        {
            // Export is available only when the client PDF template for purchase requests is
            // present.
            return ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + "\\Purchaserequest\\Model\\Body.xml");
        }

        public override async Task Export()
        {
            List<string> files = new List<string>();

            // The list view's export runs on a one-item model list, so single and bulk exports
            // share one path.
            files.AddRange(await PurchaseRequestsViewListViewModel.Export(new List<PurchaseRequestModel> { Model }, this.DbContext, this.Window, false));

            if (files.Any())
            {
                // Only the first produced file is opened.
                System.Diagnostics.Process.Start(files.First());
            }
        }
        /// <summary>
        /// ProductionOrderRow is among the constructor's include paths, so it is loaded together
        /// with the request.
        /// </summary>
        public void OpenOrder() {
            // Opens the production order that owns the request's production order row.
            OrderRowsViewListViewModel.OpenEditWindow(Model.Entity.ProductionOrderRow.ProductionOrderId);
        }

        public override void OpenAttachments(object param)
        {
            // The window is built on this view model's attachments data context.
            AttachmentsWindow attachmentsWindow = new AttachmentsWindow(this.AttachmentsViewModelDataContext);

            // The callback runs when the attachments window closes.
            WindowsManager.OpenWindowDialogNoDispose(attachmentsWindow, App.Resources.GetByKey("Default.Tooltips.Attachments.Text", null, null), () =>
            {
                // Attachment and note changes are saved straight away only when the screen is
                // opened in view mode; in edit mode they wait for the normal save.
                if (this.IsOpenedInView)
                {
                    this.DbContext.SaveChanges();
                }
            });
        }

        /// <summary>
        /// This mirrors OpenAttachments for notes, including the save on close only in view mode.
        /// </summary>
        public override void OpenNotes(object param)
        {
            NotesWindow notesWindow = new NotesWindow(this.NotesViewModelDataContext);

            WindowsManager.OpenWindowDialogNoDispose(notesWindow, App.Resources.GetByKey("Default.Tooltips.Notes.Text", null, null),
                () =>
                {
                    if (this.IsOpenedInView)
                    {
                        this.DbContext.SaveChanges();
                    }
                });
        }

        #endregion Metodi
    }
}
