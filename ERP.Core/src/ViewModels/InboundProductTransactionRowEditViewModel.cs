/*
 * Drives the edit dialog for one inbound product transaction row: it builds lookup and search
 * lists on demand, keeps main, alternative and invoice quantities and prices in step while the
 * user edits, and writes the row and its pallets through the shared App.DatabaseContext. The
 * constructor attaches one handler, OnModelOrEntityPropertyChanged, to both the model and its
 * entity. That handler first copies data from a chosen purchase order row, production order row,
 * delivery or product, then runs a guarded cascade of unit conversions. Two alignment flags record
 * whether the invoice quantity and price still match the values of their unit, and when invoicing
 * is enabled the cascade updates invoice values only while they do. SaveAsync closes the dialog,
 * deletes pallets removed in the editor and saves twice so that new pallets get ids and SSCC
 * codes, while CancelAsync rolls back every pending change in the shared context and reloads the
 * row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.Logs;
using ERP.Domain.Utilities.MathExtensions;
using Microsoft.Win32;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edits a ProductTransactionRowModel wrapping a ProductTransactionRow. Several members cast
    /// SourceEditableListViewModel to ProductTransactionRowsEditableListViewModel to read its
    /// transaction type, its saving state and its parent transaction model.
    /// </summary>
    public class InboundProductTransactionRowEditViewModel : BaseEditViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {

        #region Properties

        #region Commands
        private DelegateCommand _showPalletsListCommand;
        /// <summary>
        /// The command is created on first read and then cached, so every binding gets the same
        /// instance. Executing it toggles the visibility of the pallets list.
        /// </summary>
        public DelegateCommand ShowPalletsListCommand
        {
            get
            {
                if (_showPalletsListCommand == null)
                {
                    _showPalletsListCommand = new DelegateCommand(param => ShowPalletsList());
                }

                return _showPalletsListCommand;
            }
        }

        private DelegateCommand _clearExternalCodesCommand;
        /// <summary>
        /// The command is created lazily and cached. It ignores its parameter and passes the work
        /// to the model's ClearExternalCodes.
        /// </summary>
        public DelegateCommand ClearExternalCodesCommand
        {
            get
            {
                if (_clearExternalCodesCommand == null)
                {
                    _clearExternalCodesCommand = new DelegateCommand(param => ClearExternalCodes());
                }

                return _clearExternalCodesCommand;
            }
        }

        private DelegateCommand _selectPalletsViewModeCommand;
        /// <summary>
        /// Unlike the other commands, this one forwards its command parameter, which
        /// SelectPalletsViewMode compares with "Icon" and "List".
        /// </summary>
        public DelegateCommand SelectPalletsViewModeCommand
        {
            get
            {
                if (_selectPalletsViewModeCommand == null)
                {
                    _selectPalletsViewModeCommand = new DelegateCommand(param => SelectPalletsViewMode(param));
                }

                return _selectPalletsViewModeCommand;
            }
        }
        #endregion Commands

        /// <summary>
        /// The setting is read again on every get, so a changed application setting is picked up
        /// the next time a price field binds to it.
        /// </summary>
        public int PriceDecimalsNumber
        {
            get
            {
                return AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");
            }
        }

        public bool IsAlternativeQuantityColumnUsable
        {
            get
            {
                // The alternative column applies only when both units are set (non-zero) and
                // different from each other.
                return Model.Entity.MainMeasureUnitId != Model.Entity.AlternativeMeasureUnitId && Model.Entity.AlternativeMeasureUnitId != 0 && Model.Entity.MainMeasureUnitId != 0;
            }
        }

        public string AlternativeQuantityColumnWidth
        {
            get
            {
                // The values are column widths given as text; 0 hides the alternative quantity
                // column.
                return IsAlternativeQuantityColumnUsable ? "125" : "0";
            }
        }

        /// <summary>
        /// Invoicing counts as available for every transaction type whose invoicing id differs from
        /// the configured id held in _notReferredId. The getter needs ProductTransaction and its
        /// TransactionType to be loaded on the entity.
        /// </summary>
        public bool IsInvoiceAvailable
        {
            get
            {
                return Model.Entity.ProductTransaction.TransactionType.InvoicingId != _notReferredId;
            }
        }

        /// <summary>
        /// The field initializer reads the configured invoicing id once, when the instance is
        /// created, and IsInvoiceAvailable compares against it from then on.
        /// </summary>
        private int _notReferredId { get; set; } = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:NotMenaged");

        /// <summary>
        /// Flag guards the auto-calculation block of OnModelOrEntityPropertyChanged against
        /// re-entry. It is true while that block runs, so property changes made by the block skip
        /// the block but still pass through the name-matched copying sections above it.
        /// </summary>
        private bool Flag { get; set; }

        private bool _isInvoiceQuantityAligned;
        /// <summary>
        /// The setter raises a change every time, even when the value does not change. The value is
        /// written only by UpdateIsInvoiceQuantityAligned and is read by the MainQuantity and
        /// AlternativeQuantity cascades.
        /// </summary>
        public bool IsInvoiceQuantityAligned
        {
            get
            {
                return _isInvoiceQuantityAligned;
            }

            set
            {
                _isInvoiceQuantityAligned = value;

                NotifyPropertyChanged("IsInvoiceQuantityAligned");
            }
        }

        private bool _isInvoiceValuePerUnitAligned;
        /// <summary>
        /// This is the price counterpart of IsInvoiceQuantityAligned. It is written by
        /// UpdateIsInvoiceValuePerUnitAligned and read by the ValuePerUnit and
        /// AlternativeValuePerUnit cascades.
        /// </summary>
        public bool IsInvoiceValuePerUnitAligned
        {
            get
            {
                return _isInvoiceValuePerUnitAligned;
            }

            set
            {
                _isInvoiceValuePerUnitAligned = value;

                NotifyPropertyChanged("IsInvoiceValuePerUnitAligned");
            }
        }

        private bool _isProductionOrderRowsSearchListEnabled;
        /// <summary>
        /// This flag is set in the PurchaseOrderRowId branch of the change handler: first from the
        /// transaction type, then false when the chosen purchase order row already fixes the
        /// production order row.
        /// </summary>
        public bool IsProductionOrderRowsSearchListEnabled
        {
            get
            {
                return _isProductionOrderRowsSearchListEnabled;
            }

            set
            {
                _isProductionOrderRowsSearchListEnabled = value;

                NotifyPropertyChanged("IsProductionOrderRowsSearchListEnabled");
            }
        }


        private CertificationsEditableListViewModel _certificationsEditableListViewModel;
        /// <summary>
        /// The certifications list is built on first read with a false constructor argument. It has
        /// no setter, so it stays the same instance for the life of the dialog.
        /// </summary>
        public CertificationsEditableListViewModel CertificationsEditableListViewModel
        {
            get
            {
                if (_certificationsEditableListViewModel == null)
                {
                    _certificationsEditableListViewModel = new CertificationsEditableListViewModel(false);
                }

                return _certificationsEditableListViewModel;
            }
        }

        private DynaDepositsEditableListViewModel _depositsEditableListViewModel { get; set; }
        /// <summary>
        /// The deposits list is built lazily. The setter lets the whole list be replaced and raises
        /// a change so the view rebinds.
        /// </summary>
        public DynaDepositsEditableListViewModel DepositsEditableListViewModel
        {
            get
            {
                if (_depositsEditableListViewModel == null)
                {
                    _depositsEditableListViewModel = new DynaDepositsEditableListViewModel(false);
                }

                return _depositsEditableListViewModel;
            }

            set
            {
                _depositsEditableListViewModel = value;

                NotifyPropertyChanged("DepositsEditableListViewModel");
            }
        }

        private ProductGroupsEditableListViewModel _productGroupsEditableListViewModel { get; set; }
        /// <summary>
        /// The first read also sets the product search filter's group to the current product's
        /// group. This reads ProductsSearchListViewModel, which builds that search list if it does
        /// not exist yet, and it needs Model.Entity.Product to be loaded.
        /// </summary>
        public ProductGroupsEditableListViewModel ProductGroupsEditableListViewModel
        {
            get
            {
                if (_productGroupsEditableListViewModel == null)
                {
                    _productGroupsEditableListViewModel = new ProductGroupsEditableListViewModel(false);

                    ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductGroupId = Model.Entity.Product.ProductGroupId;
                }

                return _productGroupsEditableListViewModel;
            }

            set
            {
                _productGroupsEditableListViewModel = value;

                NotifyPropertyChanged("ProductGroupsEditableListViewModel");
            }
        }

        private ProductCategoriesEditableListViewModel _productCategoriesEditableListViewModel { get; set; }
        /// <summary>
        /// The product categories list is built lazily on first read. The setter replaces it and
        /// raises a change.
        /// </summary>
        public ProductCategoriesEditableListViewModel ProductCategoriesEditableListViewModel
        {
            get
            {
                if (_productCategoriesEditableListViewModel == null)
                {
                    _productCategoriesEditableListViewModel = new ProductCategoriesEditableListViewModel(false);
                }

                return _productCategoriesEditableListViewModel;
            }

            set
            {
                _productCategoriesEditableListViewModel = value;

                NotifyPropertyChanged("ProductCategoriesEditableListViewModel");
            }
        }

        private MeasureUnitsEditableListViewModel _measureUnitsEditableListViewModel { get; set; }
        /// <summary>
        /// On first read the list is limited to the current product's main and alternative units.
        /// The ProductId branch of the change handler replaces the whole list through the setter
        /// when the product changes.
        /// </summary>
        public MeasureUnitsEditableListViewModel MeasureUnitsEditableListViewModel
        {
            get
            {
                if (_measureUnitsEditableListViewModel == null)
                {
                    _measureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel(false);

                    // The lambda captures this and reads Model.Entity.Product when the query is
                    // built, not when the filter is added.
                    _measureUnitsEditableListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.Id == Model.Entity.Product.MainMeasureUnitId || x.Id == Model.Entity.Product.AlternativeMeasureUnitId);

                    // BuildListAsync is started without awaiting it, so the getter returns at once
                    // and the list fills in later.
                    _measureUnitsEditableListViewModel.BuildListAsync(MeasureUnitsEditableListViewModel.ModelBuilder);
                }

                return _measureUnitsEditableListViewModel;
            }

            set
            {
                _measureUnitsEditableListViewModel = value;

                NotifyPropertyChanged("MeasureUnitsEditableListViewModel");
            }
        }

        private VatsEditableListViewModel _vatsEditableListViewModel { get; set; }
        /// <summary>
        /// The VAT list is built lazily on first read. The setter replaces it and raises a change.
        /// </summary>
        public VatsEditableListViewModel VatsEditableListViewModel
        {
            get
            {
                if (_vatsEditableListViewModel == null)
                {
                    _vatsEditableListViewModel = new VatsEditableListViewModel(false);
                }

                return _vatsEditableListViewModel;
            }

            set
            {
                _vatsEditableListViewModel = value;

                NotifyPropertyChanged("VatsEditableListViewModel");
            }
        }

        private ConaiCodificationsEditableListViewModel _conaiCodificationsEditableListViewModel { get; set; }
        /// <summary>
        /// The codifications list is built lazily on first read. The setter replaces it and raises
        /// a change.
        /// </summary>
        public ConaiCodificationsEditableListViewModel ConaiCodificationsEditableListViewModel
        {
            get
            {
                if (_conaiCodificationsEditableListViewModel == null)
                {
                    _conaiCodificationsEditableListViewModel = new ConaiCodificationsEditableListViewModel(false);
                }

                return _conaiCodificationsEditableListViewModel;
            }

            set
            {
                _conaiCodificationsEditableListViewModel = value;

                NotifyPropertyChanged("ConaiCodificationsEditableListViewModel");
            }
        }

        private TransactionTypeModel _transactionTypeModel { get; set; }
        /// <summary>
        /// The transaction type is resolved once and cached. The parent list's transaction type is
        /// preferred. Otherwise the row's transaction is read, if it is not yet loaded, and its
        /// TransactionTypeId is looked up in the database.
        /// </summary>
        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                {
                    if ((SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).TransactionTypeModel != null)
                    {
                        _transactionTypeModel = (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).TransactionTypeModel;
                    }
                    else
                    {
                        if (Model.Entity.ProductTransaction == null)
                        {
                            // The transaction is loaded from the database only when the parent
                            // list has no transaction type and the navigation property is not yet
                            // loaded.
                            Model.Entity.ProductTransaction = App.DatabaseContext.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).First();
                        }

                        // First throws when no transaction type has that id, so the transaction
                        // must already exist with a valid type.
                        _transactionTypeModel = new TransactionTypeModel(App.DatabaseContext.TransactionTypes.Where(x => x.Id == Model.Entity.ProductTransaction.TransactionTypeId).First());
                    }

                }

                return _transactionTypeModel;
            }

            set
            {
                _transactionTypeModel = value;

                NotifyPropertyChanged("TransactionTypeModel");
            }
        }

        public ObservableCollection<MeasureUnit> _invoiceMeasureUnits;
        /// <summary>
        /// The returned collection is always the same instance, which is updated in place so a
        /// bound combo box keeps its items source. Raising a change for this property makes the
        /// view read it again and run the rebuild below.
        /// </summary>
        public ObservableCollection<MeasureUnit> InvoiceMeasureUnits
        {
            get
            {
                if (_invoiceMeasureUnits == null)
                {
                    _invoiceMeasureUnits = new ObservableCollection<MeasureUnit>();
                }

                // This getter queries the database and rebuilds the list on every read. It is
                // raised after a unit changes so that the invoice unit combo box follows the
                // product's units.
                if (Model.Entity.MainMeasureUnitId != 0)
                {
                    // Each read looks the unit up by id. First throws when the id is missing from
                    // MeasureUnits.
                    MeasureUnit mainMeasureUnitId = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.MainMeasureUnitId).First();

                    // Contains prevents the same unit from being added again on later reads of the
                    // getter.
                    if (!_invoiceMeasureUnits.Contains(mainMeasureUnitId))
                    {
                        _invoiceMeasureUnits.Add(mainMeasureUnitId);
                    }
                }

                if (Model.Entity.AlternativeMeasureUnitId != 0)
                {
                    MeasureUnit alternativeMeasureUnitId = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.AlternativeMeasureUnitId).First();

                    if (!_invoiceMeasureUnits.Contains(alternativeMeasureUnitId))
                    {
                        _invoiceMeasureUnits.Add(alternativeMeasureUnitId);
                    }
                }

                // Units that are no longer the row's main or alternative unit are removed.
                // Removing at index i shifts the next item down, so two consecutive stale entries
                // are not both removed in one pass.
                for (int i = 0; i < _invoiceMeasureUnits.Count(); i++)
                {
                    if (_invoiceMeasureUnits[i].Id != Model.Entity.MainMeasureUnitId && _invoiceMeasureUnits[i].Id != Model.Entity.AlternativeMeasureUnitId)
                    {
                        _invoiceMeasureUnits.RemoveAt(i);
                    }
                }

                // When the main and alternative unit are the same record, both checks above may
                // have added it. In that case the second entry is dropped so that the unit appears
                // only once.
                if (_invoiceMeasureUnits.Count == 2 && _invoiceMeasureUnits[0].GetHashCode() == _invoiceMeasureUnits[1].GetHashCode())
                {
                    _invoiceMeasureUnits.RemoveAt(1);
                }

                // The alternative column depends on the same two unit ids, so its visibility and
                // width are refreshed each time the unit list is read.
                NotifyPropertyChanged("IsAlternativeQuantityColumnUsable");
                NotifyPropertyChanged("AlternativeQuantityColumnWidth");

                return _invoiceMeasureUnits;
            }
        }

        /// <summary>
        /// Unlike PurchaseOrderRowPaymentMethodAlert, this getter opens a separate short-lived
        /// context with AsNoTracking. It therefore compares the saved purchase order with the saved
        /// transaction and ignores unsaved edits in App.DatabaseContext. It is true only when both
        /// the payment method and the deadline are equal.
        /// </summary>
        public bool IsPaymentMethodMatching
        {
            get
            {
                // Rows without a purchase order row always count as matching.
                if (Model.Entity.PurchaseOrderRowId.IsNullOrZero())
                {
                    return true;
                }

                using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    PurchaseOrderRow purchaseOrderRow = databaseContext.PurchaseOrderRows.Include(x => x.PurchaseOrder).Where(x => x.Id == Model.Entity.PurchaseOrderRowId).AsNoTracking().FirstOrDefault();

                    ProductTransaction actualProductTransaction = databaseContext.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().FirstOrDefault();

                    return purchaseOrderRow.PurchaseOrder.PaymentMethodId == actualProductTransaction.PaymentMethodId && purchaseOrderRow.PurchaseOrder.DeadlineId == actualProductTransaction.DeadlineId;
                }
            }
        }

        /// <summary>
        /// The result has the form "Code - Description": code "A1" with description "Shelf" gives
        /// "A1 - Shelf". It is an empty string when no location matches Model.DepositLocationId,
        /// which includes an id of 0.
        /// </summary>
        public string DepositLocationDescription
        {
            get
            {
                DepositLocation depositsLocation = App.DatabaseContext.DepositLocations.FirstOrDefault(x => x.Id == Model.DepositLocationId);

                if (depositsLocation == null)
                {
                    return "";
                }

                return depositsLocation.Code + " - " + depositsLocation.Description;
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        /// <summary>
        /// The product search is built lazily, with the current product preselected and the dialog
        /// window as its owner.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);

                    // Product groups 0 and null both mean that products are not filtered by group.
                    // The expression reads FilterModelProductGroupId each time, so it follows
                    // later filter changes.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => this.FilterModelProductGroupId == 0 || this.FilterModelProductGroupId == null || x.ProductGroupId == this.FilterModelProductGroupId);

                    // Selecting a product moves the group filter to that product's group. Because
                    // the where expression reads the group through FilterModelProductGroupId,
                    // later queries are narrowed to that group.
                    _productsSearchListViewModel.OnSelectedModelChanged += productModel =>
                    {
                        if (productModel != null)
                        {
                            (ProductsSearchListViewModel.FilterViewModel.FilterModel as ProductFilterModel).ProductGroupId = productModel.Entity.ProductGroupId;
                        }
                    };
                }

                return _productsSearchListViewModel;
            }
        }
        /// <summary>
        /// This reads the backing field and not the property, so it works only after
        /// ProductsSearchListViewModel has been built. The where expression added there is what
        /// reads it.
        /// </summary>
        public int? FilterModelProductGroupId
        {
            get
            {
                return (_productsSearchListViewModel.FilterViewModel.FilterModel as ProductFilterModel).ProductGroupId;
            }
        }

        private ProductsSearchListViewModel _linkedProductsSearchListViewModel;
        /// <summary>
        /// The linked product search starts on the linked product, or on 0 when none is set. A
        /// handler on its filter entity reruns the search whenever the group filter changes.
        /// </summary>
        public ProductsSearchListViewModel LinkedProductsSearchListViewModel
        {
            get
            {
                if (_linkedProductsSearchListViewModel == null)
                {
                    _linkedProductsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.LinkedProductId.GetValueOrDefault(), Window);
                    _linkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.PropertyChanged += _onLinkedProductPropertyChanged;
                }

                return _linkedProductsSearchListViewModel;
            }

            set
            {
                _linkedProductsSearchListViewModel = value;

                NotifyPropertyChanged("LinkedProductsSearchListViewModel");
            }
        }
        /// <summary>
        /// Only ProductGroupId changes trigger a new filter. The LinkedProductId branch of the
        /// change handler detaches this handler while it changes the group itself.
        /// </summary>
        private void _onLinkedProductPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ProductGroupId")
            {
                this.LinkedProductsSearchListViewModel.Filter(false);
            }
        }

        private PurchaseOrderRowsSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        /// <summary>
        /// On first read, the purchase order rows search is filtered by the transaction's supplier.
        /// A placeholder PurchaseOrder on the filter entity carries the supplier id, which is 0
        /// when the transaction has no supplier.
        /// </summary>
        public PurchaseOrderRowsSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    _purchaseOrderRowsSearchListViewModel = new PurchaseOrderRowsSearchListViewModel(Model.Entity.PurchaseOrderRowId.GetValueOrDefault(), Window);
                    _purchaseOrderRowsSearchListViewModel.FilterViewModel.FilterModel.Entity.PurchaseOrder = new PurchaseOrder() { SupplierId = Model.Entity.ProductTransaction.SupplierId.GetValueOrDefault() };
                    // Only purchase order rows that are not closed are offered, filtered by the
                    // transaction's supplier.
                    _purchaseOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.IsClosed == false);
                }

                return _purchaseOrderRowsSearchListViewModel;
            }
        }

        /// <summary>
        /// This compares the in-memory navigation properties, so it reflects unsaved values. It
        /// needs PurchaseOrderRow, its PurchaseOrder and ProductTransaction to be loaded. The
        /// PurchaseOrderRowId branch raises a change for it after copying the row.
        /// </summary>
        public bool PurchaseOrderRowPaymentMethodAlert
        {
            get
            {
                return Model.Entity.PurchaseOrderRow.PurchaseOrder.PaymentMethodId == Model.Entity.ProductTransaction.PaymentMethodId && Model.Entity.PurchaseOrderRow.PurchaseOrder.DeadlineId == Model.Entity.ProductTransaction.DeadlineId;
            }
        }

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        /// <summary>
        /// The production order rows search is built on first read. The customer filter below is
        /// decided once at that moment, from the saved transaction.
        /// </summary>
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Model.Entity.ProductionOrderRowId.GetValueOrDefault(), Window);

                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // A separate context with AsNoTracking reads the saved transaction, so an
                        // unsaved customer change in App.DatabaseContext is not used for the
                        // filter.
                        ProductTransaction productTransaction = databaseContext.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().FirstOrDefault();

                        if (productTransaction != null && !productTransaction.CustomerId.IsNullOrZero())
                        {
                            // Production order rows are limited to the transaction's customer, but
                            // only when the transaction has one.
                            _productionOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.Order.CustomerId == (productTransaction.CustomerId ?? default(int)));
                        }
                    }
                }

                return _productionOrderRowsSearchListViewModel;
            }
        }

        private DeliveriesSearchListViewModel _deliveriesSearchListViewModel;
        /// <summary>
        /// The deliveries search is filtered by the transaction's customer. The customer id is
        /// placed on a placeholder SalesOrderRow and Order on the filter entity, and is 0 when the
        /// transaction has no customer.
        /// </summary>
        public DeliveriesSearchListViewModel DeliveriesSearchListViewModel
        {
            get
            {
                if (_deliveriesSearchListViewModel == null)
                {
                    _deliveriesSearchListViewModel = new DeliveriesSearchListViewModel(Model.Entity.DeliveryId.GetValueOrDefault(), Window);

                    _deliveriesSearchListViewModel.FilterViewModel.FilterModel.Entity.SalesOrderRow = new SalesOrderRow() { Order = new Order() { CustomerId = Model.Entity.ProductTransaction.CustomerId.GetValueOrDefault() } };
                }

                return _deliveriesSearchListViewModel;
            }

            set
            {
                _deliveriesSearchListViewModel = value;

                NotifyPropertyChanged("DeliveriesSearchListViewModel");
            }
        }

        private CostCentersSearchListViewModel _costCentersSearchListViewModel;
        /// <summary>
        /// The cost centers search is built lazily, with the row's cost center, or 0, preselected.
        /// </summary>
        public CostCentersSearchListViewModel CostCentersSearchListViewModel
        {
            get
            {
                if (_costCentersSearchListViewModel == null)
                {
                    _costCentersSearchListViewModel = new CostCentersSearchListViewModel(Model.Entity.CostCenterId.GetValueOrDefault(), Window);
                }

                return _costCentersSearchListViewModel;
            }
        }

        #endregion Properties

        #region ViewModels

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="editableListViewModel"></param>
        /// <param name="entityModel"></param>
        public InboundProductTransactionRowEditViewModel(IEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> editableListViewModel, ProductTransactionRowModel entityModel)
            : base(editableListViewModel, entityModel)
        {
            // InitializeViewModel runs before any handler is attached, so nothing it changes on
            // the model reaches OnModelOrEntityPropertyChanged.
            InitializeViewModel();

            // IsConstructorRunning is kept true while handlers and pallet data are wired up, and
            // is only reset after the pallet list and deposit location are set.
            Model.IsConstructorRunning = true;
            // The model's pallets list is cleared here. The loop below then reads it again through
            // the same model property.
            Model.InboundProductTransactionRowPalletsEditableListViewModel = null;

            // The same handler is attached to both objects because the properties it reacts to are
            // split between them. For example, AlternativeValuePerUnit and DepositLocationId are
            // on the model, while the quantities and ids are on the entity. The handler tells
            // events apart only by property name.
            Model.PropertyChanged += OnModelOrEntityPropertyChanged;
            Model.Entity.PropertyChanged += OnModelOrEntityPropertyChanged;
            // CancelAsync calls UnsetPropertyChangedEvents, the counterpart of this call, before
            // it rolls back the context.
            Model.SetPropertyChangedEvents();

            if (Model.IsUdcHandled)
            {
                // Handlers are attached only to pallets without later movements; the others are
                // not recalculated by the model.
                foreach (ProductTransactionRowPalletModel model in Model.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => !x.HasLaterMovements))
                {
                    model.Entity.Pallet.PropertyChanged += Model.OnPalletPropertyChanged;
                    model.Entity.PropertyChanged += Model.OnProductTransactionRowPalletPropertyChanged;
                }
                Model.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList.CollectionChanged += Model.OnInboundCollectionChanged;

                // The row's deposit location is taken from its first pallet.
                // AssignDepositLocationId is turned off first, so that setting it here is not
                // pushed back onto every pallet.
                if (Model.Entity.ProductTransactionRowPallets.Count > 0)
                {
                    Model.AssignDepositLocationId = false;
                    Model.DepositLocationId = Model.Entity.ProductTransactionRowPallets.First().Pallet.DepositLocationId.GetValueOrDefault();
                }
            }

            // Null discounts are replaced with zero before editing starts. SaveAsync repeats this
            // before saving.
            Model.SetDiscountsToZeroIfNull();

            // The pallets list always opens in icon mode. SelectPalletsViewMode switches it later.
            Model.IsPalletsListIconsModeSelected = true;

            Model.IsConstructorRunning = false;

            if (Model.IsUdcHandled)
            {
                // This is set after IsConstructorRunning is cleared, so the pallet total starts
                // equal to the saved main quantity and CanSave passes for an unchanged row.
                Model.TotalPalletQuantity = Model.Entity.MainQuantity;
            }

            // The flags start from the saved values. For example, an invoice unit equal to the
            // main unit, with invoice quantity 10 and main quantity 10, gives true, so the next
            // quantity edit keeps the invoice quantity in step. Without this both flags would stay
            // false until the first edit.
            UpdateIsInvoiceQuantityAligned();
            UpdateIsInvoiceValuePerUnitAligned();

            // The parent list is told to recolour this row once the model is fully set up.
            Model.NotifyPropertyChanged("ForegroundColor");
        }

        /// <summary>
        /// The handler has two phases. The first is a series of name-matched branches that copy
        /// data from a purchase order row, production order row, delivery, product or linked
        /// product, and these run for every event. The second is the auto-calculation block guarded
        /// by Flag. Assignments made in the first phase raise further events that re-enter this
        /// method, so one selection can set off several branches in turn.
        /// </summary>
        public void OnModelOrEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PurchaseOrderRowId" && !Model.Entity.PurchaseOrderRowId.IsNullOrZero())
            {
                // FirstOrDefault uses the tracked shared context, so the returned row is the same
                // tracked entity that SaveAsync later closes.
                PurchaseOrderRow purchaseOrderRow = App.DatabaseContext.PurchaseOrderRows.FirstOrDefault(x => x.Id == Model.Entity.PurchaseOrderRowId);

                // The production order search starts enabled or disabled according to the
                // transaction type. The block below may then disable it.
                IsProductionOrderRowsSearchListEnabled = (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).TransactionTypeModel.Entity.IsProductionOrderReference;

                // A purchase order row bound to a production order forces that production order
                // row onto this row, and the production order search is locked.
                if (purchaseOrderRow.ProductionOrderRowId != 0 && purchaseOrderRow.ProductionOrderRowId != null)
                {
                    if (purchaseOrderRow.ProductionOrderRow == null)
                    {
                        // The navigation property is loaded on demand when it is null.
                        purchaseOrderRow.ProductionOrderRow = App.DatabaseContext.ProductionOrderRows.Where(entity => entity.Id == purchaseOrderRow.ProductionOrderRowId).First();
                    }

                    // Setting ProductionOrderRowId re-enters this handler and runs the
                    // ProductionOrderRowId branch, which sets the product and the discounts from
                    // the production order row. The purchase order values copied below come later
                    // and overwrite them.
                    Model.Entity.ProductionOrderRowId = purchaseOrderRow.ProductionOrderRowId;
                    IsProductionOrderRowsSearchListEnabled = false;
                }

                // The query runs against the database, so only saved, non-deleted rows that
                // reference this purchase order row count. This row counts only if it was already
                // saved with this reference.
                bool quantityDeducted = App.DatabaseContext.ProductTransactionRows.Any(x => x.PurchaseOrderRowId == purchaseOrderRow.Id && !x.IsDeleted);

                // The product is set first because re-entering through the ProductId branch resets
                // descriptions, dimensions, units, quantity and price from the product master. The
                // purchase order values assigned afterwards are the ones that remain.
                Model.Entity.ProductId = purchaseOrderRow.ProductId;
                // The product search selection is moved to match the product that was just copied.
                this.ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);
                Model.Entity.CertificationId = purchaseOrderRow.CertificationId;
                Model.Entity.Description1 = purchaseOrderRow.Description1;
                Model.Entity.Description2 = purchaseOrderRow.Description2;
                Model.Entity.Description3 = purchaseOrderRow.Description3;
                Model.Entity.Dimension1 = purchaseOrderRow.Dimension1;
                Model.Entity.Dimension2 = purchaseOrderRow.Dimension2;
                Model.Entity.Dimension3 = purchaseOrderRow.Dimension3;

                // The handlers are detached while the quantities and prices are copied, so the
                // auto-calculation block does not convert MainQuantity into AlternativeQuantity
                // and overwrite the value taken from the purchase order row. They are reattached
                // before the discounts are set.
                Model.PropertyChanged -= OnModelOrEntityPropertyChanged;
                Model.Entity.PropertyChanged -= OnModelOrEntityPropertyChanged;

                // With the handlers detached, changing the main unit does not run the
                // MainMeasureUnitId cascade, so the quantities copied next are not converted.
                Model.Entity.MainMeasureUnitId = purchaseOrderRow.MainMeasureUnitId;
                // The quantity proposed is what remains open on the purchase order row: ordered
                // quantity minus the sum of all non-deleted transaction rows already linked to it.
                // For example, 100 ordered with 30 and 45 already received gives 25; a negative
                // remainder is clamped to 0 on the next line.
                Model.Entity.MainQuantity = quantityDeducted ? purchaseOrderRow.MainQuantity - App.DatabaseContext.ProductTransactionRows.Where(x => x.PurchaseOrderRowId == purchaseOrderRow.Id && !x.IsDeleted).Sum(x => x.MainQuantity) : purchaseOrderRow.MainQuantity;
                Model.Entity.MainQuantity = Model.Entity.MainQuantity > 0 ? Model.Entity.MainQuantity : 0;
                Model.Entity.ValuePerUnit = purchaseOrderRow.ValuePerUnit;
                Model.Entity.AlternativeMeasureUnitId = purchaseOrderRow.AlternativeMeasureUnitId;
                // The alternative quantity follows the same remaining-quantity rule as the main
                // quantity. For example, 40 ordered with 15 already received gives 25, and a
                // negative result is clamped to 0.
                Model.Entity.AlternativeQuantity = quantityDeducted ? purchaseOrderRow.AlternativeQuantity - App.DatabaseContext.ProductTransactionRows.Where(x => x.PurchaseOrderRowId == purchaseOrderRow.Id && !x.IsDeleted).Sum(x => x.AlternativeQuantity) : purchaseOrderRow.AlternativeQuantity;
                Model.Entity.AlternativeQuantity = Model.Entity.AlternativeQuantity > 0 ? Model.Entity.AlternativeQuantity : 0;
                // Derived so that both units describe the same row total. For example,
                // ValuePerUnit 2.00 with MainQuantity 50 and AlternativeQuantity 20 gives 2.00 *
                // 50 / 20 = 5.00 per alternative unit. A zero alternative quantity yields 0
                // instead of dividing by zero.
                Model.AlternativeValuePerUnit = (Model.Entity.AlternativeQuantity != 0) ? (Model.Entity.ValuePerUnit * Model.Entity.MainQuantity) / Model.Entity.AlternativeQuantity : 0;

                Model.Entity.InvoiceMeasureUnitId = purchaseOrderRow.InvoiceMeasureUnitId;
                // The invoice quantity uses the same rule. For example, 100 ordered with 120
                // already invoiced gives -20, which the next line clamps to 0.
                Model.Entity.InvoiceQuantity = quantityDeducted ? purchaseOrderRow.InvoiceQuantity - App.DatabaseContext.ProductTransactionRows.Where(x => x.PurchaseOrderRowId == purchaseOrderRow.Id && !x.IsDeleted).Sum(x => x.InvoiceQuantity) : purchaseOrderRow.InvoiceQuantity;
                Model.Entity.InvoiceQuantity = Model.Entity.InvoiceQuantity > 0 ? Model.Entity.InvoiceQuantity : 0;
                Model.Entity.InvoiceValuePerUnit = purchaseOrderRow.InvoiceValuePerUnit;

                // The handlers are attached again here, so the discount assignments and any later
                // user edits go through the handler as usual.
                Model.PropertyChanged += OnModelOrEntityPropertyChanged;
                Model.Entity.PropertyChanged += OnModelOrEntityPropertyChanged;

                Model.Entity.Discount1 = purchaseOrderRow.Discount1;
                Model.Entity.Discount2 = purchaseOrderRow.Discount2;

                // Raising "Entity" makes the view rebind every field of the entity, including
                // those set while the handlers were detached.
                Model.NotifyPropertyChanged("Entity");
                NotifyPropertyChanged("PurchaseOrderRowPaymentMethodAlert");

                // The flags are recomputed because the invoice values were copied without passing
                // through the cascade that normally updates them.
                UpdateIsInvoiceQuantityAligned();
                UpdateIsInvoiceValuePerUnitAligned();
            }

            if (e.PropertyName == "ProductionOrderRowId" && !Model.Entity.ProductionOrderRowId.IsNullOrZero())
            {
                // First throws when the id does not exist, so a non-zero ProductionOrderRowId must
                // refer to an existing row.
                ProductionOrderRow productionOrderRow = App.DatabaseContext.ProductionOrderRows.First(x => x.Id == Model.Entity.ProductionOrderRowId);

                // Setting ProductId re-enters the handler and resets the row from the product
                // master. Only the product and the discounts come from the production order row.
                Model.Entity.ProductId = productionOrderRow.ProductId;
                this.ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);
                Model.Entity.Discount1 = productionOrderRow.Discount1;
                Model.Entity.Discount2 = productionOrderRow.Discount2;

                Model.NotifyPropertyChanged("Entity");
            }

            if (e.PropertyName == "DeliveryId" && !Model.Entity.DeliveryId.IsNullOrZero())
            {
                // The delivery supplies product, certification, quantity, price and invoice unit.
                // Its SalesOrderRow is read through the navigation property.
                Delivery vendorDelivery = App.DatabaseContext.Deliveries.FirstOrDefault(x => x.Id == Model.Entity.DeliveryId);

                Model.Entity.ProductId = vendorDelivery.SalesOrderRow.ProductId;
                this.ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);
                Model.Entity.CertificationId = vendorDelivery.SalesOrderRow.CertificationId;
                // Setting MainQuantity runs the MainQuantity cascade, when Flag is not set, which
                // converts the quantity into the alternative unit and may update the invoice
                // quantity.
                Model.Entity.MainQuantity = (decimal)vendorDelivery.ShippingQuantity;
                // The delivery price is used when it is set and non-zero. Otherwise the price of
                // the sales order row is used.
                Model.Entity.ValuePerUnit = vendorDelivery.Price != null && vendorDelivery.Price != 0 ? vendorDelivery.Price : vendorDelivery.SalesOrderRow.Price;
                // Only the invoice unit is copied from the sales order row. Invoice quantity and
                // price are left to the cascade and the alignment flags.
                Model.Entity.InvoiceMeasureUnitId = vendorDelivery.SalesOrderRow.InvoiceMeasureUnitId;
                Model.NotifyPropertyChanged("Entity");

                UpdateIsInvoiceQuantityAligned();
                UpdateIsInvoiceValuePerUnitAligned();
            }

            // Choosing a product resets units, descriptions and classification from the product
            // master, and sets quantity and price to zero.
            if (e.PropertyName == "ProductId")
            {
                // The product is read from the tracked context. The assignments below need it to
                // exist, because they dereference Model.Entity.Product.
                Model.Entity.Product = App.DatabaseContext.Products.FirstOrDefault(x => x.Id == Model.Entity.ProductId);

                // A new measure units list replaces the old one, so the unit combo boxes offer
                // only the new product's two units. The setter raises the change that rebinds the
                // view.
                MeasureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel(false);

                MeasureUnitsEditableListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.Id == Model.Entity.Product.MainMeasureUnitId || x.Id == Model.Entity.Product.AlternativeMeasureUnitId);

                MeasureUnitsEditableListViewModel.BuildListAsync(MeasureUnitsEditableListViewModel.ModelBuilder);

                Model.Entity.CertificationId = Model.Entity.Product.CertificationId;
                Model.Entity.Description2 = Model.Entity.Product.Description2;
                Model.Entity.Description1 = Model.Entity.Product.Description1;
                Model.Entity.Description3 = Model.Entity.Product.Description3;
                Model.Entity.Dimension1 = Model.Entity.Product.Dimension1.GetValueOrDefault();
                Model.Entity.Dimension2 = Model.Entity.Product.Dimension2.GetValueOrDefault();
                Model.Entity.Dimension3 = Model.Entity.Product.Dimension3.GetValueOrDefault();
                // Changing the units re-enters the handler and runs the unit cascades, when Flag
                // is not set, which convert the current quantities into the new units.
                Model.Entity.MainMeasureUnitId = Model.Entity.Product.MainMeasureUnitId;
                Model.Entity.AlternativeMeasureUnitId = Model.Entity.Product.AlternativeMeasureUnitId;
                Model.Entity.Grammage = Model.Entity.Product.Grammage.GetValueOrDefault();
                Model.Entity.ProductCategory = Model.Entity.Product.ProductCategory;
                Model.Entity.ProductCategoryId = Model.Entity.Product.ProductCategoryId;
                Model.Entity.VatId = Model.Entity.Product.VatId;
                Model.Entity.ConaiId = Model.Entity.Product.ConaiId;
                Model.Entity.ConaiWeight = Model.Entity.Product.ConaiWeight;
                Model.Entity.CertificationId = Model.Entity.Product.CertificationId;
                // Quantity and price are zeroed after the units change. The nested cascades
                // therefore finish from 0 for the new product and do not carry over the previous
                // product's values.
                Model.Entity.MainQuantity = 0M;
                Model.Entity.ValuePerUnit = 0M;

                // When the product has two distinct units and invoicing is enabled, the invoice
                // unit is left empty so the user must choose it. Otherwise the invoice unit is the
                // main unit, with zeroed quantity and price.
                Model.Entity.InvoiceMeasureUnitId = (Model.Entity.MainMeasureUnitId != Model.Entity.AlternativeMeasureUnitId && IsInvoiceAvailable) ? (int?)null : (int?)Model.Entity.MainMeasureUnitId;
                // For example, a product with units kg and m on an invoiced transaction type gets
                // a null invoice unit, quantity and price. A product with one unit gets that unit
                // as invoice unit, with quantity 0 and price 0.
                Model.Entity.InvoiceQuantity = (Model.Entity.InvoiceMeasureUnitId == null) ? (decimal?)null : 0;
                Model.Entity.InvoiceValuePerUnit = (Model.Entity.InvoiceMeasureUnitId == null) ? (decimal?)null : 0;

                // Whether the row is handled by pallet depends on the product, so the pallet
                // section of the view is refreshed.
                Model.NotifyPropertyChanged("IsUdcHandled");
                Model.NotifyPropertyChanged("Entity");

                UpdateIsInvoiceQuantityAligned();
                UpdateIsInvoiceValuePerUnitAligned();
            }

            // The linked product is read from a separate context with AsNoTracking. Only its
            // ConaiId and ConaiWeight are copied onto the row, and its group is pushed into the
            // linked search filter.
            if (e.PropertyName == "LinkedProductId" && !Model.Entity.LinkedProductId.IsNullOrZero())
            {
                Product product;

                using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    product = databaseContext.Products.AsNoTracking().FirstOrDefault(x => x.Id == Model.Entity.LinkedProductId);
                    Model.Entity.ConaiId = product.ConaiId;
                    Model.Entity.ConaiWeight = product.ConaiWeight;
                    // The linked product's group filter is changed with the handler detached, so
                    // the search list does not run Filter again.
                    if (LinkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductGroupId != product.ProductGroupId)
                    {
                        LinkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.PropertyChanged -= _onLinkedProductPropertyChanged;
                        LinkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductGroupId = product.ProductGroupId;
                        LinkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.PropertyChanged += _onLinkedProductPropertyChanged;
                    }
                }

                Model.NotifyPropertyChanged("Entity");
            }

            // The model's category check is refreshed whenever the category id changes. CanSave
            // depends on it.
            if (e.PropertyName == "ProductCategoryId")
            {
                Model.NotifyPropertyChanged("IsCategoryMatchingTransactionType");
            }

            // ===== AUTO-CALCULATI =====.
            if (!Flag)
            {
                // Flag is set before any assignment, so the events raised below skip this block
                // and each edit runs only one level of the cascade. For example, editing
                // MainQuantity sets AlternativeQuantity, but that AlternativeQuantity event does
                // not convert back into MainQuantity.
                Flag = true;

                if (e.PropertyName == "MainQuantity")
                {
                    // The main quantity is converted into the alternative unit and rounded to 2
                    // decimals. Because this rounding happens, converting back through the
                    // AlternativeQuantity branch may not give exactly the starting value.
                    Model.Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.MainMeasureUnitId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage.GetValueOrDefault(), Model.Entity.MainQuantity, decimal.Zero), 2);

                    // Without invoicing, the invoice quantity always mirrors the main quantity,
                    // whatever the invoice unit.
                    if (!IsInvoiceAvailable)
                    {
                        Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                    }
                    else
                    {
                        // When invoicing is enabled, the invoice quantity follows only while it is
                        // still aligned with the quantity of its own unit. Once the user has
                        // edited it separately, it is left untouched.
                        if (IsInvoiceQuantityAligned && Model.Entity.InvoiceMeasureUnitId != null)
                        {
                            Model.Entity.InvoiceQuantity = (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId) ? Model.Entity.MainQuantity : Model.Entity.AlternativeQuantity;
                        }
                    }
                }
                else if(e.PropertyName == "MainMeasureUnitId")
                {
                    Model.Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.MainMeasureUnitId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage.GetValueOrDefault(), Model.Entity.MainQuantity, decimal.Zero), 2);

                    // The alternative price keeps the row total the same across the two units. For
                    // example, ValuePerUnit 3.00 with MainQuantity 10 and AlternativeQuantity 6
                    // gives 5.00.
                    Model.AlternativeValuePerUnit = (Model.Entity.AlternativeQuantity != 0) ? (Model.Entity.ValuePerUnit * Model.Entity.MainQuantity) / Model.Entity.AlternativeQuantity : 0;

                    // Raising this change makes the view read InvoiceMeasureUnits again, so the
                    // invoice unit list is queried and pruned for the new main unit.
                    NotifyPropertyChanged("InvoiceMeasureUnits");

                    if (!IsInvoiceAvailable)
                    {
                        Model.Entity.InvoiceMeasureUnitId = Model.Entity.MainMeasureUnitId;
                    }
                    else
                    {
                        // When both units are the same, the invoice takes the main unit, quantity
                        // and price. When they differ, only an invoice already in the alternative
                        // unit is refreshed, and an invoice in the old main unit is left as it
                        // was.
                        if (Model.Entity.MainMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                        {
                            Model.Entity.InvoiceMeasureUnitId = Model.Entity.MainMeasureUnitId;
                            Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                            Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                        }
                        else if (Model.Entity.MainMeasureUnitId != Model.Entity.AlternativeMeasureUnitId)
                        {
                            if (Model.Entity.AlternativeMeasureUnitId == Model.Entity.InvoiceMeasureUnitId)
                            {
                                Model.Entity.InvoiceQuantity = Model.Entity.AlternativeQuantity;
                                Model.Entity.InvoiceValuePerUnit = Model.AlternativeValuePerUnit;
                            }
                        }
                    }
                }
                else if (e.PropertyName == "ValuePerUnit")
                {
                    Model.AlternativeValuePerUnit = (Model.Entity.AlternativeQuantity != 0) ? (Model.Entity.ValuePerUnit * Model.Entity.MainQuantity) / Model.Entity.AlternativeQuantity : 0;

                    if (!IsInvoiceAvailable)
                    {
                        Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                    }
                    else
                    {
                        if (IsInvoiceValuePerUnitAligned && Model.Entity.InvoiceMeasureUnitId != null)
                        {
                            Model.Entity.InvoiceValuePerUnit = (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId) ? Model.Entity.ValuePerUnit : Model.AlternativeValuePerUnit;
                        }
                    }
                }
                else if (e.PropertyName == "AlternativeQuantity")
                {
                    Model.Entity.MainQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.MainMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage.GetValueOrDefault(), Model.Entity.AlternativeQuantity, decimal.Zero), 2);

                    if (!IsInvoiceAvailable)
                    {
                        Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                    }
                    else
                    {
                        if (IsInvoiceQuantityAligned && Model.Entity.InvoiceMeasureUnitId != null)
                        {
                            Model.Entity.InvoiceQuantity = (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId) ? Model.Entity.MainQuantity : Model.Entity.AlternativeQuantity;
                        }
                    }
                }
                else if (e.PropertyName == "AlternativeMeasureUnitId")
                {
                    Model.Entity.MainQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.MainMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage.GetValueOrDefault(), Model.Entity.AlternativeQuantity, decimal.Zero), 2);

                    // This is the inverse of the alternative price formula, so that the total
                    // stays equal. For example, AlternativeValuePerUnit 5.00 with
                    // AlternativeQuantity 20 and MainQuantity 50 gives 5.00 * 20 / 50 = 2.00. A
                    // zero main quantity yields 0.
                    Model.Entity.ValuePerUnit = (Model.Entity.MainQuantity != 0) ? (Model.AlternativeValuePerUnit * Model.Entity.AlternativeQuantity) / Model.Entity.MainQuantity : 0;

                    NotifyPropertyChanged("InvoiceMeasureUnits");

                    // This branch updates the invoice values without checking IsInvoiceAvailable.
                    // With equal units the invoice copies the main values. With different units
                    // only an invoice already in the main unit is refreshed.
                    if (Model.Entity.MainMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                    {
                        Model.Entity.InvoiceMeasureUnitId = Model.Entity.MainMeasureUnitId;
                        Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                        Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                    }
                    else if (Model.Entity.MainMeasureUnitId != Model.Entity.AlternativeMeasureUnitId)
                    {
                        if (Model.Entity.MainMeasureUnitId == Model.Entity.InvoiceMeasureUnitId)
                        {
                            Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                            Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                        }
                    }
                }
                else if (e.PropertyName == "AlternativeValuePerUnit")
                {
                    Model.Entity.ValuePerUnit = (Model.Entity.MainQuantity != 0) ? (Model.AlternativeValuePerUnit * Model.Entity.AlternativeQuantity) / Model.Entity.MainQuantity : 0;

                    if (!IsInvoiceAvailable)
                    {
                        Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                    }
                    else
                    {
                        if (IsInvoiceAvailable && IsInvoiceValuePerUnitAligned && Model.Entity.InvoiceMeasureUnitId != null)
                        {
                            Model.Entity.InvoiceValuePerUnit = (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId) ? Model.Entity.ValuePerUnit : Model.AlternativeValuePerUnit;
                        }
                    }
                }
                else if (e.PropertyName == "InvoiceMeasureUnitId")
                {
                    if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                    {
                        Model.Entity.InvoiceQuantity = Model.Entity.AlternativeQuantity;
                        Model.Entity.InvoiceValuePerUnit = Model.AlternativeValuePerUnit;
                    }
                    if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId)
                    {
                        Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                        Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                    }
                }

                // The alignment flags are recomputed after any change to quantity, unit or price,
                // whether it came from the user or from the cascade above. This decides whether
                // the next change keeps the invoice values in step.
                if (e.PropertyName.Equals("MainQuantity") || e.PropertyName.Equals("MainMeasureUnitId") || e.PropertyName.Equals("ValuePerUnit") || e.PropertyName.Equals("AlternativeQuantity") || e.PropertyName.Equals("AlternativeMeasureUnitId") || e.PropertyName.Equals("AlternativeValuePerUnit") || e.PropertyName.Equals("InvoiceQuantity") || e.PropertyName.Equals("InvoiceMeasureUnitId") || e.PropertyName.Equals("InvoiceValuePerUnit"))
                {
                    UpdateIsInvoiceQuantityAligned();
                    UpdateIsInvoiceValuePerUnitAligned();
                }

                // Flag is cleared only at the end of the block, so the events raised by every
                // assignment above have already been handled without re-entering the cascade.
                Flag = false;
            }
        }

        /// <summary>
        /// Aligned means the invoice quantity equals the quantity of whichever unit the invoice
        /// uses. When the invoice unit is null, or matches neither unit, the flag keeps its
        /// previous value.
        /// </summary>
        private void UpdateIsInvoiceQuantityAligned()
        {
            if (Model.Entity.InvoiceMeasureUnitId != null)
            {
                if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId)
                {
                    // For example, with the invoice in the main unit, invoice quantity 10 against
                    // main quantity 10 gives true. If the user changes the invoice quantity to 12,
                    // the flag becomes false and later main quantity edits no longer overwrite it.
                    IsInvoiceQuantityAligned = (Model.Entity.InvoiceQuantity == Model.Entity.MainQuantity);
                }
                else if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                {
                    IsInvoiceQuantityAligned = (Model.Entity.InvoiceQuantity == Model.Entity.AlternativeQuantity);
                }
            }
        }

        /// <summary>
        /// This is the price counterpart of UpdateIsInvoiceQuantityAligned. It compares the invoice
        /// price with the main price or with the alternative price. When the invoice unit is null,
        /// the flag is left unchanged.
        /// </summary>
        public void UpdateIsInvoiceValuePerUnitAligned()
        {
            if (Model.Entity.InvoiceMeasureUnitId != null)
            {
                if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId)
                {
                    IsInvoiceValuePerUnitAligned = (Model.Entity.InvoiceValuePerUnit == Model.Entity.ValuePerUnit);
                }
                else if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                {
                    // The alternative price read here is the model's AlternativeValuePerUnit,
                    // which the cascade keeps derived from ValuePerUnit and the two quantities.
                    IsInvoiceValuePerUnitAligned = (Model.Entity.InvoiceValuePerUnit == Model.AlternativeValuePerUnit);
                }
            }
        }

        /// <summary>
        /// Each call flips the model's visibility flag. SaveAsync and CancelAsync set it back to
        /// visible.
        /// </summary>
        private void ShowPalletsList()
        {
            Model.IsPalletsListVisible = !Model.IsPalletsListVisible;
        }

        /// <summary>
        /// The command parameter comes from the view. Its ToString value is compared as
        /// case-sensitive text.
        /// </summary>
        private void SelectPalletsViewMode(object param)
        {
            // The parameter is a view mode name: "Icon" or "List". Any other value leaves the mode
            // unchanged.
            if (param.ToString() == "Icon")
            {
                Model.IsPalletsListIconsModeSelected = true;
            }
            else if (param.ToString() == "List")
            {
                Model.IsPalletsListIconsModeSelected = false;
            }
        }

        /// <summary>
        /// The clearing itself is done by the model. This method only exposes it to
        /// ClearExternalCodesCommand.
        /// </summary>
        public void ClearExternalCodes()
        {
            Model.ClearExternalCodes();
        }

        /// <summary>
        /// Checks if the TempModel validation rules produce any error.
        /// </summary>
        /// <returns></returns>
        public override bool CanSave()
        {
            // Validation runs first so that error messages are refreshed even when the category
            // check fails.
            bool validationCheck = Model.Validate();

            if (Model.IsCategoryMatchingTransactionType && validationCheck)
            {
                if (!Model.IsUdcHandled)
                {
                    return true;
                }

                // For rows handled by pallet (UDC), the quantity spread over the pallets must
                // equal the row's main quantity exactly before the row can be saved.
                return Model.TotalPalletQuantity == Model.Entity.MainQuantity;
            }

            return false;
        }

        public override async Task<bool> SaveAsync()
        {
            // The wait cursor and the saving flag are set before anything else. Raising
            // CanExecuteChanged makes the parent's add command re-evaluate itself while the row is
            // being saved.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = true;
            (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();

            // The dialog closes before the save runs. A failure is reported only through the
            // snackbar, and the dialog is not reopened.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                this.CloseDialog();
            }));

            // Pallets still attached to the entity but no longer in the pallets list were removed
            // in the editor. Both the pallet and the link row are deleted here, and the link is
            // also detached from the entity collection.
            List<ProductTransactionRowPallet> excessPallets = Model.Entity.ProductTransactionRowPallets.Except(Model.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Select(x => x.Entity)).ToList();

            // RemoveRange marks each removed pallet as deleted. The loop then deletes each link
            // row from the context and from the entity collection, always taking the first
            // remaining item until the list is empty.
            if (excessPallets.Count() > 0)
            {
                App.DatabaseContext.Pallets.RemoveRange(excessPallets.Select(x => x.Pallet));

                while (excessPallets.Count() > 0)
                {
                    App.DatabaseContext.ProductTransactionRowPallets.Remove(excessPallets[0]);
                    Model.Entity.ProductTransactionRowPallets.Remove(excessPallets[0]);
                    excessPallets.Remove(excessPallets[0]);
                }
            }

            if (Model.Entity.PurchaseOrderRowId.HasValue)
            {
                // The purchase order row is loaded when the navigation property is empty, so its
                // closed flag can be set.
                if (Model.Entity.PurchaseOrderRow == null)
                {
                    Model.Entity.PurchaseOrderRow = App.DatabaseContext.PurchaseOrderRows.Where(x => x.Id == Model.Entity.PurchaseOrderRowId).First();
                }

                // The closed state entered on this row is copied onto the purchase order row, so
                // that row stops appearing in the open-rows search.
                Model.Entity.PurchaseOrderRow.IsClosed = Model.Entity.IsClosed;
            }

            try
            {
                // The parent list's default collection view is refreshed so that its sorting and
                // filtering see the edited values.
                System.Windows.Data.CollectionViewSource.GetDefaultView(SourceEditableListViewModel.ModelsList).Refresh();

                Model.NotifyPropertyChanged("ModelUdcNumber"); // ugly fix.
                Model.IsPalletsListVisible = true;

                Model.SetDiscountsToZeroIfNull();

                // This first save assigns database ids to new rows and pallets. The pallet
                // back-reference below and the SSCC built from PalletId both need those ids, which
                // is why a second save follows.
                App.DatabaseContext.SaveChanges();

                // New pallets get their back-reference to this row here, using the id assigned by
                // the first save. Every pallet, new or old, takes the row's current certification.
                foreach (ProductTransactionRowPalletModel model in Model.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
                {
                    if (model.Entity.Pallet.InboundProductTransactionRowId == null)
                    {
                        model.Entity.Pallet.InboundProductTransactionRow = Model.Entity;
                        model.Entity.Pallet.InboundProductTransactionRowId = Model.Entity.Id;
                    }

                    model.Entity.Pallet.CertificationId = Model.Entity.CertificationId;
                }

                // Only pallets with an empty SSCC receive one, so codes that already exist are
                // never regenerated. The barcode is set to the same value as the SSCC.
                foreach (ProductTransactionRowPallet pallet in Model.Entity.ProductTransactionRowPallets.Where(x => x.Pallet.Sscc == ""))
                {
                    // The SSCC is built from the pallet id, which the first save has made
                    // available for new pallets.
                    pallet.Pallet.Sscc = Utility.BuildSscc(pallet.PalletId);
                    pallet.Pallet.Barcode = pallet.Pallet.Sscc;
                }

                // The second save stores the back-references, certifications, SSCC codes and
                // barcodes set since the first save.
                await App.DatabaseContext.SaveChangesAsync();

                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar"));
                }));

                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = false;
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();

                var editableListViewModel = SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel;
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.NotifyPropertyChanged("HasRows");
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged("Deposit");

                // The parent transaction's holder deposit is refreshed only when its model is
                // deposit related.
                if ((SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.IsDepositRelated)
                {
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged("HolderDeposit");
                }

                Mouse.OverrideCursor = null;

                return true;
            }
            catch (Exception exception)
            {
                // The exception is only written to the console. The user sees the error snackbar,
                // and the method returns false after resetting the saving flag and cursor.
                Console.WriteLine(exception);

                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                }));

                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = false;
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();

                Mouse.OverrideCursor = null;

                return false;
            }
        }

        /// <summary>
        /// The notes dialog works on the shared context's note sets for this model. It opens as a
        /// dialog owned by the current window.
        /// </summary>
        public override void OpenNotes(object param)
        {
            NotesViewModel<ProductTransactionRow, ProductTransactionRowModel> notesViewModel = new NotesViewModel<ProductTransactionRow, ProductTransactionRowModel>(App.DatabaseContext.NoteUsages, App.DatabaseContext.Notes, Model);

            NotesWindow notesWindow = new NotesWindow(notesViewModel);

            WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }
        /// <summary>
        /// The dialog is closed first. The rollback then runs on the shared context, so any other
        /// unsaved change tracked there is lost as well.
        /// </summary>
        public override async Task CancelAsync()
        {
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                this.CloseDialog();
            }));

            // The model's own handlers are removed before the rollback, so restoring values does
            // not start model recalculations.
            Model.UnsetPropertyChangedEvents();

            // Pallet handlers are detached before the rollback, so that restoring values does not
            // trigger the model's pallet recalculations.
            foreach (ProductTransactionRowPallet pallet in Model.Entity.ProductTransactionRowPallets)
            {
                pallet.Pallet.PropertyChanged -= Model.OnPalletPropertyChanged;
                pallet.PropertyChanged -= Model.OnProductTransactionRowPalletPropertyChanged;
            }

            // Every pending change in the shared context is discarded, not only the changes
            // belonging to this row. Added entries are detached, and deleted entries get their
            // original values back and return to Unchanged.
            List<System.Data.Entity.Infrastructure.DbEntityEntry> modifiedEntries = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged).ToList();

            foreach (var entry in modifiedEntries)
            {
                switch (entry.State)
                {
                    // Modified entries are marked Unchanged, which stops them from being saved.
                    // Their in-memory values are restored by the reload below only for this row
                    // and its pallets.
                    case (EntityState.Modified):
                        entry.State = EntityState.Unchanged;
                        break;
                    case (EntityState.Added):
                        entry.State = EntityState.Detached;
                        break;
                    case (EntityState.Deleted):
                        // Deleted entries first get their original values back, so they return to
                        // the state they had when loaded.
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = EntityState.Unchanged;
                        break;
                }
            }

            foreach (ProductTransactionRowPallet pallet in Model.Entity.ProductTransactionRowPallets)
            {
                pallet.Pallet.PropertyChanged -= Model.OnPalletPropertyChanged;
                pallet.PropertyChanged -= Model.OnProductTransactionRowPalletPropertyChanged;
            }

            // Reloading the entity and refreshing its pallets with ClientWins restores the values
            // as they were before the edit, after the change-tracker rollback above.
            await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();
            ((System.Data.Entity.Infrastructure.IObjectContextAdapter)App.DatabaseContext).ObjectContext.Refresh(System.Data.Entity.Core.Objects.RefreshMode.ClientWins, Model.Entity.ProductTransactionRowPallets);
            // The pallets list is shown again for the next time a row is opened.
            Model.IsPalletsListVisible = true;
        }

        public override bool CanDelete()
        {
            // A row cannot be deleted once any of its pallets has been used by later movements.
            return !Model.InboundProductTransactionRowPalletsEditableListViewModel.HasPalletsBeenUsed;
        }

        /// <summary>
        /// The model performs the delete against the shared context. The row is then removed from
        /// the parent list, and the parent's HasRows and Deposit bindings are refreshed.
        /// </summary>
        public override void Delete()
        {
            Model.Delete(App.DatabaseContext);

            SourceEditableListViewModel.ModelsList.Remove(Model);

            NotifyPropertyChanged("SourceEditableListViewModel");

            var editableListViewModel = SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel;
            (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.NotifyPropertyChanged("HasRows");
            (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged("Deposit");

            // Transfers also refresh the holder deposit, and transformations refresh the machine
            // on the parent transaction.
            if (Model.IsTransfer)
            {
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged("HolderDeposit");
            }

            else if (Model.IsTransformation)
            {
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged("Machine");
            }
        }

        /// <summary>
        /// Excess pallets are those still linked on the entity but no longer in the editor's
        /// pallets list. For example, three links on the entity and two models in the list leave
        /// one excess pallet. Unlike SaveAsync, the link rows themselves are never removed from the
        /// context here.
        /// </summary>
        public void ClearExcessPallets()
        {
            List<ProductTransactionRowPallet> excessPallets = Model.Entity.ProductTransactionRowPallets.Except(Model.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Select(x => x.Entity)).ToList();

            // Only pallets whose link id is still 0 are removed from the context, meaning links
            // never saved. Links that were already saved are only detached from the entity
            // collection.
            App.DatabaseContext.Pallets.RemoveRange(excessPallets.Where(x => x.Id == 0).Select(x => x.Pallet));

            // Each pass removes the first remaining excess link from the entity collection and
            // from the local list, until none is left.
            while (excessPallets.Count() > 0)
            {
                Model.Entity.ProductTransactionRowPallets.Remove(excessPallets[0]);
                excessPallets.Remove(excessPallets[0]);
            }
        }

        #endregion Methods

        #region Enumerators

        #endregion Enumerators


    }
}
