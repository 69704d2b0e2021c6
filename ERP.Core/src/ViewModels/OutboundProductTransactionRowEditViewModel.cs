/*
 * Drives the edit dialog for one outbound product transaction row. It wraps a
 * ProductTransactionRowModel, lazily builds the search and editable lists the dialog binds to, and
 * keeps the row's quantities, values per unit and invoice fields consistent with each other. One
 * handler, attached to both the model and its entity, reacts to every property change. Picking a
 * purchase order row, production order row, delivery or product copies data into the row, while
 * quantity, unit and value edits are converted between main, alternative and invoice units under a
 * re-entrancy guard. SaveAsync closes the dialog, settles the row's pallets, saves the shared
 * App.DatabaseContext twice and refreshes the parent list; CancelAsync reverts every pending
 * change in that same context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using Newtonsoft.Json;
using Infralution.Localization.Wpf;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// SourceEditableListViewModel is cast to ProductTransactionRowsEditableListViewModel in many
    /// members and the result is used directly, so this view model has to be opened from that list
    /// type.
    /// </summary>
    public class OutboundProductTransactionRowEditViewModel : BaseEditViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region Attributes

        /// <summary>
        /// Each flag is true while the invoice quantity (or invoice value per unit) equals the
        /// row's own quantity (or value) in the unit chosen for the invoice. The conversion handler
        /// copies new values into the invoice fields only while the matching flag is true, so an
        /// invoice value the user typed differently is left alone.
        /// </summary>
        private bool _isInvoiceQuantityAligned;
        private bool _isInvoiceValuePerUnitAligned;
        private bool _isProductionOrderRowsSearchListEnabled;
        private CertificationsEditableListViewModel _certificationsEditableListViewModel;
        /// <summary>
        /// Cache behind InvoiceMeasureUnits. The getter edits this collection in place rather than
        /// replacing it, so bindings keep the same instance.
        /// </summary>
        public ObservableCollection<MeasureUnit> _invoiceMeasureUnits;
        private DelegateCommand _showPalletsListCommand;
        private DelegateCommand _selectPalletsViewModeCommand;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductsSearchListViewModel _linkedProductsSearchListViewModel;
        private PurchaseOrderRowsSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        private DeliveriesSearchListViewModel _deliveriesSearchListViewModel;
        #endregion

        #region Properties
        /// <summary>
        /// Read from application settings on every get; nothing here caches the value.
        /// </summary>
        public int PriceDecimalsNumber
        {
            get { return AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber"); }
        }
        /// <summary>
        /// Re-entrancy guard for the conversion part of OnModelOrEntityPropertyChanged. While it is
        /// true, property changes raised by that part skip it, so setting AlternativeQuantity from
        /// a MainQuantity edit does not convert back into MainQuantity and loop.
        /// </summary>
        bool Flag { get; set; }
        public bool IsInvoiceQuantityAligned
        {
            get { return _isInvoiceQuantityAligned; }
            set { _isInvoiceQuantityAligned = value; NotifyPropertyChanged(nameof(IsInvoiceQuantityAligned)); }
        }

        public bool IsInvoiceValuePerUnitAligned
        {
            get { return _isInvoiceValuePerUnitAligned; }
            set { _isInvoiceValuePerUnitAligned = value; NotifyPropertyChanged(nameof(IsInvoiceValuePerUnitAligned)); }
        }

        /// <summary>
        /// Backing store for OrderAltertFlag. CheckPurchaseOrderRow and CheckSalesOrderRow set it
        /// to true when the transaction header differs from the linked order.
        /// </summary>
        bool _orderAltertFlag { get; set; }
        public bool OrderAltertFlag
        {
            get { return _orderAltertFlag; }
            set { _orderAltertFlag = value; NotifyPropertyChanged(nameof(OrderAltertFlag)); }
        }

        /// <summary>
        /// Hides the alternative quantity column unless the row really has two units. Example: main
        /// 3 and alternative 5 give "125"; main 3 and alternative 3, or any id of 0, give "0".
        /// InvoiceMeasureUnits raises this property's change notification each time it is read.
        /// </summary>
        public string AlternativeQuantityColumnWidth
        {
            get
            {
                if ((Model.Entity.MainMeasureUnitId != Model.Entity.AlternativeMeasureUnitId) && (Model.Entity.AlternativeMeasureUnitId != 0) && (Model.Entity.MainMeasureUnitId != 0))
                {
                    return "125";
                }

                return "0";
            }
        }

        public bool IsProductionOrderRowsSearchListEnabled
        {
            get { return _isProductionOrderRowsSearchListEnabled; }
            set { _isProductionOrderRowsSearchListEnabled = value; NotifyPropertyChanged(nameof(IsProductionOrderRowsSearchListEnabled)); }
        }

        /// <summary>
        /// List of certifications
        /// </summary>
        public CertificationsEditableListViewModel CertificationsEditableListViewModel
        {
            // Built on first access and kept for the life of this view model.
            get
            {
                if (_certificationsEditableListViewModel == null)
                {
                    _certificationsEditableListViewModel = new CertificationsEditableListViewModel(false);
                }
                return _certificationsEditableListViewModel;
            }
        }
        /// <summary>
        /// List of deposits
        /// </summary>
        private DynaDepositsEditableListViewModel _depositsEditableListViewModel { get; set; }
        /// <summary>
        /// Like the product group, category, VAT and conai lists below, this list is created on
        /// first get; the setter replaces it and raises the change notification so bindings pick up
        /// the new instance.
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
                NotifyPropertyChanged(nameof(DepositsEditableListViewModel));
            }
        }
        /// <summary>
        /// List of product groups
        /// </summary>
        private ProductGroupsEditableListViewModel _productGroupsEditableListViewModel { get; set; }
        public ProductGroupsEditableListViewModel ProductGroupsEditableListViewModel
        {
            get
            {
                if (_productGroupsEditableListViewModel == null)
                {
                    _productGroupsEditableListViewModel = new ProductGroupsEditableListViewModel(false);
                }

                return _productGroupsEditableListViewModel;
            }
            set
            {
                _productGroupsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(ProductGroupsEditableListViewModel));
            }
        }
        /// <summary>
        /// List of product categories
        /// </summary>
        private ProductCategoriesEditableListViewModel _productCategoriesEditableListViewModel { get; set; }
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
                NotifyPropertyChanged(nameof(ProductCategoriesEditableListViewModel));
            }
        }
        /// <summary>
        /// List of measure units
        /// </summary>
        private MeasureUnitsEditableListViewModel _measureUnitsEditableListViewModel { get; set; }

        public MeasureUnitsEditableListViewModel MeasureUnitsEditableListViewModel
        {
            get
            {
                // Built once with a filter limited to the row's main and alternative units. The
                // product and delivery handlers replace this list whenever those units can change.
                if (_measureUnitsEditableListViewModel == null)
                {
                    _measureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel(false);
                    // The lambda reads Model.Entity's unit ids when the query is built for
                    // execution, not when it is added, so a later rebuild of the same instance
                    // sees the current ids.
                    _measureUnitsEditableListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.Id == Model.Entity.MainMeasureUnitId || x.Id == Model.Entity.AlternativeMeasureUnitId);
                    // The build is started without being awaited, so the list fills after this
                    // getter has already returned it.
                    _measureUnitsEditableListViewModel.BuildListAsync(MeasureUnitsEditableListViewModel.ModelBuilder);
                }

                return _measureUnitsEditableListViewModel;
            }
            set
            {
                _measureUnitsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(MeasureUnitsEditableListViewModel));
            }
        }
        /// <summary>
        /// List of VATs
        /// </summary>
        private VatsEditableListViewModel _vatsEditableListViewModel { get; set; }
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
                NotifyPropertyChanged(nameof(VatsEditableListViewModel));
            }
        }
        /// <summary>
        /// List of conai codifications
        /// </summary>
        private ConaiCodificationsEditableListViewModel _conaiCodificationsEditableListViewModel { get; set; }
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
                NotifyPropertyChanged(nameof(ConaiCodificationsEditableListViewModel));
            }
        }
        private TransactionTypeModel _transactionTypeModel { get; set; }
        /// <summary>
        /// Resolved once and then cached. The source row list's transaction type is used when it
        /// has one; otherwise the row's transaction is read from the database.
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
                        using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // The lookup uses a short-lived, no-tracking context and First, so it
                            // throws when no transaction has the row's ProductTransactionId.
                            var transactionType = databaseContext.ProductTransactions.AsNoTracking()
                                .Include(x => x.TransactionType)
                                .First(x => x.Id == Model.Entity.ProductTransactionId).TransactionType;
                            _transactionTypeModel = new TransactionTypeModel(transactionType);
                        }
                    }
                }

                return _transactionTypeModel;
            }
            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged(nameof(TransactionTypeModel));
            }
        }
        /// <summary>
        /// Units the invoice quantity can be expressed in: the row's main and alternative units.
        /// Every get runs database queries and reconciles the cached collection with the current
        /// ids.
        /// </summary>
        public ObservableCollection<MeasureUnit> InvoiceMeasureUnits
        {
            get
            {
                if (_invoiceMeasureUnits == null)
                {
                    _invoiceMeasureUnits = new ObservableCollection<MeasureUnit>();
                }

                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    databaseContext.Configuration.LazyLoadingEnabled = false;

                    // An id of 0 means the unit is not set, so no query is made for it.
                    if (Model.Entity.MainMeasureUnitId != 0)
                    {
                        var mmu = databaseContext.MeasureUnits.AsNoTracking().Where(x => x.Id == Model.Entity.MainMeasureUnitId).First();
                        // Duplicates are checked by Code, not by Id, so two unit records sharing a
                        // code are not both added here.
                        if (!_invoiceMeasureUnits.Select(x => x.Code).Contains(mmu.Code))
                        {
                            _invoiceMeasureUnits.Add(mmu);
                        }
                    }
                    if (Model.Entity.AlternativeMeasureUnitId != 0)
                    {
                        var amu = databaseContext.MeasureUnits.AsNoTracking().Where(x => x.Id == Model.Entity.AlternativeMeasureUnitId).First();
                        if (!_invoiceMeasureUnits.Select(x => x.Code).Contains(amu.Code))
                        {
                            _invoiceMeasureUnits.Add(amu);
                        }
                    }
                }

                // Walks backwards so RemoveAt does not shift the entries still to be checked. Any
                // unit left over from earlier ids that matches neither current id is dropped.
                for (int i = _invoiceMeasureUnits.Count() - 1; i >= 0; i--)
                {
                    if (_invoiceMeasureUnits[i].Id != Model.Entity.MainMeasureUnitId && _invoiceMeasureUnits[i].Id != Model.Entity.AlternativeMeasureUnitId)
                    {
                        _invoiceMeasureUnits.RemoveAt(i);
                    }
                }

                // If earlier gets left two entries with the same code, only the first is kept. For
                // example, entries KG and KG become just the first KG.
                if (_invoiceMeasureUnits.Count == 2 && _invoiceMeasureUnits[0].Code == _invoiceMeasureUnits[1].Code)
                {
                    _invoiceMeasureUnits.RemoveAt(1);
                }

                NotifyPropertyChanged(nameof(AlternativeQuantityColumnWidth));
                return _invoiceMeasureUnits;
            }
        }
        /// <summary>
        /// True when the row has no purchase order row, or when that order's payment method and
        /// deadline both equal the transaction's. Example: same payment method but a different
        /// deadline gives false.
        /// </summary>
        public bool IsPaymentMethodMatching
        {
            get
            {
                if (Model.Entity.PurchaseOrderRow == null)
                {
                    return true;
                }
                if (Model.Entity.PurchaseOrderRow.PurchaseOrder.PaymentMethodId == Model.Entity.ProductTransaction.PaymentMethodId && Model.Entity.PurchaseOrderRow.PurchaseOrder.DeadlineId == Model.Entity.ProductTransaction.DeadlineId)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Show the pallet lists stored in the model
        /// </summary>
        public DelegateCommand ShowPalletsListCommand
        {
            get
            {
                // Created on first use; toggles the pallets list through ShowPalletsList.
                if (_showPalletsListCommand == null)
                {
                    _showPalletsListCommand = new DelegateCommand(param => ShowPalletsList());
                }
                return _showPalletsListCommand;
            }
        }
        /// <summary>
        /// Select pallet list view mode command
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
        /// <summary>
        /// List of products
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            // Product picker, created once and preselecting the row's current product.
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                    // The default filter reads FilterModelProductGroupId each time a query runs. A
                    // group id of 0 or null applies no group restriction; any other value keeps
                    // only products of that group.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                        x => FilterModelProductGroupId == 0
                        || FilterModelProductGroupId == null
                        || x.ProductGroupId == FilterModelProductGroupId);
                    // Selecting a product copies its group into the filter model, so later
                    // searches in this picker are narrowed to that group.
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
        /// Group id held by the products picker's filter model; the picker's default filter reads
        /// it.
        /// </summary>
        public int? FilterModelProductGroupId
        {
            get { return (_productsSearchListViewModel.FilterViewModel.FilterModel as ProductFilterModel).ProductGroupId; }
        }
        /// <summary>
        /// The product can't be changed once the row is tied to a purchase order row, a delivery,
        /// or related pallets, since each of those fixes the product.
        /// </summary>
        public bool IsProductsSearchListReadOnly
        {
            get
            {
                return Model.Entity.PurchaseOrderRowId.HasValue || Model.Entity.DeliveryId.HasValue || Model.AreThereRelatedPallets;
            }
        }
        public ProductsSearchListViewModel LinkedProductsSearchListViewModel
        {
            get
            {
                return _linkedProductsSearchListViewModel;
            }
            set
            {
                _linkedProductsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(LinkedProductsSearchListViewModel));
            }
        }
        /// <summary>
        /// When a product's ProductGroupId changes, the linked products list runs its filter again
        /// so its results match the new group.
        /// </summary>
        private void _onLinkedProductPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ProductModel.ProductGroupId))
            {
                LinkedProductsSearchListViewModel.Filter(false); //re-filter the data
            }
        }
        public PurchaseOrderRowsSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    // Preselects the row's purchase order row, or id 0 when the row has none.
                    _purchaseOrderRowsSearchListViewModel = new PurchaseOrderRowsSearchListViewModel(Model.Entity.PurchaseOrderRowId.GetValueOrDefault(), Window);
                    // Presets the filter to the transaction's supplier, using supplier id 0 when
                    // the transaction has none.
                    _purchaseOrderRowsSearchListViewModel.FilterViewModel.FilterModel.Entity.PurchaseOrder = new PurchaseOrder()
                    {
                        SupplierId = Model.Entity.ProductTransaction.SupplierId.GetValueOrDefault()
                    };

                    // Dont display closed order rows
                    _purchaseOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.IsClosed == false);
                }

                return _purchaseOrderRowsSearchListViewModel;
            }
        }
        /// <summary>
        /// True only when the linked purchase order's payment method and deadline both equal the
        /// transaction's. It dereferences PurchaseOrderRow and its PurchaseOrder directly, so both
        /// must be loaded.
        /// </summary>
        public bool PurchaseOrderRowPaymentMethodAlert
        {
            get
            {
                if (Model.Entity.PurchaseOrderRow.PurchaseOrder.PaymentMethodId == Model.Entity.ProductTransaction.PaymentMethodId //Same payment method
                 && Model.Entity.PurchaseOrderRow.PurchaseOrder.DeadlineId == Model.Entity.ProductTransaction.DeadlineId)  //Same deadline
                {
                    return true;
                }
                return false;
            }
        }
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    // Created once and preselecting the row's production order row, or 0 when
                    // there is none.
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Model.Entity.ProductionOrderRowId.GetValueOrDefault(), Window);

                    using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        //Display production order rows that are applied to the current customer (if a customer id is specified)
                        var productTransaction = databaseContext.ProductTransactions
                        .Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().FirstOrDefault();

                        // The customer filter is added only when the transaction exists and has a
                        // non-zero customer; otherwise rows of every customer are listed.
                        if (productTransaction != null
                         && !productTransaction.CustomerId.IsNullOrZero())
                        {
                            _productionOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.Order.CustomerId == (productTransaction.CustomerId ?? 0));
                        }
                    }
                }

                return _productionOrderRowsSearchListViewModel;
            }
            set
            {
                _productionOrderRowsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowsSearchListViewModel));
            }
        }
        /// <summary>
        /// List of deliveries
        /// </summary>
        public DeliveriesSearchListViewModel DeliveriesSearchListViewModel
        {
            get
            {
                if (_deliveriesSearchListViewModel == null)
                {
                    // Created once and preselecting the row's delivery, or 0 when there is none.
                    _deliveriesSearchListViewModel = new DeliveriesSearchListViewModel(Model.Entity.DeliveryId.GetValueOrDefault(), Window);

                    //  Filter deliveries by their transaction type and by the transaction type of the selected ProductTransaction
                    _deliveriesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions
                        .Add(x => (x.TransactionTypeId == null
                        || (x.TransactionTypeId != null && x.TransactionTypeId == this.Model.Entity.ProductTransaction.TransactionTypeId)) &&
                        //Either the delivery is the one of this row, or its order row is open and no row uses it yet
                        (x.Id == this.Model.Entity.DeliveryId
                        || (!x.SalesOrderRow.IsClosed && !x.ProductTransactionRows.Any(xx => !xx.IsDeleted))));

                    // Presets the filter model to the transaction's customer, using customer id 0
                    // when it has none.
                    _deliveriesSearchListViewModel.FilterViewModel.FilterModel.Entity.SalesOrderRow = new SalesOrderRow() { Order = new Order() { CustomerId = Model.Entity.ProductTransaction.CustomerId.GetValueOrDefault() } };
                }

                return _deliveriesSearchListViewModel;
            }
            set { _deliveriesSearchListViewModel = value; NotifyPropertyChanged(nameof(DeliveriesSearchListViewModel)); }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Setup order matters: handlers are attached first so the notifications raised further
        /// down run the conversion logic. The order check may rewrite header fields. Alignment
        /// flags are computed last, from the values as they stand after setup.
        /// </summary>
        public OutboundProductTransactionRowEditViewModel(IEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> editableListViewModel, ProductTransactionRowModel model)
            : base(editableListViewModel, model)
        {

            // Raised for the duration of setup so the model can tell setup-time notifications
            // apart from user edits.
            Model.IsConstructorRunning = true;
            Model.OutboundProductTransactionRowPalletsEditableListViewModel = null;

            #region Events
            //When the main quantity is updated, we update the alternative quantity, the average value per unit, and also the invoice quantity (and the invoice value per unit) if they are aligned
            this.Model.PropertyChanged += OnModelOrEntityPropertyChanged;
            // The same handler serves the model and its entity; it tells them apart only by
            // property name.
            this.Model.Entity.PropertyChanged += OnModelOrEntityPropertyChanged;
            this.Model.SetPropertyChangedEvents();

            Model.NotifyPropertyChanged(nameof(Model.TotalPalletQuantity));

            // Every pallet already on the row starts checked, so the total computed below covers
            // them all.
            foreach (var pallet in Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
            {
                pallet.IsChecked = true;
            }

            if (Model.IsUdcHandled)
            {
                //Each change in the quantity of the pallet will trigger a recalculation of the total quantity of the pallet, and then
                //a recalculation of the outbound product transaction row quantity.
                foreach (var item in Model.Entity.ProductTransactionRowPallets)
                {
                    // In UDC-handled rows, each pallet's quantity change reaches the model so the
                    // row total can be recomputed.
                    item.PropertyChanged += Model.OnProductTransactionRowPalletPropertyChanged;
                }

                if (Model.Entity.ProductTransactionRowPallets.Count > 0)
                {
                    // Raising Quantity on one pallet runs that recalculation once with the loaded
                    // values; an empty pallet collection skips it.
                    Model.Entity.ProductTransactionRowPallets.First().NotifyPropertyChanged("Quantity");
                }
            }
            #endregion

            // Discounts are normalised before the order check, which may overwrite them.
            Model.SetDiscountsToZeroIfNull();
            if (Model.Entity.ProductTransaction != null && Model.Entity.ProductTransaction.TransactionType != null)
            {
                // The transaction type's ReferenceId is compared with ids from settings to pick
                // the purchase order check or the sales order check; any other reference runs
                // neither.
                if (Model.Entity.ProductTransaction.TransactionType.ReferenceId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeReferences:PurchaseOrder"))
                {
                    CheckPurchaseOrderRow(Model.Entity.PurchaseOrderRow);
                }
                else if (Model.Entity.ProductTransaction.TransactionType.ReferenceId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeReferences:SalesOrder"))
                {
                    CheckSalesOrderRow(Model.Entity.Delivery?.SalesOrderRow);
                }
            }
            // Sum of checked pallet quantities. Since every pallet was checked above, pallets of
            // 40 and 60 give 100.
            Model.TotalPalletQuantity = Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => x.IsChecked == true).Sum(x => x.Entity.Quantity);

            // Runs the ValuePerUnit branch of the handler to recompute AlternativeValuePerUnit.
            // Both alignment flags are still false at this point, so the invoice value per unit is
            // not overwritten.
            Model.Entity.NotifyPropertyChanged(nameof(Model.Entity.ValuePerUnit));

            // Setup is over: later notifications count as edits, and the pallets list opens in
            // icons mode.
            Model.IsConstructorRunning = false;
            Model.IsPalletsListIconsModeSelected = true;

            //To manage the two situations in which quantity and value per unit are lined up in the interface
            UpdateIsInvoiceQuantityAligned();
            UpdateIsInvoiceValuePerUnitAligned();

            // Refreshes the foreground colour binding now that the row's values are settled.
            Model.NotifyPropertyChanged(nameof(Model.ForegroundColor));
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the SSCC of the nearest ancestor in the SplittedFather chain that has a
        /// non-empty one. Example: pallet C split from B, which has no SSCC, split from A, which
        /// has one, returns A's SSCC.
        /// </summary>
        private string GetFatherSscc(ProductTransactionRowPalletModel productTransactionRowPalletModel)
        {
            if (productTransactionRowPalletModel.SplittedFather.Entity.Pallet.Sscc != "")
            {
                return productTransactionRowPalletModel.SplittedFather.Entity.Pallet.Sscc;
            }
            return GetFatherSscc(productTransactionRowPalletModel.SplittedFather);
        }

        /// <summary>
        /// Single change handler for the model and its entity. The upper branches copy data when a
        /// linked record or the product changes and run on every call; the conversion block below
        /// them runs only when Flag is false.
        /// </summary>
        private void OnModelOrEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PurchaseOrderRowId")
            {

                // A cleared or zero purchase order row id copies nothing; it only refreshes
                // whether the product picker is read-only.
                if (!Model.Entity.PurchaseOrderRowId.IsNullOrZero())
                {
                    var purchaseOrderRow = App.DatabaseContext.PurchaseOrderRows.Where(x => x.Id == Model.Entity.PurchaseOrderRowId).FirstOrDefault();

                    //Default selected values for production order rows search list
                    IsProductionOrderRowsSearchListEnabled = (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).TransactionTypeModel.Entity.IsProductionOrderReference;
                    // When the order row points to a production order row, that link is copied and
                    // the picker is locked; the row is loaded if it is missing.
                    if (purchaseOrderRow.ProductionOrderRowId != 0 && purchaseOrderRow.ProductionOrderRowId != null)
                    {
                        if (purchaseOrderRow.ProductionOrderRow == null)
                        {
                            purchaseOrderRow.ProductionOrderRow = App.DatabaseContext.ProductionOrderRows.Where(entity => entity.Id == purchaseOrderRow.ProductionOrderRowId).First();
                        }
                        Model.Entity.ProductionOrderRowId = purchaseOrderRow.ProductionOrderRowId;
                        IsProductionOrderRowsSearchListEnabled = false;
                    }
                    // ProductId is set first because its own branch resets descriptions,
                    // dimensions, units, quantities and invoice fields; the order row's values
                    // below must overwrite that reset.
                    Model.Entity.ProductId = purchaseOrderRow.ProductId;
                    ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);

                    Model.Entity.ProductId = purchaseOrderRow.ProductId;
                    Model.Entity.CertificationId = purchaseOrderRow.CertificationId;
                    Model.Entity.Description1 = purchaseOrderRow.Description1;
                    Model.Entity.Description2 = purchaseOrderRow.Description2;
                    Model.Entity.Description3 = purchaseOrderRow.Description3;
                    Model.Entity.Dimension1 = purchaseOrderRow.Dimension1;
                    Model.Entity.Dimension2 = purchaseOrderRow.Dimension2;
                    Model.Entity.Dimension3 = purchaseOrderRow.Dimension3;

                    // Handlers are detached while units, quantities and values are copied.
                    // Otherwise each assignment would convert the others, for example MainQuantity
                    // recomputing AlternativeQuantity before the order's own AlternativeQuantity
                    // is written.
                    Model.PropertyChanged -= OnModelOrEntityPropertyChanged;
                    Model.Entity.PropertyChanged -= OnModelOrEntityPropertyChanged;


                    Model.Entity.MainMeasureUnitId = purchaseOrderRow.MainMeasureUnitId;
                    Model.Entity.MainQuantity = purchaseOrderRow.MainQuantity;
                    Model.Entity.ValuePerUnit = purchaseOrderRow.ValuePerUnit;

                    Model.Entity.AlternativeMeasureUnitId = purchaseOrderRow.AlternativeMeasureUnitId;
                    Model.Entity.AlternativeQuantity = purchaseOrderRow.AlternativeQuantity;
                    // Example: value per unit 2, main quantity 100, alternative quantity 40 gives
                    // 200 / 40 = 5. An alternative quantity of 0 gives 0 instead of dividing by
                    // zero.
                    Model.AlternativeValuePerUnit = Model.Entity.AlternativeQuantity != 0
                        ? (Model.Entity.ValuePerUnit * Model.Entity.MainQuantity) / Model.Entity.AlternativeQuantity
                        : 0;

                    Model.Entity.InvoiceMeasureUnitId = purchaseOrderRow.InvoiceMeasureUnitId;
                    Model.Entity.InvoiceValuePerUnit = purchaseOrderRow.InvoiceValuePerUnit;
                    Model.Entity.InvoiceQuantity = purchaseOrderRow.InvoiceQuantity;

                    // Handlers are back before the discounts are written, so the discounts raise
                    // their normal notifications.
                    Model.PropertyChanged += OnModelOrEntityPropertyChanged;
                    Model.Entity.PropertyChanged += OnModelOrEntityPropertyChanged;

                    Model.Entity.Discount1 = purchaseOrderRow.Discount1;
                    Model.Entity.Discount2 = purchaseOrderRow.Discount2;

                    // Alignment is recomputed because the invoice values were copied from the
                    // order row as they stand.
                    NotifyPropertyChanged(nameof(IsPaymentMethodMatching));

                    UpdateIsInvoiceQuantityAligned();
                    UpdateIsInvoiceValuePerUnitAligned();
                }

                NotifyPropertyChanged(nameof(IsProductsSearchListReadOnly));
            }

            if (e.PropertyName == nameof(Model.Entity.ProductionOrderRowId))
            {
                // Product and discounts come from the production order row. ProductId is set
                // first, so its reset runs before the discounts are written.
                if (!Model.Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    var productionRow = App.DatabaseContext.ProductionOrderRows.First(x => x.Id == Model.Entity.ProductionOrderRowId);
                    Model.Entity.ProductId = productionRow.ProductId;
                    ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);

                    Model.Entity.Discount1 = productionRow.Discount1;
                    Model.Entity.Discount2 = productionRow.Discount2;

                    //Update the pallet transactions data (with raise a notify property changed)
                    Model.NotifyPropertyChanged(nameof(Model.Entity));
                }
            }


            // A delivery fills the row from its sales order row: product, certification, quantity,
            // price and unit. Clearing the delivery only refreshes the invoice units and whether
            // the product picker is read-only.
            if (e.PropertyName == nameof(Model.Entity.DeliveryId))
            {
                if (!Model.Entity.DeliveryId.IsNullOrZero())
                {
                    var delivery = App.DatabaseContext.Deliveries.FirstOrDefault(x => x.Id == Model.Entity.DeliveryId);
                    Model.Entity.ProductId = delivery.SalesOrderRow.ProductId;
                    ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);

                    // Find price from sales catalog row
                    var price = SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(Model.Entity.ProductTransaction.CustomerId.GetValueOrDefault(), Model.Entity.ProductTransaction.DestinationId,
                        Model.Entity.ProductTransaction.CurrencyId.GetValueOrDefault(), Model.Entity.ProductId, (decimal)delivery.ShippingQuantity, out var salesCatalogRow, Model.Entity.ProductTransaction.DocumentDate,
                        Model.Entity.ProductTransaction.DocumentDate);

                    // From the sales catalog lookup only the descriptions are used here, and only
                    // when a catalog row was found for the customer, destination, currency,
                    // product and shipped quantity.
                    if (salesCatalogRow != null)
                    {
                        Model.Entity.Description1 = salesCatalogRow.Description1;
                        Model.Entity.Description2 = salesCatalogRow.Description2;
                        Model.Entity.Description3 = salesCatalogRow.Description3;
                    }

                    Model.Entity.CertificationId = delivery.SalesOrderRow.CertificationId;
                    // Setting MainQuantity runs the conversion block, so AlternativeQuantity
                    // follows the shipped quantity.
                    Model.Entity.MainQuantity = (decimal)delivery.ShippingQuantity;
                    // A delivery price that is set and non-zero wins; otherwise the sales order
                    // row's price is used. Example: price null or 0 takes the order price.
                    Model.Entity.ValuePerUnit = delivery.Price.HasValue && delivery.Price != 0 ? delivery.Price : delivery.SalesOrderRow.Price;

                    // A sales unit that is neither row unit becomes the alternative unit, and the
                    // measure units list is rebuilt so the new unit can be chosen.
                    if (delivery.SalesOrderRow.MeasureUnitId != Model.Entity.MainMeasureUnitId && delivery.SalesOrderRow.MeasureUnitId != Model.Entity.AlternativeMeasureUnitId)
                    {
                        Model.Entity.AlternativeMeasureUnitId = delivery.SalesOrderRow.MeasureUnitId;

                        MeasureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel(false);
                        MeasureUnitsEditableListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.Id == Model.Entity.MainMeasureUnitId || x.Id == Model.Entity.AlternativeMeasureUnitId);
                        MeasureUnitsEditableListViewModel.BuildListAsync(MeasureUnitsEditableListViewModel.ModelBuilder);
                    }

                    // The invoice is expressed in the sales order's unit, then the order check may
                    // copy header fields or raise OrderAltertFlag.
                    Model.Entity.InvoiceMeasureUnitId = delivery.SalesOrderRow.MeasureUnitId;
                    CheckSalesOrderRow(delivery.SalesOrderRow);

                    //Update the pallet transactions data (with raise a notify property changed)
                    Model.NotifyPropertyChanged(nameof(Model.Entity));

                    UpdateIsInvoiceQuantityAligned();
                    UpdateIsInvoiceValuePerUnitAligned();
                }

                NotifyPropertyChanged("InvoiceMeasureUnits");
                NotifyPropertyChanged(nameof(IsProductsSearchListReadOnly));
            }

            //Updates the main measure unit, th alternative unit and also the product category
            if (e.PropertyName == nameof(Model.Entity.ProductId))
            {
                // A product id of 0 changes nothing. Otherwise the product is loaded and its
                // descriptive, unit, VAT, conai and category data replace the row's, and the
                // quantities are reset.
                if (Model.Entity.ProductId != 0)
                {
                    Model.Entity.Product = App.DatabaseContext.Products.FirstOrDefault(x => x.Id == Model.Entity.ProductId);

                    // The list is rebuilt with a filter on the product's own units, since the
                    // row's units are about to change to them.
                    MeasureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel(false);
                    MeasureUnitsEditableListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.Id == Model.Entity.Product.MainMeasureUnitId || x.Id == Model.Entity.Product.AlternativeMeasureUnitId);
                    MeasureUnitsEditableListViewModel.BuildListAsync(MeasureUnitsEditableListViewModel.ModelBuilder);

                    Model.Entity.CertificationId = Model.Entity.Product.CertificationId;
                    Model.Entity.Description2 = Model.Entity.Product.Description2;
                    Model.Entity.Description1 = Model.Entity.Product.Description1;
                    Model.Entity.Description3 = Model.Entity.Product.Description3;
                    Model.Entity.Dimension1 = Model.Entity.Product.Dimension1 ?? 0;
                    Model.Entity.Dimension2 = Model.Entity.Product.Dimension2 ?? 0;
                    Model.Entity.Dimension3 = Model.Entity.Product.Dimension3 ?? 0;
                    Model.Entity.MainMeasureUnitId = Model.Entity.Product.MainMeasureUnitId;
                    Model.Entity.AlternativeMeasureUnitId = Model.Entity.Product.AlternativeMeasureUnitId;
                    Model.Entity.Grammage = Model.Entity.Product.Grammage ?? 0;
                    Model.Entity.ProductCategory = Model.Entity.Product.ProductCategory;
                    Model.Entity.ProductCategoryId = Model.Entity.Product.ProductCategoryId;
                    Model.Entity.VatId = Model.Entity.Product.VatId;
                    Model.Entity.ConaiId = Model.Entity.Product.ConaiId;
                    Model.Entity.ConaiWeight = Model.Entity.Product.ConaiWeight;
                    Model.Entity.CertificationId = Model.Entity.Product.CertificationId;

                    // Set product transaction row values
                    Model.Entity.MainQuantity = 0;
                    Model.Entity.ValuePerUnit = 0;
                    // Invoice fields start set only when the product has a single unit. Example:
                    // main 3 and alternative 3 give invoice unit 3 with quantity and value 0; main
                    // 3 and alternative 5 leave all three null until a unit is chosen.
                    Model.Entity.InvoiceMeasureUnitId = Model.Entity.MainMeasureUnitId == Model.Entity.AlternativeMeasureUnitId ? Model.Entity.MainMeasureUnitId : (int?)null;
                    Model.Entity.InvoiceQuantity = Model.Entity.InvoiceMeasureUnitId == null ? (decimal?)null : 0;
                    Model.Entity.InvoiceValuePerUnit = Model.Entity.InvoiceMeasureUnitId == null ? (decimal?)null : 0;

                    // The pallet list is brought in line with the new product before the UDC flag
                    // and entity bindings are refreshed.
                    Model.UpdateProduct(Model.OutboundProductTransactionRowPalletsEditableListViewModel, true);
                    Model.NotifyPropertyChanged(nameof(Model.IsUdcHandled));
                    Model.NotifyPropertyChanged(nameof(Model.Entity));
                }
            }


            // A linked product overrides the conai id and weight taken from the row's product; its
            // ConaiId and ConaiWeight are read through a no-tracking context.
            if (e.PropertyName == nameof(Model.Entity.LinkedProductId) && !Model.Entity.LinkedProductId.IsNullOrZero())
            {
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var product = databaseContext.Products.AsNoTracking().FirstOrDefault(x => x.Id == Model.Entity.LinkedProductId);
                    Model.Entity.ConaiId = product.ConaiId;
                    Model.Entity.ConaiWeight = product.ConaiWeight;
                }
                Model.NotifyPropertyChanged(nameof(Model.Entity));
            }

            //When is_closed is changed for the related order, we have to perform a pallet selection so that no pallet is still reserved for this closed row.
            if (e.PropertyName == nameof(Model.Entity.IsClosed) && !Model.Entity.DeliveryId.IsNullOrZero())
            {
                // Lazy loading is off and the query is no-tracking, so SalesOrderRow and Order are
                // included explicitly to read IsLocked.
                Delivery deliveryRow;
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    databaseContext.Configuration.LazyLoadingEnabled = false;
                    deliveryRow = databaseContext.Deliveries.Where(x => x.Id == Model.Entity.DeliveryId).Include(x => x.SalesOrderRow).Include(x => x.SalesOrderRow.Order).AsNoTracking().FirstOrDefault();
                }
                // Pallets are reselected only when the sales order itself is locked; otherwise the
                // pallet list is left as it is.
                if (deliveryRow.SalesOrderRow.Order.IsLocked)
                {
                    Model.OutboundProductTransactionRowPalletsEditableListViewModel.SelectAllPallets();
                }
            }
            if (e.PropertyName == nameof(Model.Entity.ProductCategoryId))
            {
                Model.NotifyPropertyChanged(nameof(Model.IsCategoryMatchingTransactionType));
            }
            // The read-only state of the product picker depends on AreThereRelatedPallets.
            if (e.PropertyName == "AreThereRelatedPallets")
            {
                NotifyPropertyChanged(nameof(IsProductsSearchListReadOnly));
            }


            if (!Flag)
            {
                // Flag stays set until this block ends, so every assignment below that raises
                // another change skips the block instead of converting back.
                Flag = true;

                // When product transaction row main quantity or measure unit id is changed
                if (e.PropertyName == nameof(Model.Entity.MainQuantity))
                {
                    // The quantity is converted from the main unit to the alternative unit using
                    // the product, dimensions and grammage, then rounded to 2 decimals; for
                    // example 33.3333 becomes 33.33.
                    Model.Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.MainMeasureUnitId, Model.Entity.AlternativeMeasureUnitId,
                        Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.MainQuantity), 2);

                    // Cases in which the quantity and value to be displayed on the invoice are equivalent to those of the product transaction row
                    if (IsInvoiceQuantityAligned && Model.Entity.InvoiceMeasureUnitId.HasValue)
                    {
                        // The invoice quantity follows only while it was aligned, taking the main
                        // or the alternative quantity depending on the invoice unit.
                        Model.Entity.InvoiceQuantity = (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId) ? Model.Entity.MainQuantity : Model.Entity.AlternativeQuantity;
                    }
                }

                if (e.PropertyName == nameof(Model.Entity.MainMeasureUnitId))
                {
                    // A new main unit keeps the main quantity and re-derives the alternative
                    // quantity and AlternativeValuePerUnit, which is rounded to 7 decimals and is
                    // 0 when the alternative quantity is 0.
                    Model.Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.MainMeasureUnitId, Model.Entity.AlternativeMeasureUnitId,
                        Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.MainQuantity), 2);
                    Model.AlternativeValuePerUnit =
                        Model.Entity.AlternativeQuantity != 0
                        ? decimal.Round(((Model.Entity.ValuePerUnit ?? 0) * Model.Entity.MainQuantity) / Model.Entity.AlternativeQuantity, 7)
                        : 0;

                    // Refresh invoice measures unitst list
                    NotifyPropertyChanged("InvoiceMeasureUnits");
                    // With a single unit, the invoice is forced onto it and copies the main
                    // quantity and value.
                    if (Model.Entity.MainMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                    {
                        Model.Entity.InvoiceMeasureUnitId = Model.Entity.MainMeasureUnitId;
                        Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                        Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                    }
                    else if (Model.Entity.MainMeasureUnitId != Model.Entity.AlternativeMeasureUnitId)
                    {
                        // With two units, the invoice only follows when it is in the alternative
                        // unit; when it is in the main unit it keeps its values.
                        if (Model.Entity.AlternativeMeasureUnitId == Model.Entity.InvoiceMeasureUnitId)
                        {
                            Model.Entity.InvoiceQuantity = Model.Entity.AlternativeQuantity;
                            Model.Entity.InvoiceValuePerUnit = Model.AlternativeValuePerUnit;
                        }
                    }
                }

                // Same as last two, but inverted
                if (e.PropertyName == nameof(Model.Entity.ValuePerUnit))
                {
                    // The total ValuePerUnit times MainQuantity is spread over the alternative
                    // quantity. Example: 2 × 100 / 40 = 5.
                    Model.AlternativeValuePerUnit =
                        Model.Entity.AlternativeQuantity != 0
                        ? decimal.Round(((Model.Entity.ValuePerUnit ?? 0) * Model.Entity.MainQuantity) / Model.Entity.AlternativeQuantity, 7)
                        : 0;

                    // The invoice value follows only while aligned, taking the main or the
                    // alternative value according to the invoice unit.
                    if (IsInvoiceValuePerUnitAligned && Model.Entity.InvoiceMeasureUnitId.HasValue)
                    {
                        Model.Entity.InvoiceValuePerUnit = (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId) ? Model.Entity.ValuePerUnit : Model.AlternativeValuePerUnit;
                    }
                }

                if (e.PropertyName == nameof(Model.Entity.AlternativeQuantity))
                {
                    // The reverse conversion, from the alternative unit to the main unit, rounded
                    // to 2 decimals.
                    Model.Entity.MainQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.MainMeasureUnitId,
                        Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.AlternativeQuantity), 2);

                    if (IsInvoiceQuantityAligned && Model.Entity.InvoiceMeasureUnitId.HasValue)
                    {
                        Model.Entity.InvoiceQuantity = (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId) ? Model.Entity.MainQuantity : Model.Entity.AlternativeQuantity;
                    }
                }

                if (e.PropertyName == nameof(Model.Entity.AlternativeMeasureUnitId))
                {
                    // A new alternative unit keeps the alternative quantity and re-derives the
                    // main quantity and ValuePerUnit. Example: alternative value 5 × 40 / 100 = 2,
                    // or 0 when the main quantity is 0.
                    Model.Entity.MainQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.MainMeasureUnitId,
                        Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.AlternativeQuantity), 2);
                    Model.Entity.ValuePerUnit =
                        Model.Entity.MainQuantity != 0
                        ? decimal.Round(((Model.AlternativeValuePerUnit ?? 0) * Model.Entity.AlternativeQuantity) / Model.Entity.MainQuantity, 7)
                        : 0;

                    NotifyPropertyChanged("InvoiceMeasureUnits");

                    // With a single unit the invoice is forced onto it; with two units the invoice
                    // only follows when it is in the main unit.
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

                // Same as last two, but inverted
                if (e.PropertyName == nameof(Model.AlternativeValuePerUnit))
                {
                    // Inverse of the ValuePerUnit branch: the main value is derived from the
                    // alternative value, rounded to 7 decimals, and is 0 when the main quantity is
                    // 0.
                    Model.Entity.ValuePerUnit =
                        Model.Entity.MainQuantity != 0
                        ? decimal.Round(((Model.AlternativeValuePerUnit ?? 0) * Model.Entity.AlternativeQuantity) / Model.Entity.MainQuantity, 7)
                        : 0;

                    if (IsInvoiceValuePerUnitAligned && Model.Entity.InvoiceMeasureUnitId.HasValue)
                    {
                        Model.Entity.InvoiceValuePerUnit = (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId) ? Model.Entity.ValuePerUnit : Model.AlternativeValuePerUnit;
                    }
                }

                if (e.PropertyName == nameof(Model.Entity.InvoiceMeasureUnitId))
                {
                    // Switching the invoice unit copies that unit's quantity and value. An invoice
                    // unit matching neither row unit leaves both invoice fields unchanged.
                    if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                    {
                        Model.Entity.InvoiceQuantity = Model.Entity.AlternativeQuantity;
                        Model.Entity.InvoiceValuePerUnit = Model.AlternativeValuePerUnit;
                    }
                    else if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId)
                    {
                        Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                        Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                    }
                }

                // Display to the user whether or not the invoice quantity and value are aligned with those of the product transaction row
                if (e.PropertyName == nameof(Model.Entity.MainQuantity) || e.PropertyName == nameof(Model.Entity.MainMeasureUnitId) || e.PropertyName == nameof(Model.Entity.ValuePerUnit)
                    || e.PropertyName == nameof(Model.Entity.AlternativeQuantity) || e.PropertyName == nameof(Model.Entity.AlternativeMeasureUnitId) || e.PropertyName == nameof(Model.AlternativeValuePerUnit)
                    || e.PropertyName == nameof(Model.Entity.InvoiceQuantity) || e.PropertyName == nameof(Model.Entity.InvoiceMeasureUnitId) || e.PropertyName == nameof(Model.Entity.InvoiceValuePerUnit))
                {
                    // Any quantity, unit or value change may break or restore alignment, so both
                    // flags are recomputed.
                    UpdateIsInvoiceQuantityAligned();
                    UpdateIsInvoiceValuePerUnitAligned();
                }

                // Cleared only here, after every branch, so the next top-level change runs the
                // block again.
                Flag = false;
            }
        }

        /// <summary>
        /// With no invoice unit, or an invoice unit matching neither row unit, the flag keeps its
        /// previous value. Example: invoice unit = main unit, invoice quantity 100 and main
        /// quantity 100 give true; 90 gives false.
        /// </summary>
        private void UpdateIsInvoiceQuantityAligned()
        {
            if (Model.Entity.InvoiceMeasureUnitId.HasValue)
            {
                if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId)
                {
                    IsInvoiceQuantityAligned = Model.Entity.InvoiceQuantity == Model.Entity.MainQuantity;
                    return;
                }
                if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                {
                    IsInvoiceQuantityAligned = Model.Entity.InvoiceQuantity == Model.Entity.AlternativeQuantity;
                }
            }
        }

        /// <summary>
        /// Same rule as the quantity check, for values: the invoice value is compared with
        /// ValuePerUnit or with AlternativeValuePerUnit according to the invoice unit.
        /// </summary>
        public void UpdateIsInvoiceValuePerUnitAligned()
        {
            if (Model.Entity.InvoiceMeasureUnitId.HasValue)
            {
                if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId)
                {
                    IsInvoiceValuePerUnitAligned = Model.Entity.InvoiceValuePerUnit == Model.Entity.ValuePerUnit;
                    return;
                }
                if (Model.Entity.InvoiceMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                {
                    IsInvoiceValuePerUnitAligned = Model.Entity.InvoiceValuePerUnit == Model.AlternativeValuePerUnit;
                }
            }
        }

        /// <summary>
        /// Show or hide the pallets list
        /// </summary>
        private void ShowPalletsList()
        {
            Model.IsPalletsListVisible = !Model.IsPalletsListVisible;

            // The main quantity is flagged as auto-updated only when it equals the total of the
            // checked pallets at the moment of the toggle. Example: 100 and 100 give true; 100 and
            // 90 give false.
            if (Model.Entity.MainQuantity == Model.TotalPalletQuantity)
            {
                Model.IsMainQuantityAutoUpdated = true;
            }
            else
            {
                Model.IsMainQuantityAutoUpdated = false;
            }
        }

        /// <summary>
        /// Select the mode : icons or list, of the pallets list
        /// </summary>
        /// <param name="param">Pallets list icons mode selected</param>
        private void SelectPalletsViewMode(object param)
        {
            // Only "Icon" and "List" change the mode; any other value leaves it as it is.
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
        /// Can we save this ProductTransactionRowPallet
        /// </summary>
        /// <returns>bool : Can we save the Model</returns>
        public override bool CanSave()
        {
            // Raised on every check so the certification warning refreshes whenever the save
            // command is re-evaluated.
            Model.NotifyPropertyChanged(nameof(Model.CertificationWarning));

            // For UDC-handled rows the checked pallets must add up to exactly the main quantity.
            // Example: pallets totalling 90 against a main quantity of 100 block saving.
            return Model.IsCategoryMatchingTransactionType
                && Model.Validate()
                && (!Model.IsUdcHandled || Model.TotalPalletQuantity == Model.Entity.MainQuantity);
        }

        public override async Task<bool> SaveAsync()
        {
            try
            {
                // The wait cursor and IsSavingRow are reset on both the success path and the
                // failure path.
                Mouse.OverrideCursor = Cursors.Wait;

                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = true;
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();

                //We close the dialog, but the view model will still be usefull for this method
                Application.Current.Dispatcher.Invoke(() => CloseDialog());

                #region Prepare views model for the request
                // Three disjoint groups: pallets just split; unchecked pallets not just split
                // whose entity IsNew; and unchecked pallets not just split whose entity is not
                // new. Checked pallets that were not split stay on the row.
                var splittedPalletsList = Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => x.HasJustBeenSplitted ? true : false).ToList();
                var uncheckedNonNewMovableViewModels = new List<ProductTransactionRowPalletModel>(Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => x.IsChecked == false && x.HasJustBeenSplitted == false && x.Entity.IsNew ? true : false));
                var uncheckedMovableViewModels = new List<ProductTransactionRowPalletModel>(Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => x.IsChecked == false && x.HasJustBeenSplitted == false && !x.Entity.IsNew ? true : false));

                // A split pallet's father is marked downloaded and the new pallet points to this
                // row. If it is still checked it also leaves through this row; if unchecked, its
                // link record is removed from the row, the list and the context.
                foreach (ProductTransactionRowPalletModel productTransactionRowPalletModel in splittedPalletsList)
                {
                    productTransactionRowPalletModel.Entity.Pallet.FatherPallet.HasBeenDownloaded = true;

                    productTransactionRowPalletModel.Entity.Pallet.InboundProductTransactionRow = Model.Entity;
                    productTransactionRowPalletModel.Entity.Pallet.InboundProductTransactionRowId = Model.Entity.Id;
                    if (productTransactionRowPalletModel.IsChecked == true)
                    {
                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRow = Model.Entity;
                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRowId = Model.Entity.Id;
                    }
                    else
                    {
                        Model.Entity.ProductTransactionRowPallets.Remove(productTransactionRowPalletModel.Entity);
                        Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Remove(productTransactionRowPalletModel);
                        App.DatabaseContext.ProductTransactionRowPallets.Remove(productTransactionRowPalletModel.Entity);
                    }
                }
                //Transfer requested rows reset
                if (Model.IsTransfer == true)
                {
                    // Iterates a copy because the loop removes each model from the list it came
                    // from.
                    foreach (ProductTransactionRowPalletModel productTransactionRowPalletModel in uncheckedMovableViewModels.ToList())
                    {
                        if (productTransactionRowPalletModel.Entity.Pallet == null)
                        {
                            productTransactionRowPalletModel.Entity.Pallet = App.DatabaseContext.Pallets.Where(x => x.Id == productTransactionRowPalletModel.Entity.PalletId).First();
                        }

                        List<ProductTransactionRowPallet> allPalletProductTransactionRowPalletsList = App.DatabaseContext.ProductTransactionRowPallets.Where(x => x.PalletId == productTransactionRowPalletModel.Entity.PalletId).ToList();

                        allPalletProductTransactionRowPalletsList.Remove(productTransactionRowPalletModel.Entity);

                        // The return location is the deposit's default inbound location, or its
                        // first non-deleted location when there is no default.
                        int depositLocationId = 0;
                        DepositLocation depositLocation = null;
                        var productTransaction = App.DatabaseContext.ProductTransactions.Include("Deposit").AsNoTracking().Where(x => x.Id == ((Model.Entity as ProductTransactionRow).ProductTransactionId)).FirstOrDefault();
                        if (productTransaction.Deposit.DefaultInboundLocationId.IsNullOrZero())
                        {
                            depositLocation = App.DatabaseContext.DepositLocations.Where(x => x.DepositId == productTransaction.Deposit.Id && x.IsDeleted == false).First();
                            depositLocationId = depositLocation.Id;
                        }
                        else
                        {
                            depositLocationId = productTransaction.Deposit.DefaultInboundLocationId ?? 0;
                            depositLocation = App.DatabaseContext.DepositLocations.Where(x => x.Id == depositLocationId).First();
                        }

                        // The pallet is back in stock at that location and no longer bound to an
                        // outbound row.
                        productTransactionRowPalletModel.Entity.Pallet.HasBeenDownloaded = false;
                        productTransactionRowPalletModel.Entity.Pallet.DepositLocation = depositLocation;
                        productTransactionRowPalletModel.Entity.Pallet.DepositLocationId = depositLocationId;
                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRow = null;
                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRowId = null;


                        Model.Entity.ProductTransactionRowPallets.Remove(productTransactionRowPalletModel.Entity);
                        Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Remove(productTransactionRowPalletModel);
                    }
                }
                else
                {
                    // Outside transfers, unchecked existing pallets are released from this row but
                    // keep their location.
                    foreach (var productTransactionRowPalletModel in uncheckedMovableViewModels.ToList())
                    {
                        if (productTransactionRowPalletModel.Entity.Pallet == null)
                        {
                            productTransactionRowPalletModel.Entity.Pallet = App.DatabaseContext.Pallets.Where(x => x.Id == productTransactionRowPalletModel.Entity.PalletId).First();
                        }

                        productTransactionRowPalletModel.Entity.Pallet.HasBeenDownloaded = false;

                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRow = null;
                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRowId = null;

                        Model.Entity.ProductTransactionRowPallets.Remove(productTransactionRowPalletModel.Entity);
                        Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Remove(productTransactionRowPalletModel);
                    }
                }
                // The link records of the released pallets are removed from the context after the
                // loops above have updated their pallets.
                App.DatabaseContext.ProductTransactionRowPallets.RemoveRange(uncheckedMovableViewModels.Select(x => x.Entity));
                // Unchecked pallets with new entities are flagged deleted, dropped from the list
                // and then removed from the context.
                foreach (ProductTransactionRowPalletModel productTransactionRowPalletModel in uncheckedNonNewMovableViewModels.ToList())
                {
                    productTransactionRowPalletModel.Entity.IsDeleted = true;
                    Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Remove(productTransactionRowPalletModel);
                }

                App.DatabaseContext.ProductTransactionRowPallets.RemoveRange(uncheckedNonNewMovableViewModels.Select(x => x.Entity));

                //Update the data for the input pallets
                if (Model.IsTransfer == true)
                {
                    //For the deposit handling, if the product transaction is using an input deposit, input pallets need to be associated to the default inbound location of this deposit
                    DepositLocation locationDepotFin = null;
                    // In a transfer, the pallets left on the row move to the holder deposit's
                    // default inbound location, or to its first non-deleted location when there is
                    // no default.
                    var holderDeposit = App.DatabaseContext.Deposits.Include("DefaultInboundLocation").AsNoTracking().Where(x => x.Id == (Model.Entity as ProductTransactionRow).ProductTransaction.HolderDepositId).FirstOrDefault();

                    int depositLocationId = 0;
                    if (holderDeposit.DefaultInboundLocationId.IsNullOrZero())
                    {
                        locationDepotFin = App.DatabaseContext.DepositLocations.Where(x => x.DepositId == holderDeposit.Id && x.IsDeleted == false).First();

                        depositLocationId = locationDepotFin.Id;
                    }
                    else
                    {
                        depositLocationId = holderDeposit.DefaultInboundLocationId ?? 0;
                        locationDepotFin = App.DatabaseContext.DepositLocations.Where(x => x.Id == depositLocationId).First();

                    }

                    // Whether the transaction's deposit is UDC-handled decides the pallet state:
                    // if it is, the pallets are not downloaded and not tied to this row; otherwise
                    // they are downloaded and tied to it.
                    int? inboundRowId = App.DatabaseContext.Deposits.Where(x => x.Id == Model.Entity.ProductTransaction.DepositId).First().IsUdcHandled ? null as int? : Model.Entity.Id;

                    ProductTransactionRow inboundRow = App.DatabaseContext.Deposits.Where(x => x.Id == Model.Entity.ProductTransaction.DepositId).First().IsUdcHandled ? null : Model.Entity;

                    foreach (var productTransactionRowPalletModel in Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
                    {
                        productTransactionRowPalletModel.Entity.Pallet.HasBeenDownloaded = !App.DatabaseContext.Deposits.Where(x => x.Id == Model.Entity.ProductTransaction.DepositId).First().IsUdcHandled;


                        productTransactionRowPalletModel.Entity.Pallet.DepositLocation = locationDepotFin;
                        productTransactionRowPalletModel.Entity.Pallet.DepositLocationId = depositLocationId;
                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRow = inboundRow;
                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRowId = inboundRowId;
                    }
                }
                else
                {
                    foreach (var productTransactionRowPalletModel in Model.OutboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
                    {
                        // Outside transfers, every pallet still on the row leaves through this
                        // row.
                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRow = Model.Entity;
                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRowId = Model.Entity.Id;
                    }
                }

                //If this OutboundProductTransactionRow is related to a delivery row, its IsClosed has already been updated, but the sales order related to this delivery must be updated
                if (!Model.Entity.DeliveryId.IsNullOrZero())
                {
                    // The delivery's sales order row takes this row's IsClosed value.
                    App.DatabaseContext.Deliveries.Include(x => x.SalesOrderRow).First(x => x.Id == Model.Entity.DeliveryId).SalesOrderRow.IsClosed = Model.Entity.IsClosed;
                }
                #endregion


                // The model's change handlers are detached for both saves and attached again
                // afterwards.
                Model.UnsetPropertyChangedEvents();

                // The first save gives pallets added in this save their ids, which the SSCC loop
                // below builds from.
                App.DatabaseContext.SaveChanges();

                #region Ups
                if (Model.IsUdcHandled)
                {
                    // A null UDC number is stored as 0.
                    Model.Entity.UdcNumber = Model.ModelUdcNumber ?? 0;
                }

                // Every pallet in the context still without an SSCC (an empty string) gets one
                // built from its id, and its barcode takes the same value.
                foreach (Pallet pallet in App.DatabaseContext.Pallets.Where(x => x.Sscc == ""))
                {
                    pallet.Sscc = ERP.Domain.Components.Utility.BuildSscc(pallet.Id, false);
                    pallet.Barcode = pallet.Sscc;
                }

                // The second save stores those SSCCs and barcodes.
                App.DatabaseContext.SaveChanges();
                #endregion

                //We inform the user and close the dialog
                Application.Current.Dispatcher.Invoke(() =>
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar", ""))
                );

                Model.SetPropertyChangedEvents();

                var ptredlvm = (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel);

                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.NotifyPropertyChanged(nameof(ProductTransactionModel.HasRows));
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged(nameof(ProductTransaction.Deposit));

                if ((SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.IsDepositRelated)
                {
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged(nameof(ProductTransaction.HolderDeposit));
                }

                // Discounts are normalised again after the save.
                Model.SetDiscountsToZeroIfNull();

                // The pallets list is shown again so the next opening of the row starts from a
                // visible list.
                Model.IsPalletsListVisible = true;

                //When a product transaction row is updated, the udc number (and the displayed number in the grid) gets back to the value in the database.
                //Being useless to do a database query here for that, we only adjust the udc number in the udc editor in the grids viewmodel.
                Model.NotifyPropertyChanged(nameof(Model.ModelUdcNumber));

                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = false;
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();

                Mouse.OverrideCursor = null;

                return true;
            }
            catch (Exception ex)
            {
                // On any failure the IsSavingRow flag and the add command are reset, the model
                // events are attached again, and the dialog stays closed.
                Console.WriteLine(ex);
                // Detaching before attaching leaves exactly one set of handlers, whether the
                // failure happened before or after the detach inside the try block.
                Model.UnsetPropertyChangedEvents();
                Model.SetPropertyChangedEvents();
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = false;
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();
                Application.Current.Dispatcher.Invoke(() =>
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""))
                );
                Mouse.OverrideCursor = null;

                return false;
            }
        }

        public override void OpenNotes(object param)
        {
            // The notes view model reads note usages and notes from the shared
            // App.DatabaseContext.
            var notesViewModel = new NotesViewModel<ProductTransactionRow, ProductTransactionRowModel>(App.DatabaseContext.NoteUsages, App.DatabaseContext.Notes, Model);
            NotesWindow notesWindow = new NotesWindow(notesViewModel);
            WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        /// <summary>
        /// Cancel rolls back every pending change in the shared App.DatabaseContext, not only this
        /// row's: deleted entries become unchanged, modified ones get their original values back,
        /// and added ones are detached.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });

            // The list is materialised first because changing entry states while enumerating the
            // change tracker would alter the sequence being read.
            var changedEntries = ((System.Data.Entity.DbContext)App.DatabaseContext).ChangeTracker.Entries().Where(x => x.State != System.Data.Entity.EntityState.Unchanged).ToList();

            foreach (var change in changedEntries)
            {
                switch (change.State)
                {
                    case System.Data.Entity.EntityState.Deleted:
                        change.State = System.Data.Entity.EntityState.Unchanged;
                        break;
                    case System.Data.Entity.EntityState.Modified:
                        // Original values are copied back before the state is reset, so the entity
                        // in memory also shows the old values.
                        change.CurrentValues.SetValues(change.OriginalValues);
                        change.State = System.Data.Entity.EntityState.Unchanged;
                        break;
                    case System.Data.Entity.EntityState.Added:
                        // Added entities are only detached; they stay in any collections that
                        // still hold them.
                        change.State = System.Data.Entity.EntityState.Detached;
                        break;
                }
            }

            // Leaves the pallets list visible for the next opening of the row.
            Model.IsPalletsListVisible = true;
        }

        public override bool CanDelete()
        {
            // A row whose pallets have already been used can't be deleted.
            return !Model.OutboundProductTransactionRowPalletsEditableListViewModel.HasPalletsBeenUsed;
        }

        public override void Delete()
        {
            // The model deletes through the shared context; the row is then removed from the
            // parent list, which is notified.
            Model.Delete(App.DatabaseContext);

            SourceEditableListViewModel.ModelsList.Remove(Model);
            NotifyPropertyChanged(nameof(SourceEditableListViewModel));

            var ptredlvm = (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel);

            (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.NotifyPropertyChanged(nameof(ProductTransactionModel.HasRows));
            (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged(nameof(ProductTransaction.Deposit));

            // Transfers also refresh the holder deposit binding and transformations the machine
            // binding; other types refresh neither.
            if (Model.IsTransfer)
            {
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged(nameof(ProductTransaction.HolderDeposit));
            }
            else if (Model.IsTransformation)
            {
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged(nameof(ProductTransaction.Machine));
            }
        }

        /// <summary>
        /// Apply some Purchase Order Row fields to the ProductTransaction
        /// </summary>
        /// <param name="purchaseOrderRow"></param>
        public void CheckPurchaseOrderRow(PurchaseOrderRow purchaseOrderRow)
        {
            // If only one purchase order row is related to the product transaction
            if (purchaseOrderRow != null)
            {
                // When no row of the transaction has a purchase order row yet, the purchase
                // order's carriage, transport, payment, deadline, currency, agent, exchange rate
                // and discounts become the transaction header, and the order row's discounts go to
                // this row.
                if (Model.Entity.ProductTransaction.ProductTransactionRows.Where(x => x.PurchaseOrderRowId != null).Count() == 0)
                {
                    Model.Entity.ProductTransaction.CarriageType = purchaseOrderRow.PurchaseOrder.CarriageType;
                    Model.Entity.ProductTransaction.CarriageTypeId = purchaseOrderRow.PurchaseOrder.CarriageTypeId;
                    Model.Entity.ProductTransaction.TransportType = purchaseOrderRow.PurchaseOrder.TransportType;
                    Model.Entity.ProductTransaction.TransportTypeId = purchaseOrderRow.PurchaseOrder.TransportTypeId;
                    Model.Entity.ProductTransaction.PaymentMethod = purchaseOrderRow.PurchaseOrder.PaymentMethod;
                    Model.Entity.ProductTransaction.PaymentMethodId = purchaseOrderRow.PurchaseOrder.PaymentMethodId;
                    Model.Entity.ProductTransaction.Deadline = purchaseOrderRow.PurchaseOrder.Deadline;
                    Model.Entity.ProductTransaction.DeadlineId = purchaseOrderRow.PurchaseOrder.DeadlineId;
                    Model.Entity.ProductTransaction.Currency = purchaseOrderRow.PurchaseOrder.Currency;
                    Model.Entity.ProductTransaction.CurrencyId = purchaseOrderRow.PurchaseOrder.CurrencyId;
                    Model.Entity.ProductTransaction.SalesAgent = purchaseOrderRow.PurchaseOrder.Supplier.SalesAgent;
                    Model.Entity.ProductTransaction.SalesAgentId = purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId;
                    Model.Entity.ProductTransaction.ExchangeRateValue = purchaseOrderRow.PurchaseOrder.ExchangeRateValue;
                    Model.Entity.ProductTransaction.Discount1 = purchaseOrderRow.PurchaseOrder.Discount1;
                    Model.Entity.ProductTransaction.Discount2 = purchaseOrderRow.PurchaseOrder.Discount2;
                    Model.Entity.Discount1 = purchaseOrderRow.Discount1;
                    Model.Entity.Discount2 = purchaseOrderRow.Discount2;
                }
                else if (Model.Entity.ProductTransaction.ProductTransactionRows.Where(x => x.PurchaseOrderRowId != null && x.Id != purchaseOrderRow.Id).Count() > 0)
                {
                    // The row still takes the order row's discounts, but the header is only
                    // compared: OrderAltertFlag is true when any of the nine header fields differs
                    // from the purchase order.
                    Model.Entity.Discount1 = purchaseOrderRow.Discount1;
                    Model.Entity.Discount2 = purchaseOrderRow.Discount2;

                    if (Model.Entity.ProductTransaction.CarriageTypeId == purchaseOrderRow.PurchaseOrder.CarriageTypeId
                    && Model.Entity.ProductTransaction.TransportTypeId == purchaseOrderRow.PurchaseOrder.TransportTypeId
                    && Model.Entity.ProductTransaction.PaymentMethodId == purchaseOrderRow.PurchaseOrder.PaymentMethodId
                    && Model.Entity.ProductTransaction.DeadlineId == purchaseOrderRow.PurchaseOrder.DeadlineId
                    && Model.Entity.ProductTransaction.CurrencyId == purchaseOrderRow.PurchaseOrder.CurrencyId
                    && Model.Entity.ProductTransaction.SalesAgentId == purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId
                    && Model.Entity.ProductTransaction.ExchangeRateValue == purchaseOrderRow.PurchaseOrder.ExchangeRateValue
                    && Model.Entity.ProductTransaction.Discount1 == purchaseOrderRow.PurchaseOrder.Discount1
                    && Model.Entity.ProductTransaction.Discount2 == purchaseOrderRow.PurchaseOrder.Discount2)
                    {
                        OrderAltertFlag = false;
                    }
                    else OrderAltertFlag = true;
                }
            }
        }

        /// <summary>
        /// Apply some Sales Order Row fields to the ProductTransaction
        /// </summary>
        /// <param name="salesOrderRow"></param>
        public void CheckSalesOrderRow(SalesOrderRow salesOrderRow)
        {
            // If only one sales order row is related to the product transaction
            if (salesOrderRow != null)
            {
                // Same pattern for sales: header fields come from the sales order row and the
                // customer's sales agent. The order's Discount1 and Discount2 go to the header,
                // while RowDiscount1 and RowDiscount2 go to this row.
                if (Model.Entity.ProductTransaction.ProductTransactionRows.Where(x => x.DeliveryId != null).Count() == 0)
                {
                    Model.Entity.ProductTransaction.CarriageType = salesOrderRow.CarriageType;
                    Model.Entity.ProductTransaction.CarriageTypeId = salesOrderRow.CarriageTypeId;
                    Model.Entity.ProductTransaction.TransportType = salesOrderRow.TransportType;
                    Model.Entity.ProductTransaction.TransportTypeId = salesOrderRow.TransportTypeId;
                    Model.Entity.ProductTransaction.PaymentMethod = salesOrderRow.PaymentMethod;
                    Model.Entity.ProductTransaction.PaymentMethodId = salesOrderRow.PaymentMethodId;
                    Model.Entity.ProductTransaction.Deadline = salesOrderRow.Deadline;
                    Model.Entity.ProductTransaction.DeadlineId = salesOrderRow.DeadlineId;
                    Model.Entity.ProductTransaction.Currency = salesOrderRow.Currency;
                    Model.Entity.ProductTransaction.CurrencyId = salesOrderRow.CurrencyId;
                    Model.Entity.ProductTransaction.SalesAgent = salesOrderRow.Order.Customer.SalesAgent;
                    Model.Entity.ProductTransaction.SalesAgentId = salesOrderRow.Order.Customer.SalesAgentId;
                    Model.Entity.ProductTransaction.ExchangeRateValue = salesOrderRow.ExchangeRateValue;
                    Model.Entity.ProductTransaction.Discount1 = salesOrderRow.Discount1;
                    Model.Entity.ProductTransaction.Discount2 = salesOrderRow.Discount2;
                    Model.Entity.Discount1 = salesOrderRow.RowDiscount1;
                    Model.Entity.Discount2 = salesOrderRow.RowDiscount2;
                }
                else if (Model.Entity.ProductTransaction.ProductTransactionRows.Where(x => x.DeliveryId != null).Count() > 0)
                {
                    // With delivery rows already present, only the row discounts are copied, and
                    // OrderAltertFlag is set when any header field differs from the sales order
                    // row.
                    Model.Entity.Discount1 = salesOrderRow.RowDiscount1;
                    Model.Entity.Discount2 = salesOrderRow.RowDiscount2;

                    if (Model.Entity.ProductTransaction.CarriageTypeId == salesOrderRow.CarriageTypeId
                    && Model.Entity.ProductTransaction.TransportTypeId == salesOrderRow.TransportTypeId
                    && Model.Entity.ProductTransaction.PaymentMethodId == salesOrderRow.PaymentMethodId
                    && Model.Entity.ProductTransaction.DeadlineId == salesOrderRow.DeadlineId
                    && Model.Entity.ProductTransaction.CurrencyId == salesOrderRow.CurrencyId
                    && Model.Entity.ProductTransaction.SalesAgentId == salesOrderRow.Order.Customer.SalesAgentId
                    && Model.Entity.ProductTransaction.ExchangeRateValue == salesOrderRow.ExchangeRateValue
                    && Model.Entity.ProductTransaction.Discount1 == salesOrderRow.Discount1
                    && Model.Entity.ProductTransaction.Discount2 == salesOrderRow.Discount2)
                    {
                        OrderAltertFlag = false;
                    }
                    else OrderAltertFlag = true;
                }
            }
        }
        #endregion
    }
}
