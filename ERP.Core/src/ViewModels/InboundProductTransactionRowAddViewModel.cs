/*
 * Drives the dialog for adding or editing one row of an inbound product transaction, and keeps the
 * row's quantities, prices and invoice fields consistent as the user edits them. One handler
 * listens to both the model and its entity. Choosing a purchase order row, production order row,
 * delivery, product or linked product pulls values from the database into the row. Edits to
 * quantities, units or prices cascade through unit conversion into the alternative and invoice
 * fields, with a flag that guards against re-entry. Lazily built search lists supply the choices,
 * filtered by the transaction's supplier, customer or product group. Saving a new row writes
 * through the shared App.DatabaseContext in several passes so that generated ids exist before
 * pallets are linked and coded, and cancelling rolls back every pending change in that shared
 * context.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.Helpers;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using Utility = ERP.Domain.Components.Utility;
using static ERP.Domain.Utilities.MathExtensions.MathExtensions;
using AppSettings = ERP.Domain.Components.AppSettings;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Specialises the base add view model for ProductTransactionRow entities. Model, Window,
    /// SourceEditableListViewModel and CloseDialog all come from the base class.
    /// </summary>
    public class InboundProductTransactionRowAddViewModel : BaseAddViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region Commands

        /// <summary>
        /// Each command backing field is created on first read and then reused, so bindings always
        /// see the same instance.
        /// </summary>
        private DelegateCommand _clearExternalCodesCommand;
        public DelegateCommand ClearExternalCodesCommand
        {
            get
            {
                if (_clearExternalCodesCommand == null)
                {
                    // Delegates to the model; the public ClearExternalCodes method below does the
                    // same for callers in code.
                    _clearExternalCodesCommand = new DelegateCommand((param) =>
                    {
                        Model.ClearExternalCodes();
                    });
                }
                return _clearExternalCodesCommand;
            }
        }

        private DelegateCommand _showPalletsListCommand;
        public DelegateCommand ShowPalletsListCommand
        {
            get
            {
                if (_showPalletsListCommand == null)
                {
                    // Toggles the visibility of the pallets list through ShowPalletsList.
                    _showPalletsListCommand = new DelegateCommand((param) =>
                    {
                        ShowPalletsList();
                    });
                }
                return _showPalletsListCommand;
            }
        }

        private DelegateCommand _selectPalletsViewModeCommand;
        public DelegateCommand SelectPalletsViewModeCommand
        {
            get
            {
                if (_selectPalletsViewModeCommand == null)
                {
                    // Passes the command parameter through unchanged; SelectPalletsViewMode acts
                    // only on "Icon" or "List".
                    _selectPalletsViewModeCommand = new DelegateCommand((param) =>
                    {
                        SelectPalletsViewMode(param);
                    });
                }
                return _selectPalletsViewModeCommand;
            }
        }

        #endregion

        /// <summary>
        /// Read from application settings on every access rather than cached, so a changed setting
        /// shows the next time the binding reads it.
        /// </summary>
        public int PriceDecimalsNumber => AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");

        /// <summary>
        /// True only when both unit ids are set (non-zero) and differ. For example, main 3 with
        /// alternative 3, or alternative 0, gives false.
        /// </summary>
        public bool IsAlternativeQuantityColumnUsable => Model.Entity.MainMeasureUnitId != Model.Entity.AlternativeMeasureUnitId && Model.Entity.AlternativeMeasureUnitId != 0 && Model.Entity.MainMeasureUnitId != 0;
        /// <summary>
        /// Width as a string for the view; "0" collapses the alternative quantity column whenever
        /// IsAlternativeQuantityColumnUsable is false. InvoiceMeasureUnits raises change notices
        /// for both of these properties each time it is read.
        /// </summary>
        public string AlternativeQuantityColumnWidth => !IsAlternativeQuantityColumnUsable ? "0" : "125";

        public bool IsPaymentMethodMatching //Usato per segnalare se il pagamento del documento è coincidente con il pagamento dell'ordine di riferimento
        {
            get
            {
                // A row with no linked purchase order row counts as matching, so no warning shows.
                if (Model.Entity.PurchaseOrderRow == null)
                    return true;
                // Compares navigation properties already loaded in memory, unlike
                // PurchaseOrderRowPaymentMethodAlert, which rereads both records from the
                // database. Both payment method and deadline must agree.
                if (Model.Entity.PurchaseOrderRow.PurchaseOrder.PaymentMethodId == Model.Entity.ProductTransaction.PaymentMethodId && Model.Entity.PurchaseOrderRow.PurchaseOrder.DeadlineId == Model.Entity.ProductTransaction.DeadlineId)
                    return true;
                return false;
            }
        }

        public bool IsInvoiceAvailable //Usato per stabilire se la fattura è disponibile e non ancora caricata
        {
            get
            {
                // An unsaved transaction (id null or 0) has no stored type yet, so invoicing is
                // treated as unavailable. The handler then copies main values straight into the
                // invoice fields.
                if (Model.Entity.ProductTransactionId.IsNullOrZero())
                    return false;
                using ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                ProductTransaction productTransaction = databaseContext.ProductTransactions.Include(x => x.TransactionType).Where(x => x.Id == Model.Entity.ProductTransactionId).FirstOrDefault();
                // Invoicing counts as available whenever the type's InvoicingId differs from the
                // configured _notReferredId.
                return productTransaction.TransactionType.InvoicingId != _notReferredId;
            }
        }

        /// <summary>
        /// Stays true while the conversion block in OnModelOrEntityPropertyChanged runs. The writes
        /// there raise PropertyChanged again, and while this is true those nested calls skip the
        /// conversions, so MainQuantity and AlternativeQuantity do not keep converting each other
        /// back and forth.
        /// </summary>
        private bool Flag { get; set; } //Serve a prevenire la chiamata ricorsiva dell'evento di PropertyChanged

        private bool _isInvoiceQuantityAligned;
        /// <summary>
        /// Records whether the invoice quantity still equals the quantity expressed in the invoice
        /// unit. The handler reads the value from before the current edit to decide whether to
        /// carry a new quantity into the invoice, so an invoice quantity the user changed by hand
        /// is left alone.
        /// </summary>
        public bool IsInvoiceQuantityAligned
        {
            get { return _isInvoiceQuantityAligned; }
            set
            {
                _isInvoiceQuantityAligned = value;
                NotifyPropertyChanged("IsInvoiceQuantityAligned");
            }
        }

        private bool _isInvoiceValuePerUnitAligned;
        /// <summary>
        /// Plays the same role as IsInvoiceQuantityAligned, but compares the invoice price per unit
        /// with ValuePerUnit or AlternativeValuePerUnit.
        /// </summary>
        public bool IsInvoiceValuePerUnitAligned
        {
            get { return _isInvoiceValuePerUnitAligned; }
            set
            {
                _isInvoiceValuePerUnitAligned = value;
                NotifyPropertyChanged("IsInvoiceValuePerUnitAligned");
            }
        }

        private bool _orderAltertFlag { get; set; }
        /// <summary>
        /// Set by CheckPurchaseOrderRow and CheckSalesOrderRow; true when the transaction header
        /// terms differ from those of the referenced order.
        /// </summary>
        public bool OrderAltertFlag
        {
            get { return _orderAltertFlag; }
            set
            {
                _orderAltertFlag = value;
                NotifyPropertyChanged("OrderAltertFlag");
            }
        }

        private bool _isProductionOrderRowsSearchListEnabled;
        /// <summary>
        /// Set when a purchase order row is picked. It first follows the transaction type's
        /// IsProductionOrderReference, then is forced to false if that order row already names a
        /// production order row.
        /// </summary>
        public bool IsProductionOrderRowsSearchListEnabled
        {
            get { return _isProductionOrderRowsSearchListEnabled; }
            set
            {
                _isProductionOrderRowsSearchListEnabled = value;
                NotifyPropertyChanged("IsProductionOrderRowsSearchListEnabled");
            }
        }

        private CertificationsEditableListViewModel _certificationsEditableListViewModel;
        /// <summary>
        /// Lookup list created on first read and kept for the life of this view model; the lists
        /// below that have setters raise a change notice when replaced.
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

        private Dictionary<int, string> _productGroupComboItems;
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using ProductGroupModel productGroup = new ProductGroupModel();
                    // Built once from the non-deleted groups, mapping id to "Code - Description".
                    // Groups added later are not seen until a new view model is created.
                    _productGroupComboItems = productGroup.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                }
                return _productGroupComboItems;
            }
        }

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
                NotifyPropertyChanged("ProductCategoriesEditableListViewModel");
            }
        }

        /// <summary>
        /// Replaced whenever ProductId changes with a list restricted to the product's main and
        /// alternative units; the setter's notice lets the view rebind to the new instance.
        /// </summary>
        private MeasureUnitsEditableListViewModel _measureUnitsEditableListViewModel { get; set; }
        public MeasureUnitsEditableListViewModel MeasureUnitsEditableListViewModel
        {
            get
            {
                if (_measureUnitsEditableListViewModel == null)
                {
                    _measureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel(false);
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

        public ObservableCollection<MeasureUnit> _invoiceMeasureUnits;
        /// <summary>
        /// Rebuilt against the entity's current unit ids on every read. Each non-zero id is looked
        /// up with First, which requires that unit to exist, and the unit is added if absent; then
        /// any entry matching neither id is dropped.
        /// </summary>
        public ObservableCollection<MeasureUnit> InvoiceMeasureUnits
        {
            get
            {
                if (_invoiceMeasureUnits == null)
                {
                    _invoiceMeasureUnits = new ObservableCollection<MeasureUnit>();
                }
                if (Model.Entity.MainMeasureUnitId != 0)
                {
                    MeasureUnit mainMeasureUnitFound = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.MainMeasureUnitId).First();
                    if (!_invoiceMeasureUnits.Contains(mainMeasureUnitFound))
                    {
                        _invoiceMeasureUnits.Add(mainMeasureUnitFound);
                    }
                }
                if (Model.Entity.AlternativeMeasureUnitId != 0)
                {
                    MeasureUnit alternativeMeasureUnitFound = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.AlternativeMeasureUnitId).First();
                    if (!_invoiceMeasureUnits.Contains(alternativeMeasureUnitFound))
                    {
                        _invoiceMeasureUnits.Add(alternativeMeasureUnitFound);
                    }
                }
                // After each RemoveAt the index steps back by one, so the element shifted into
                // slot i is not skipped. For example, [kg, m, pcs] with main kg and alternative
                // pcs drops m at i=1, then rechecks i=1, which now holds pcs.
                for (int i = 0; i < _invoiceMeasureUnits.Count(); i++)
                {
                    if (_invoiceMeasureUnits[i].Id != Model.Entity.MainMeasureUnitId && _invoiceMeasureUnits[i].Id != Model.Entity.AlternativeMeasureUnitId)
                    {
                        _invoiceMeasureUnits.RemoveAt(i);
                        i--;
                    }
                }
                // When the two entries have the same hash code, only the first is kept, so the
                // combo shows a single choice.
                if (_invoiceMeasureUnits.Count == 2 && _invoiceMeasureUnits[0].GetHashCode() == _invoiceMeasureUnits[1].GetHashCode())
                {
                    _invoiceMeasureUnits.RemoveAt(1);
                }
                // Raised here so the alternative column's visibility updates whenever the view
                // reads this list, which the handler triggers after unit changes.
                NotifyPropertyChanged("IsAlternativeQuantityColumnUsable");
                NotifyPropertyChanged("AlternativeQuantityColumnWidth");
                return _invoiceMeasureUnits;
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                    // The lambda reads FilterModelProductGroupId each time the query runs, so
                    // changing the filter's group narrows the results without rebuilding the
                    // expression. A group of 0 or null means no restriction by group.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => FilterModelProductGroupId == 0 || FilterModelProductGroupId == null || x.ProductGroupId == FilterModelProductGroupId);

                    // Picking a product moves the group filter to that product's group.
                    _productsSearchListViewModel.OnSelectedModelChanged +=
                        (ProductModel productModel) =>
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
        /// Reads the backing field directly, so ProductsSearchListViewModel must have been read
        /// first. It is evaluated inside the default where expression set up there.
        /// </summary>
        public int? FilterModelProductGroupId => (_productsSearchListViewModel.FilterViewModel.FilterModel as ProductFilterModel).ProductGroupId;

        private ProductsSearchListViewModel _linkedProductsSearchListViewModel;
        public ProductsSearchListViewModel LinkedProductsSearchListViewModel
        {
            get
            {
                if (_linkedProductsSearchListViewModel == null)
                {
                    _linkedProductsSearchListViewModel = new ProductsSearchListViewModel(Window);
                    // Refilters the linked list when its filter group changes; see
                    // _onLinkedProductPropertyChanged.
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
        /// Clears the default where expressions before adding one, so only the current group
        /// applies, then refreshes the list. The lambda reads the filter's group each time the
        /// query runs.
        /// </summary>
        private void _onLinkedProductPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ProductGroupId")
            {
                LinkedProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                LinkedProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == LinkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductGroupId);
                LinkedProductsSearchListViewModel.Filter();
            }
        }

        private PurchaseOrderRowsSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        public PurchaseOrderRowsSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    _purchaseOrderRowsSearchListViewModel = new PurchaseOrderRowsSearchListViewModel(Window);
                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Read through a separate short-lived context without tracking, so the
                        // supplier is the one stored in the database. The filter is fixed when the
                        // list is first built and does not follow later supplier changes.
                        ProductTransaction productTransaction = databaseContext.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().FirstOrDefault();
                        if (productTransaction != null && !productTransaction.SupplierId.IsNullOrZero())
                        {
                            _purchaseOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.PurchaseOrder.SupplierId == productTransaction.SupplierId);
                        }
                    }
                    // Only open order rows are offered; with no stored supplier, rows of every
                    // supplier appear.
                    _purchaseOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => !x.IsClosed);
                }
                return _purchaseOrderRowsSearchListViewModel;
            }
        }

        public bool PurchaseOrderRowPaymentMethodAlert
        {
            get
            {
                // With no order row there is nothing to compare, so true is returned.
                if (Model.Entity.PurchaseOrderRowId.IsNullOrZero())
                {
                    return true;
                }
                using ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Both records are read with First from a fresh untracked context, so the
                // comparison uses stored values. The result is true when both payment method and
                // deadline match.
                PurchaseOrderRow purchaseOrderRow = databaseContext.PurchaseOrderRows.Where(x => x.Id == Model.Entity.PurchaseOrderRowId).Include(x => x.PurchaseOrder).AsNoTracking().First();
                ProductTransaction productTransaction = databaseContext.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().First();
                return purchaseOrderRow.PurchaseOrder.PaymentMethodId == productTransaction.PaymentMethodId && purchaseOrderRow.PurchaseOrder.DeadlineId == productTransaction.DeadlineId;
            }
        }

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Same pattern as the purchase order list, but keyed on the customer.
                        // Without a stored transaction or customer, no customer filter is added.
                        ProductTransaction productTransaction = databaseContext.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().FirstOrDefault();
                        if (productTransaction != null)
                        {
                            if (!productTransaction.CustomerId.IsNullOrZero())
                            {
                                _productionOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.Order.CustomerId == (productTransaction.CustomerId ?? 0));
                            }
                        }
                    }
                }
                return _productionOrderRowsSearchListViewModel;
            }
        }

        private DeliveriesSearchListViewModel _deliveriesSearchListViewModel;
        public DeliveriesSearchListViewModel DeliveriesSearchListViewModel
        {
            get
            {
                if (_deliveriesSearchListViewModel == null)
                {
                    // Deliveries are filtered by the customer of the sales order behind each
                    // delivery, fixed at first read like the lists above.
                    _deliveriesSearchListViewModel = new DeliveriesSearchListViewModel(Window);
                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        ProductTransaction productTransaction = databaseContext.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().FirstOrDefault();
                        if (productTransaction != null)
                        {
                            if (!productTransaction.CustomerId.IsNullOrZero())
                            {
                                _deliveriesSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.SalesOrderRow.Order.CustomerId == (productTransaction.CustomerId ?? 0));
                            }
                        }
                    }
                }
                return _deliveriesSearchListViewModel;
            }
            set
            {
                _deliveriesSearchListViewModel = value;
                NotifyPropertyChanged("DeliveriesSearchListViewModel");
            }
        }

        /// <summary>
        /// Configured id of the invoicing mode that IsInvoiceAvailable treats as having no invoice.
        /// </summary>
        private int _notReferredId { get; set; } = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:NotMenaged");

        private CostCentersSearchListViewModel _costCentersSearchListViewModel;
        public CostCentersSearchListViewModel CostCentersSearchListViewModel
        {
            get
            {
                if (_costCentersSearchListViewModel == null)
                {
                    // Starts from the row's cost center, or 0 when it has none; the value is read
                    // only on first access.
                    _costCentersSearchListViewModel = new CostCentersSearchListViewModel(Model.Entity.CostCenterId.GetValueOrDefault(), Window);
                }
                return _costCentersSearchListViewModel;
            }
        }

        public InboundProductTransactionRowAddViewModel(IEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> editableListViewModel, ProductTransactionRowModel entityModel) : base(editableListViewModel, entityModel)
        {
            // Null discounts are set to zero before anything else reads them.
            Model.SetDiscountsToZeroIfNull();
            // When the transaction's deposit has a default inbound location, that location becomes
            // the row's location.
            if (Model.Entity.ProductTransaction.Deposit != null)
            {
                if (Model.Entity.ProductTransaction.Deposit.DefaultInboundLocationId.HasValue)
                    Model.DepositLocationId = Model.Entity.ProductTransaction.Deposit.DefaultInboundLocationId.GetValueOrDefault();
            }
            // The same handler listens to the model and to its entity, so names such as
            // AlternativeValuePerUnit (on the model) and MainQuantity (on the entity) all reach
            // one place.
            Model.PropertyChanged += OnModelOrEntityPropertyChanged;
            Model.Entity.PropertyChanged += OnModelOrEntityPropertyChanged;
            Model.SetPropertyChangedEvents();
            Model.IsPalletsListIconsModeSelected = true;
            // Set after the handlers are attached. If the entity raises the change, the
            // ValuePerUnit branch runs, and the alternative and invoice prices follow the reset.
            Model.Entity.ValuePerUnit = 0;
        }

        /// <summary>
        /// Routes each property change by name. The reference branches (order rows, delivery,
        /// product, linked product) run on every notice and load data, while the conversion block
        /// below runs only when Flag is clear. The branches are plain ifs, so one notice can pass
        /// through several, and writes inside a branch raise further notices that re-enter this
        /// method.
        /// </summary>
        private void OnModelOrEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Choosing a purchase order row copies its product, texts, quantities and prices into
            // the row; a cleared id (null or 0) does nothing.
            if (e.PropertyName == "PurchaseOrderRowId" && !Model.Entity.PurchaseOrderRowId.IsNullOrZero())
            {
                PurchaseOrderRow purchaseOrderRow = App.DatabaseContext.PurchaseOrderRows.Where(x => x.Id == Model.Entity.PurchaseOrderRowId).FirstOrDefault();

                // The cast requires the source list to be a
                // ProductTransactionRowsEditableListViewModel.
                IsProductionOrderRowsSearchListEnabled = ((SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).TransactionTypeModel.Entity.IsProductionOrderReference);
                // When the order row already points to a production order row, that link is copied
                // and the production order picker is locked.
                if (!(purchaseOrderRow.ProductionOrderRowId == 0) && purchaseOrderRow.ProductionOrderRowId.HasValue)
                {
                    if (purchaseOrderRow.ProductionOrderRow == null)
                    {
                        purchaseOrderRow.ProductionOrderRow = App.DatabaseContext.ProductionOrderRows.Where(entity => entity.Id == purchaseOrderRow.ProductionOrderRowId).First();
                    }
                    Model.Entity.ProductionOrderRowId = purchaseOrderRow.ProductionOrderRowId;
                    ProductionOrderRowsSearchListViewModel.SetSelectedModel(Model.Entity.ProductionOrderRowId.GetValueOrDefault());
                    IsProductionOrderRowsSearchListEnabled = false;
                }

                // Checked against the non-deleted rows stored in the database to decide whether
                // the order row has already been partly received.
                bool anotherPurchaseOrderRowExist = App.DatabaseContext.ProductTransactionRows.Any(x => x.PurchaseOrderRowId == purchaseOrderRow.Id && !x.IsDeleted);

                (ProductsSearchListViewModel.FilterViewModel.FilterModel as ProductFilterModel).ProductGroupId = null;
                // ProductId is set before the descriptions because its own branch loads the
                // product defaults and resets quantities; the order row's values then overwrite
                // those defaults.
                Model.Entity.ProductId = purchaseOrderRow.ProductId;
                ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);

                Model.Entity.CertificationId = purchaseOrderRow.CertificationId;
                
                Model.Entity.Description1 = purchaseOrderRow.Description1;
                Model.Entity.Description2 = purchaseOrderRow.Description2;
                Model.Entity.Description3 = purchaseOrderRow.Description3;
                Model.Entity.Dimension1 = purchaseOrderRow.Dimension1;
                Model.Entity.Dimension2 = purchaseOrderRow.Dimension2;
                Model.Entity.Dimension3 = purchaseOrderRow.Dimension3;

                // Detached while units and quantities are copied, so the conversion block does not
                // recompute them from each other and the order row's figures are taken as they
                // are.
                Model.PropertyChanged -= OnModelOrEntityPropertyChanged;
                Model.Entity.PropertyChanged -= OnModelOrEntityPropertyChanged;

                Model.Entity.MainMeasureUnitId = purchaseOrderRow.MainMeasureUnitId;
                // Remaining quantity is the ordered quantity minus what stored rows already
                // received, floored at zero on the next line. For example, ordered 100 with 60
                // received gives 40; with 120 received it gives -20, which becomes 0.
                Model.Entity.MainQuantity = anotherPurchaseOrderRowExist ? purchaseOrderRow.MainQuantity - App.DatabaseContext.ProductTransactionRows.Where(x => x.PurchaseOrderRowId == purchaseOrderRow.Id && !x.IsDeleted).Sum(x => x.MainQuantity) : purchaseOrderRow.MainQuantity;
                Model.Entity.MainQuantity = Model.Entity.MainQuantity > decimal.Zero ? Model.Entity.MainQuantity : decimal.Zero;
                Model.Entity.ValuePerUnit = purchaseOrderRow.ValuePerUnit;
                Model.Entity.AlternativeMeasureUnitId = purchaseOrderRow.AlternativeMeasureUnitId;
                Model.Entity.AlternativeQuantity = anotherPurchaseOrderRowExist ? purchaseOrderRow.AlternativeQuantity - App.DatabaseContext.ProductTransactionRows.Where(x => x.PurchaseOrderRowId == purchaseOrderRow.Id && !x.IsDeleted).Sum(x => x.AlternativeQuantity) : purchaseOrderRow.AlternativeQuantity;
                Model.Entity.AlternativeQuantity = Model.Entity.AlternativeQuantity > decimal.Zero ? Model.Entity.AlternativeQuantity : decimal.Zero;
                // The price per alternative unit keeps the line total the same. For example, 10 kg
                // at 2.00 with 4 pieces gives 2.00 × 10 / 4 = 5.00 per piece; an alternative
                // quantity of zero gives 0.
                Model.AlternativeValuePerUnit = Model.Entity.AlternativeQuantity != 0 ? Model.Entity.ValuePerUnit * Model.Entity.MainQuantity / Model.Entity.AlternativeQuantity : 0;
                Model.Entity.InvoiceMeasureUnitId = purchaseOrderRow.InvoiceMeasureUnitId;
                // The invoice quantity is reduced by the invoiced quantities already stored,
                // following the same rule as the main quantity.
                Model.Entity.InvoiceQuantity = !anotherPurchaseOrderRowExist ? purchaseOrderRow.InvoiceQuantity : purchaseOrderRow.InvoiceQuantity - App.DatabaseContext.ProductTransactionRows.Where(x => x.PurchaseOrderRowId == purchaseOrderRow.Id && !x.IsDeleted).Sum(x => x.InvoiceQuantity);
                Model.Entity.InvoiceQuantity = Model.Entity.InvoiceQuantity > 0 ? Model.Entity.InvoiceQuantity : 0;
                Model.Entity.InvoiceValuePerUnit = purchaseOrderRow.InvoiceValuePerUnit;

                // Reattached before the discounts, which no branch handles, and before the checks
                // that may update the transaction header.
                Model.PropertyChanged += OnModelOrEntityPropertyChanged;
                Model.Entity.PropertyChanged += OnModelOrEntityPropertyChanged;

                Model.Entity.Discount1 = purchaseOrderRow.Discount1;
                Model.Entity.Discount2 = purchaseOrderRow.Discount2;

                Model.NotifyPropertyChanged("Entity");
                // Copies or compares the header terms, then refreshes the payment alert and both
                // alignment flags, since the copied invoice values bypassed the conversion block.
                CheckPurchaseOrderRow(purchaseOrderRow);
                NotifyPropertyChanged("PurchaseOrderRowPaymentMethodAlert");
                UpdateIsInvoiceQuantityAligned();
                UpdateIsInvoiceValuePerUnitAligned();
            }
            // A production order row supplies only the product and discounts. Setting ProductId
            // first runs the product branch, which resets quantities and prices.
            if (e.PropertyName == "ProductionOrderRowId" && !Model.Entity.ProductionOrderRowId.IsNullOrZero())
            {
                ProductionOrderRow productionOrderRow = App.DatabaseContext.ProductionOrderRows.Where(x => x.Id == Model.Entity.ProductionOrderRowId).FirstOrDefault();

                (ProductsSearchListViewModel.FilterViewModel.FilterModel as ProductFilterModel).ProductGroupId = null;
                Model.Entity.ProductId = productionOrderRow.ProductId;
                ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);
                Model.Entity.Discount1 = productionOrderRow.Discount1;
                Model.Entity.Discount2 = productionOrderRow.Discount2;
                Model.NotifyPropertyChanged("Entity");
            }
            if (e.PropertyName == "DeliveryId" && !Model.Entity.DeliveryId.IsNullOrZero())
            {
                // The include path loads the sales order row, its order, customer and sales agent,
                // which CheckSalesOrderRow reads.
                Delivery delivery = App.DatabaseContext.Deliveries.Include("SalesOrderRow.Order.Customer.SalesAgent").Where(x => x.Id == Model.Entity.DeliveryId).FirstOrDefault();

                (ProductsSearchListViewModel.FilterViewModel.FilterModel as ProductFilterModel).ProductGroupId = null;
                Model.Entity.ProductId = delivery.SalesOrderRow.ProductId;
                ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);
                Model.Entity.CertificationId = delivery.SalesOrderRow.CertificationId;
                // The delivery's shipped quantity and price override the zeros written by the
                // product branch. A null or zero delivery price falls back to the sales order row
                // price; for example, delivery 0 and order 3.50 gives 3.50.
                Model.Entity.MainQuantity = (decimal)delivery.ShippingQuantity;
                Model.Entity.ValuePerUnit = !delivery.Price.IsNullOrZero() ? delivery.Price : delivery.SalesOrderRow.Price;
                // Uses the sales order row's unit, or the main unit when that is null or 0.
                Model.Entity.InvoiceMeasureUnitId = !delivery.SalesOrderRow.MeasureUnitId.IsNullOrZero() ? delivery.SalesOrderRow.MeasureUnitId : Model.Entity.MainMeasureUnitId;

                CheckSalesOrderRow(delivery.SalesOrderRow);
                Model.NotifyPropertyChanged("Entity");
                UpdateIsInvoiceQuantityAligned();
                UpdateIsInvoiceValuePerUnitAligned();
            }
            if (e.PropertyName == "ProductId" && Model.Entity.ProductId != 0)
            {
                // Loads the product with its group from the shared context, then overwrites the
                // row's descriptive fields, units, category, VAT and Conai data with the
                // product's.
                Model.Entity.Product = App.DatabaseContext.Products.Include(x => x.ProductGroup).FirstOrDefault(x => x.Id == Model.Entity.ProductId);

                // A new measure units list is built for each product, restricted to its two units.
                // BuildListAsync is started without being awaited, so the list fills after the
                // handler returns.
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
                // Quantities and price are reset to zero. Each write re-enters this handler and,
                // with Flag clear, runs the conversions for the new units.
                Model.Entity.MainQuantity = decimal.Zero;
                Model.Entity.ValuePerUnit = decimal.Zero;
                // With distinct units and invoicing available, the invoice unit is left null so
                // the user must pick one; otherwise the main unit is used. For example, kg and
                // pieces on an invoiced type gives null, while kg and kg gives kg.
                Model.Entity.InvoiceMeasureUnitId = Model.Entity.MainMeasureUnitId != Model.Entity.AlternativeMeasureUnitId && IsInvoiceAvailable ? null : (int?)Model.Entity.MainMeasureUnitId;
                // Invoice quantity and price start at 0 when an invoice unit is set and stay null
                // otherwise.
                Model.Entity.InvoiceQuantity = Model.Entity.InvoiceMeasureUnitId.HasValue ? 0 : (decimal?)null;
                Model.Entity.InvoiceValuePerUnit = Model.Entity.InvoiceMeasureUnitId.HasValue ? 0 : (decimal?)null;

                // IsUdcHandled depends on the product, so it is refreshed for CanSave and the
                // view.
                Model.NotifyPropertyChanged("IsUdcHandled");
                Model.NotifyPropertyChanged("Entity");
                NotifyPropertyChanged("InvoiceMeasureUnits");
                UpdateIsInvoiceQuantityAligned();
                UpdateIsInvoiceValuePerUnitAligned();
            }

            // A linked product supplies only the Conai fields, and its group is copied into the
            // linked list's filter.
            if (e.PropertyName == "LinkedProductId" && !Model.Entity.LinkedProductId.IsNullOrZero())
            {
                // Read through a separate untracked context, so the shared context does not start
                // tracking the linked product.
                using (var _entities = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var linkedProduct = _entities.Products.AsNoTracking().FirstOrDefault(x => x.Id == Model.Entity.LinkedProductId);

                    Model.Entity.ConaiId = linkedProduct.ConaiId;
                    Model.Entity.ConaiWeight = linkedProduct.ConaiWeight;

                    if (LinkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductGroupId != linkedProduct.ProductGroupId)
                    {
                        // The handler is detached around the group change, so
                        // _onLinkedProductPropertyChanged does not refilter the linked list, which
                        // already contains the chosen product.
                        LinkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.PropertyChanged -= _onLinkedProductPropertyChanged;
                        LinkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductGroupId = linkedProduct.ProductGroupId;
                        LinkedProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.PropertyChanged += _onLinkedProductPropertyChanged;
                    }
                }

                Model.NotifyPropertyChanged("Entity");
            }

            if (e.PropertyName == "AreThereRelatedPallets")
            {
                // Forwards a pallets change to the product filter as a ProductGroup notice, for
                // whatever listens on that filter.
                ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.NotifyPropertyChanged("ProductGroup");
            }
            if (e.PropertyName == "ProductCategoryId")
            {
                // CanSave reads IsCategoryMatchingTransactionType, so a category change must
                // refresh it.
                Model.NotifyPropertyChanged("IsCategoryMatchingTransactionType");
            }
            // Only the outermost notice runs the conversions; nested notices raised by the writes
            // below find Flag set and fall through.
            if (!Flag)
            {
                Flag = true;
                if (e.PropertyName == "MainQuantity")
                {
                    #region ModelHandling

                    // Converts the main quantity to the alternative one using the product's units,
                    // dimensions and grammage, rounded to two decimals. Because of the rounding,
                    // converting back could drift from the typed value, and Flag stops the nested
                    // AlternativeQuantity notice from converting back.
                    Model.Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.MainMeasureUnitId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.MainQuantity), 2);

                    // Without invoicing, the invoice quantity simply follows the main one. With
                    // invoicing, it follows only if it was aligned before this edit, taking the
                    // quantity whose unit is the invoice unit.
                    if (!IsInvoiceAvailable)
                    {
                        Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                    }
                    else if (IsInvoiceQuantityAligned)
                    {
                        if (Model.Entity.InvoiceMeasureUnitId.HasValue)
                        {
                            Model.Entity.InvoiceQuantity = Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId ? Model.Entity.MainQuantity : Model.Entity.AlternativeQuantity;
                        }
                    }
                    #endregion
                }
                if (e.PropertyName == "MainMeasureUnitId")
                {
                    #region ModelHandling

                    // A new main unit re-derives the alternative quantity and its price from the
                    // unchanged main quantity and price.
                    Model.Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.MainMeasureUnitId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.MainQuantity), 2);
                    Model.AlternativeValuePerUnit = Model.Entity.AlternativeQuantity != 0 ? Model.Entity.ValuePerUnit * Model.Entity.MainQuantity / Model.Entity.AlternativeQuantity : 0;
                    NotifyPropertyChanged("InvoiceMeasureUnits");
                    // Without invoicing, the invoice unit follows the main unit. With invoicing,
                    // equal units collapse the invoice fields onto the main values; distinct units
                    // refresh the invoice fields only when the invoice unit is the alternative
                    // one.
                    if (!IsInvoiceAvailable)
                    {
                        Model.Entity.InvoiceMeasureUnitId = Model.Entity.MainMeasureUnitId;
                    }
                    else if (Model.Entity.MainMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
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
                    #endregion
                }
                if (e.PropertyName == "ValuePerUnit")
                {
                    #region ModelHandling

                    // For example, main 10, alternative 4 and a new price of 3.00 give 3.00 × 10 /
                    // 4 = 7.50 per alternative unit.
                    Model.AlternativeValuePerUnit = Model.Entity.AlternativeQuantity != 0 ? Model.Entity.ValuePerUnit * Model.Entity.MainQuantity / Model.Entity.AlternativeQuantity : 0;
                    if (!IsInvoiceAvailable)
                    {
                        Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                    }
                    else if (IsInvoiceValuePerUnitAligned)
                    {
                        if (Model.Entity.InvoiceMeasureUnitId.HasValue)
                        {
                            Model.Entity.InvoiceValuePerUnit = Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId ? Model.Entity.ValuePerUnit : Model.AlternativeValuePerUnit;
                        }
                    }
                    #endregion
                }
                if (e.PropertyName == "AlternativeQuantity")
                {
                    #region ModelHandling

                    // The reverse conversion, from alternative to main units, also rounded to two
                    // decimals.
                    Model.Entity.MainQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.MainMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.AlternativeQuantity), 2);
                    if (!IsInvoiceAvailable)
                    {
                        Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                    }
                    else if (IsInvoiceQuantityAligned)
                    {
                        if (Model.Entity.InvoiceMeasureUnitId.HasValue)
                        {
                            Model.Entity.InvoiceQuantity = Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId ? Model.Entity.MainQuantity : Model.Entity.AlternativeQuantity;
                        }
                    }
                    #endregion
                }
                if (e.PropertyName == "AlternativeMeasureUnitId")
                {
                    #region ModelHandling

                    // A new alternative unit keeps the alternative quantity and price fixed and
                    // re-derives the main side. For example, alternative 4 at 7.50 with a
                    // converted main of 10 gives 7.50 × 4 / 10 = 3.00. This branch does not check
                    // IsInvoiceAvailable.
                    Model.Entity.MainQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.MainMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.AlternativeQuantity), 2);
                    Model.Entity.ValuePerUnit = Model.Entity.MainQuantity != 0 ? Model.AlternativeValuePerUnit * Model.Entity.AlternativeQuantity / Model.Entity.MainQuantity : 0;
                    NotifyPropertyChanged("InvoiceMeasureUnits");
                    if (Model.Entity.MainMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
                    {
                        Model.Entity.InvoiceMeasureUnitId = Model.Entity.MainMeasureUnitId;
                        Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                        Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                    }
                    else if (Model.Entity.MainMeasureUnitId != Model.Entity.AlternativeMeasureUnitId)
                    {
                        // With distinct units, the invoice fields are refreshed only when the
                        // invoice unit is the main one.
                        if (Model.Entity.MainMeasureUnitId == Model.Entity.InvoiceMeasureUnitId)
                        {
                            Model.Entity.InvoiceQuantity = Model.Entity.MainQuantity;
                            Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                        }
                    }
                    #endregion
                }
                if (e.PropertyName == "AlternativeValuePerUnit")
                {
                    #region ModelHandling

                    // Inverse of the AlternativeValuePerUnit formula, so the line total stays the
                    // same; a main quantity of zero gives 0.
                    Model.Entity.ValuePerUnit = Model.Entity.MainQuantity != 0 ? Model.AlternativeValuePerUnit * Model.Entity.AlternativeQuantity / Model.Entity.MainQuantity : 0;
                    if (!IsInvoiceAvailable)
                    {
                        Model.Entity.InvoiceValuePerUnit = Model.Entity.ValuePerUnit;
                    }
                    else if (IsInvoiceValuePerUnitAligned)
                    {
                        if (Model.Entity.InvoiceMeasureUnitId.HasValue)
                        {
                            Model.Entity.InvoiceValuePerUnit = Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId ? Model.Entity.ValuePerUnit : Model.AlternativeValuePerUnit;
                        }
                    }
                    #endregion
                }
                // Picking an invoice unit copies the quantity and price of the matching side. When
                // main and alternative are the same unit, both ifs match and the main values,
                // assigned last, win.
                if (e.PropertyName == "InvoiceMeasureUnitId")
                {
                    #region ModelHandling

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
                    #endregion
                }
                // Any change to these fields refreshes both alignment flags, after the branches
                // above have read the old values.
                if (e.PropertyName == "MainQuantity" || e.PropertyName == "MainMeasureUnitId" || e.PropertyName == "ValuePerUnit" || e.PropertyName == "AlternativeQuantity" || e.PropertyName == "AlternativeMeasureUnitId" || e.PropertyName == "AlternativeValuePerUnit" || e.PropertyName == "InvoiceQuantity" || e.PropertyName == "InvoiceMeasureUnitId" || e.PropertyName == "InvoiceValuePerUnit")
                {
                    UpdateIsInvoiceQuantityAligned();
                    UpdateIsInvoiceValuePerUnitAligned();
                }
                // Cleared once the outer notice is handled, which re-enables the conversions for
                // the next user edit.
                Flag = false;
            }
        }

        /// <summary>
        /// Compares the invoice quantity with the quantity in the invoice unit, checking main
        /// first; when the invoice unit is null or matches neither unit, the flag keeps its
        /// previous value. For example, invoice unit kg, main kg 10 and invoice 10 gives true,
        /// while invoice 8 gives false.
        /// </summary>
        private void UpdateIsInvoiceQuantityAligned()
        {
            if (Model.Entity.InvoiceMeasureUnitId != null && Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId)
            {
                IsInvoiceQuantityAligned = Model.Entity.InvoiceQuantity == Model.Entity.MainQuantity;
            }
            else if (Model.Entity.InvoiceMeasureUnitId != null && Model.Entity.InvoiceMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
            {
                IsInvoiceQuantityAligned = Model.Entity.InvoiceQuantity == Model.Entity.AlternativeQuantity;
            }
        }

        /// <summary>
        /// Same as UpdateIsInvoiceQuantityAligned but for prices, comparing with ValuePerUnit or
        /// AlternativeValuePerUnit.
        /// </summary>
        public void UpdateIsInvoiceValuePerUnitAligned()
        {
            if (Model.Entity.InvoiceMeasureUnitId != null && Model.Entity.InvoiceMeasureUnitId == Model.Entity.MainMeasureUnitId)
            {
                IsInvoiceValuePerUnitAligned = Model.Entity.InvoiceValuePerUnit == Model.Entity.ValuePerUnit;
            }
            else if (Model.Entity.InvoiceMeasureUnitId != null && Model.Entity.InvoiceMeasureUnitId == Model.Entity.AlternativeMeasureUnitId)
            {
                IsInvoiceValuePerUnitAligned = Model.Entity.InvoiceValuePerUnit == Model.AlternativeValuePerUnit;
            }
        }

        /// <summary>
        /// Flips visibility on each call; CancelAsync and SaveAsync set it back to visible.
        /// </summary>
        private void ShowPalletsList()
        {
            Model.IsPalletsListVisible = !Model.IsPalletsListVisible;
        }

        /// <summary>
        /// Any parameter other than "Icon" or "List" leaves the mode unchanged.
        /// </summary>
        private void SelectPalletsViewMode(object param)
        {
            if (param.ToString() == "Icon")
            {
                Model.IsPalletsListIconsModeSelected = true;
            }
            else
            {
                if (param.ToString() == "List")
                {
                    Model.IsPalletsListIconsModeSelected = false;
                }
            }
        }

        public void ClearExternalCodes()
        {
            Model.ClearExternalCodes();
        }

        /// <summary>
        /// Closes the dialog on the UI thread first, then reverts all pending changes in the shared
        /// App.DatabaseContext, not only this row's.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                CloseDialog();
            });
            // The entries are collected into a list before the loop, so the set handled is fixed
            // at that moment while their states change.
            var toDelete = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != System.Data.Entity.EntityState.Unchanged).ToList();
            foreach (var entry in toDelete)
            {
                switch (entry.State)
                {
                    // Modified entries get their original values back, added entries are detached
                    // so they are not inserted, and deleted entries are restored to Unchanged.
                    case System.Data.Entity.EntityState.Modified:
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = System.Data.Entity.EntityState.Unchanged;
                        break;
                    case System.Data.Entity.EntityState.Added:
                        entry.State = System.Data.Entity.EntityState.Detached;
                        continue;
                    case System.Data.Entity.EntityState.Deleted:
                        entry.State = System.Data.Entity.EntityState.Unchanged;
                        break;
                }

            }
            // Resets the pallet panel so it starts visible in icon mode the next time.
            Model.IsPalletsListVisible = true;
            Model.IsPalletsListIconsModeSelected = true;
        }
        /// <summary>
        /// Adds two rules to the base checks: the category must match the transaction type, and
        /// when IsUdcHandled is true, TotalPalletQuantity must equal MainQuantity. For example,
        /// main 100 with pallets of 60 and 40 passes, while 60 and 30 does not.
        /// </summary>
        public override bool CanSave()
        {
            bool currentCanSave = base.CanSave();
            return Model.IsCategoryMatchingTransactionType && currentCanSave && (!Model.IsUdcHandled || Model.TotalPalletQuantity == Model.Entity.MainQuantity);
        }
        /// <summary>
        /// A new row is saved in three passes on the shared context: first to assign ids, then
        /// after pallet cleanup and renumbering, then after pallets are linked and coded. An
        /// existing row is saved in one pass. Any exception returns false and shows an error
        /// snackbar.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // Captured before saving because the catch block needs to know whether the busy state
            // was set.
            bool isNewRow = Model.Entity.IsNew;
            try
            {
                if (Model.Entity.IsNew)
                {
                    // The wait cursor and IsSavingRow keep the add command disabled while the new
                    // row is being saved. Both are reset on success and on error.
                    Mouse.OverrideCursor = Cursors.Wait;

                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = true;
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();

                    // The dialog closes before the first save, so any error is reported only
                    // through the snackbar.
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        CloseDialog();
                    });
                    // The first, synchronous save gives the new row its Id, which the pallet loop
                    // below writes into each pallet.
                    App.DatabaseContext.SaveChanges();
                    // Linked production and purchase order rows take this row's closed state.
                    if (Model.Entity.ProductionOrderRowId.HasValue)
                    {
                        if (Model.Entity.ProductionOrderRow == null)
                        {
                            Model.Entity.ProductionOrderRow = App.DatabaseContext.ProductionOrderRows.First(x => x.Id == Model.Entity.ProductionOrderRowId);
                        }
                        Model.Entity.ProductionOrderRow.IsClosed = Model.Entity.IsClosed;
                    }
                    if (Model.Entity.PurchaseOrderRowId.HasValue)
                    {
                        if (Model.Entity.PurchaseOrderRow == null)
                        {
                            Model.Entity.PurchaseOrderRow = App.DatabaseContext.PurchaseOrderRows.First(x => x.Id == Model.Entity.PurchaseOrderRowId);
                        }
                        Model.Entity.PurchaseOrderRow.IsClosed = Model.Entity.IsClosed;
                    }
                    // The model joins the source list before renumbering, so it receives the last
                    // number.
                    SourceEditableListViewModel.ModelsList.Add(Model);

                    //Remove from pallets in deleted rows
                    var deletedPallets = Model.Entity.ProductTransactionRowPallets.Except(Model.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList.Select(x => x.Entity)).ToList();

                    // Pallets whose join records are no longer in the pallets editable list are
                    // deleted, and their pallet entities are removed first.
                    App.DatabaseContext.Pallets.RemoveRange(deletedPallets.Select(x => x.Pallet));

                    // Each pass removes the first element from the context, from the row's
                    // collection and from the local list, until the local list is empty.
                    while (deletedPallets.Count() > 0)
                    {
                        App.DatabaseContext.ProductTransactionRowPallets.Remove(deletedPallets[0]);
                        Model.Entity.ProductTransactionRowPallets.Remove(deletedPallets[0]);
                        deletedPallets.Remove(deletedPallets[0]);
                    }

                    // Row numbers are reassigned from 0 in list order; for example, three rows get
                    // 0, 1 and 2.
                    int count = 0;
                    foreach (ProductTransactionRowModel individual in SourceEditableListViewModel.ModelsList)
                    {
                        individual.Entity.RowNumber = count;
                        count++;
                    }
                    Model.IsPalletsListVisible = true;
                    Model.SetDiscountsToZeroIfNull();
                    await App.DatabaseContext.SaveChangesAsync();

                    foreach (ProductTransactionRowPalletModel individual in Model.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
                    {
                        // Pallets not yet linked to an inbound row are linked to this one, while
                        // already linked pallets keep their row; every pallet takes the row's
                        // certification.
                        if (!individual.Entity.Pallet.InboundProductTransactionRowId.HasValue)
                        {
                            individual.Entity.Pallet.InboundProductTransactionRow = Model.Entity;
                            individual.Entity.Pallet.InboundProductTransactionRowId = Model.Entity.Id;
                        }
                        individual.Entity.Pallet.CertificationId = Model.Entity.CertificationId;
                    }

                    foreach (ProductTransactionRowPallet pallet in Model.Entity.ProductTransactionRowPallets)
                    {
                        // Pallets with an empty Sscc get one built from their PalletId, which
                        // exists only after the earlier saves; the barcode takes the same value.
                        if (pallet.Pallet.Sscc == "")
                        {
                            pallet.Pallet.Sscc = Utility.BuildSscc(pallet.PalletId, false);
                            pallet.Pallet.Barcode = pallet.Pallet.Sscc;
                        }
                    }

                    // The third save persists the links, certifications and codes.
                    await App.DatabaseContext.SaveChangesAsync();

                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar"));
                    });
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = false;
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();
                    // The busy state is reset here only on success; the catch block does the same
                    // for new rows.
                    Mouse.OverrideCursor = null;
                    return true;
                }
                else
                {
                    // Existing rows skip the busy state and pallet handling and just save the
                    // pending changes.
                    await App.DatabaseContext.SaveChangesAsync();
                    return true;
                }
            }
            catch (Exception e)
            {
                // Errors are written to the console and reported through the snackbar.
                Console.WriteLine(e);
                if (isNewRow)
                {
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = false;
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();
                    Mouse.OverrideCursor = null;
                }
                Application.Current.Dispatcher.Invoke(delegate
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                });
                return false;
            }
        }

        public override void OpenNotes()
        {
            // The notes view model works on the shared context's note sets for this row's model.
            NotesViewModel<ProductTransactionRow, ProductTransactionRowModel> notesViewModel = new NotesViewModel<ProductTransactionRow, ProductTransactionRowModel>(App.DatabaseContext.NoteUsages, App.DatabaseContext.Notes, Model);
            NotesWindow notesWindow = new NotesWindow(notesViewModel);
            WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        /// <summary>
        /// If no non-deleted row in the transaction's row collection references a purchase order
        /// row yet, the order's header terms and this row's discounts are copied. Otherwise only
        /// the discounts are copied, and OrderAltertFlag shows whether the header terms differ. A
        /// null argument is ignored.
        /// </summary>
        public void CheckPurchaseOrderRow(PurchaseOrderRow purchaseOrderRow)
        {
            if (purchaseOrderRow != null)
            {
                // Reloaded through the shared context with every header lookup included.
                PurchaseOrderRow updatedPurchaseOrderRow = App.DatabaseContext.PurchaseOrderRows.Where(x => x.Id == purchaseOrderRow.Id).Include(x => x.PurchaseOrder).Include(x => x.PurchaseOrder.CarriageType).Include(x => x.PurchaseOrder.TransportType).Include(x => x.PurchaseOrder.PaymentMethod).Include(x => x.PurchaseOrder.Deadline).Include(x => x.PurchaseOrder.Currency).Include(x => x.PurchaseOrder.Supplier).Include(x => x.PurchaseOrder.Supplier.SalesAgent).FirstOrDefault();
                // Checks the transaction's row collection in memory, counting only non-deleted
                // rows that have an order row.
                if (!Model.Entity.ProductTransaction.ProductTransactionRows.Any(x => x.PurchaseOrderRowId.HasValue && !x.IsDeleted))
                {
                    Model.Entity.ProductTransaction.CarriageType = updatedPurchaseOrderRow.PurchaseOrder.CarriageType;
                    Model.Entity.ProductTransaction.CarriageTypeId = updatedPurchaseOrderRow.PurchaseOrder.CarriageTypeId;
                    Model.Entity.ProductTransaction.TransportType = updatedPurchaseOrderRow.PurchaseOrder.TransportType;
                    Model.Entity.ProductTransaction.TransportTypeId = updatedPurchaseOrderRow.PurchaseOrder.TransportTypeId;
                    Model.Entity.ProductTransaction.PaymentMethod = updatedPurchaseOrderRow.PurchaseOrder.PaymentMethod;
                    Model.Entity.ProductTransaction.PaymentMethodId = updatedPurchaseOrderRow.PurchaseOrder.PaymentMethodId;
                    Model.Entity.ProductTransaction.Deadline = updatedPurchaseOrderRow.PurchaseOrder.Deadline;
                    Model.Entity.ProductTransaction.DeadlineId = updatedPurchaseOrderRow.PurchaseOrder.DeadlineId;
                    Model.Entity.ProductTransaction.Currency = updatedPurchaseOrderRow.PurchaseOrder.Currency;
                    Model.Entity.ProductTransaction.CurrencyId = updatedPurchaseOrderRow.PurchaseOrder.CurrencyId;
                    Model.Entity.ProductTransaction.SalesAgent = updatedPurchaseOrderRow.PurchaseOrder.Supplier.SalesAgent;
                    Model.Entity.ProductTransaction.SalesAgentId = updatedPurchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId;
                    Model.Entity.ProductTransaction.ExchangeRateValue = updatedPurchaseOrderRow.PurchaseOrder.ExchangeRateValue;
                    Model.Entity.ProductTransaction.Discount1 = updatedPurchaseOrderRow.PurchaseOrder.Discount1;
                    Model.Entity.ProductTransaction.Discount2 = updatedPurchaseOrderRow.PurchaseOrder.Discount2;
                    Model.Entity.Discount1 = updatedPurchaseOrderRow.Discount1;
                    Model.Entity.Discount2 = updatedPurchaseOrderRow.Discount2;
                }
                else if (Model.Entity.ProductTransaction.ProductTransactionRows.Any(x => x.PurchaseOrderRowId.HasValue && !x.IsDeleted))
                {
                    Model.Entity.Discount1 = purchaseOrderRow.Discount1;
                    Model.Entity.Discount2 = purchaseOrderRow.Discount2;

                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Reread from a separate untracked context, so the comparison uses stored
                        // order values; the reassignment means the lines below see the reloaded
                        // row.
                        purchaseOrderRow = databaseContext.PurchaseOrderRows.Where(x => x.Id == purchaseOrderRow.Id).Include(x => x.PurchaseOrder).Include(x => x.PurchaseOrder.CarriageType).Include(x => x.PurchaseOrder.TransportType).Include(x => x.PurchaseOrder.PaymentMethod).Include(x => x.PurchaseOrder.Deadline).Include(x => x.PurchaseOrder.Currency).Include(x => x.PurchaseOrder.Supplier).Include(x => x.PurchaseOrder.Supplier.SalesAgent).AsNoTracking().FirstOrDefault();
                    }

                    // True when any one of the nine header terms differs.
                    OrderAltertFlag = !(Model.Entity.ProductTransaction.CarriageTypeId == purchaseOrderRow.PurchaseOrder.CarriageTypeId &&
                                        Model.Entity.ProductTransaction.TransportTypeId == purchaseOrderRow.PurchaseOrder.TransportTypeId &&
                                        Model.Entity.ProductTransaction.PaymentMethodId == purchaseOrderRow.PurchaseOrder.PaymentMethodId &&
                                        Model.Entity.ProductTransaction.DeadlineId == purchaseOrderRow.PurchaseOrder.DeadlineId &&
                                        Model.Entity.ProductTransaction.CurrencyId == purchaseOrderRow.PurchaseOrder.CurrencyId &&
                                        Model.Entity.ProductTransaction.SalesAgentId == purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId &&
                                        Model.Entity.ProductTransaction.ExchangeRateValue == purchaseOrderRow.PurchaseOrder.ExchangeRateValue &&
                                        Model.Entity.ProductTransaction.Discount1 == purchaseOrderRow.PurchaseOrder.Discount1 &&
                                        Model.Entity.ProductTransaction.Discount2 == purchaseOrderRow.PurchaseOrder.Discount2 &&
                                        true);
                }
            }
        }

        /// <summary>
        /// Mirrors CheckPurchaseOrderRow for deliveries. The header terms come from the sales order
        /// row and its customer's sales agent without a reload, and the row discounts come from
        /// RowDiscount1 and RowDiscount2.
        /// </summary>
        public void CheckSalesOrderRow(SalesOrderRow salesOrderRow)
        {
            if (salesOrderRow != null)
            {

                if (!Model.Entity.ProductTransaction.ProductTransactionRows.Any(x => x.DeliveryId.HasValue && !x.IsDeleted))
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
                else if (Model.Entity.ProductTransaction.ProductTransactionRows.Any(x => x.DeliveryId.HasValue && !x.IsDeleted))
                {
                    Model.Entity.Discount1 = salesOrderRow.RowDiscount1;
                    Model.Entity.Discount2 = salesOrderRow.RowDiscount2;
                   
                    OrderAltertFlag = !(Model.Entity.ProductTransaction.CarriageTypeId == salesOrderRow.CarriageTypeId &&
                                        Model.Entity.ProductTransaction.TransportTypeId == salesOrderRow.TransportTypeId &&
                                        Model.Entity.ProductTransaction.PaymentMethodId == salesOrderRow.PaymentMethodId &&
                                        Model.Entity.ProductTransaction.DeadlineId == salesOrderRow.DeadlineId &&
                                        Model.Entity.ProductTransaction.CurrencyId == salesOrderRow.CurrencyId &&
                                        Model.Entity.ProductTransaction.SalesAgentId == salesOrderRow.Order.Customer.SalesAgentId &&
                                        Model.Entity.ProductTransaction.ExchangeRateValue == salesOrderRow.ExchangeRateValue &&
                                        Model.Entity.ProductTransaction.Discount1 == salesOrderRow.Discount1 &&
                                        Model.Entity.ProductTransaction.Discount2 == salesOrderRow.Discount2 &&
                                        true);
                }
            }
        }

        /// <summary>
        /// Sets the product filter's group to the given product's group; a null product is ignored.
        /// </summary>
        void setProductGroupButton(ProductModel productModel)
        {
            if (productModel != null)
            {
                (ProductsSearchListViewModel.FilterViewModel.FilterModel as ProductFilterModel).ProductGroupId = productModel.Entity.ProductGroupId;
            }
        }
    }
}
