/*
 * Backs a window that adds outbound product-transaction rows in bulk, one per tray-assembly group
 * of pallets chosen from stock. Choosing a delivery, product or product line reloads the candidate
 * pallets: _loadPallets filters DbContext.Pallets, _populatePallets wraps the results in item view
 * models, and LoadParallelism refreshes the measure-unit, VAT and CONAI labels. Checking pallets
 * calls PalletSelectionChanged, which keeps Model's main quantity and UDC count equal to the
 * checked pallets. Save groups the checked pallets by TrayAssemlbyUnivocString and writes one
 * assembled row per group through a separate short-lived context, detaching pallets from the
 * shared DbContext so that context can take them over. It can also write a main descriptive row,
 * then refreshes the parent list and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;
using ERP.Core.ViewModels.TrayAssemblyManager;

namespace ERP.Core.ViewModels
{

    public class DynaOutboundTrayAssemblyBulkAddViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Created on first access; CanSave gates it, and OnValidationTickElapsed raises
        /// CanExecuteChanged on every validation tick so the Save button follows Model.Validate.
        /// </summary>
        private DelegateCommand _saveCommand;

        public DelegateCommand SaveCommand =>
            _saveCommand ?? (_saveCommand = new DelegateCommand(param => Save(), param => CanSave()));

        /// <summary>
        /// Row built in the window: its entity carries the pallet links shown in the selection
        /// list, and Save copies its delivery, unit values and main quantity into every assembled
        /// row.
        /// </summary>
        private Models.DynaOutboundProductTransactionRowModel _model;
        private DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel _outboundProductTransactionRowPalletsInnerEditableListViewModel;
        private Deliveries.DeliveriesDynaSearchListViewModel _deliveriesSearchListViewModel;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private ProductLines.ProductLinesDynaSearchListViewModel _productLinesSearchListViewModel;
        /// <summary>
        /// Held here rather than on the entity; the group/category/product picker reads and writes
        /// it through the delegates passed in ProductGroupsProductCategoriesViewModel.
        /// </summary>
        private int? _productGroupId;
        /// <summary>
        /// Filled from the chosen delivery or product, or set by the user; a non-zero value makes
        /// _loadPallets keep only pallets of that product line.
        /// </summary>
        private int? _productLineId;
        /// <summary>
        /// Image caches: null means the next get rebuilds the image, which is how the ProductLineId
        /// setter forces a refresh.
        /// </summary>
        private BitmapImage _loadedPalletImage;
        private BitmapImage _unloadedPalletImage;
        private string _mainMeasureUnitFullName;
        private string _alternativeMeasureUnitFullName;
        private string _invoiceMeasureUnitFullName;
        private string _vatFullName;
        private string _conaiFullName;
        private bool _isLoading;
        /// <summary>
        /// Recreated on demand by CancellationTokenSource after LoadPallets cancels, disposes and
        /// clears the previous one.
        /// </summary>
        private System.Threading.CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Re-entry guard for the async void Save: a second click while awaits are pending returns
        /// at once instead of starting a parallel save.
        /// </summary>
        private bool _isSaving;

        #endregion

        #region Properties

        /// <summary>
        /// Outbound transaction receiving the new rows; its Id, deposit, document date, customer
        /// and transaction type drive the pallet and delivery filters, so it must be set before
        /// Model or any filter is read.
        /// </summary>
        public Models.DynaOutboundProductTransactionModel SourceModel { get; set; }

        /// <summary>
        /// Parent row list; Save reloads its rows and notifies it before closing the window.
        /// </summary>
        public DynaOutboundProductTransactionRowsInnerEditableListViewModel SourceInnerEditableListViewModel { get; set; }

        /// <summary>
        /// On first read, creates an empty row tied to the source transaction and loads that
        /// transaction with its existing rows from DbContext before InitializeProperties runs;
        /// First throws if the transaction is not in the database.
        /// </summary>
        public Models.DynaOutboundProductTransactionRowModel Model
        {
            get
            {
                if (_model == null)
                {
                    _model = new Models.DynaOutboundProductTransactionRowModel(new ProductTransactionRow());
                    _model.Entity.ProductTransactionId = SourceModel.Entity.Id;
                    // By this point _model is already assigned, so Model returns the same instance
                    // and the Id read here is the one set on the line above.
                    _model.Entity.ProductTransaction = DbContext.ProductTransactions.Include(x => x.ProductTransactionRows).First(x => x.Id == Model.Entity.ProductTransactionId);
                    _model.InitializeProperties();
                }
                return _model;
            }
        }

        public DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel OutboundProductTransactionRowPalletsInnerEditableListViewModel
        {
            get
            {
                // Wraps the row's pallet link collection and receives PalletSelectionChanged as
                // its callback, so checking or unchecking a pallet updates totals here.
                if (_outboundProductTransactionRowPalletsInnerEditableListViewModel == null)
                    _outboundProductTransactionRowPalletsInnerEditableListViewModel = new DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel(Model.Entity.ProductTransactionRowPallets, DbContext, Model.Entity, PalletSelectionChanged);

                return _outboundProductTransactionRowPalletsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Reading this has a side effect: the product group and product pickers are disabled while
        /// the row holds any pallet link and re-enabled when it holds none, so each binding refresh
        /// re-applies that rule.
        /// </summary>
        public bool AreThereRelatedPallets
        {
            get
            {
                var areThereRelatedPallets = Model.Entity.ProductTransactionRowPallets.Any();
                ProductGroupsProductCategoriesViewModel.IsProductGroupEnabled = !areThereRelatedPallets;
                ProductGroupsProductCategoriesViewModel.IsProductEnabled = !areThereRelatedPallets;
                return areThereRelatedPallets;
            }
        }

        /// <summary>
        /// Exact decimal comparison: main quantity 120 with checked pallets of 50 and 70 gives
        /// true, while 119.5 against the same pallets gives false.
        /// </summary>
        public bool IsTotalQuantityAligned => Model.Entity.MainQuantity == TotalPalletQuantity;

        public decimal TotalPalletQuantity
        {
            get
            {
                // Counts only checked items not marked deleted; for checked quantities 40 and 60
                // plus a deleted checked 25 the total is 100.
                return OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted && x.IsChecked).Sum(x => x.Model.Entity.Quantity);
            }
        }

        public Deliveries.DeliveriesDynaSearchListViewModel DeliveriesSearchListViewModel
        {
            get
            {
                // The filter list is built once, on first access. Without linked-row support, only
                // deliveries with no type or the source's type are offered, and only the current
                // delivery or deliveries on an open sales order row not yet consumed by a
                // transaction row. With linked rows, the current delivery or any delivery with a
                // sales order row qualifies.
                if (_deliveriesSearchListViewModel == null)
                {
                    _deliveriesSearchListViewModel = new Deliveries.DeliveriesDynaSearchListViewModel(Window);
                    if (!SourceModel.TransactionTypeModel.Entity.IsLinkedProductTransactionRowAvailable)
                    {
                        _deliveriesSearchListViewModel.DefaultWhereExpressions.Add(x => x.TransactionTypeId == null || (x.TransactionTypeId != null && x.TransactionTypeId == SourceModel.Entity.TransactionTypeId));
                        _deliveriesSearchListViewModel.DefaultWhereExpressions.Add(x => x.Id == Model.Entity.DeliveryId || (x.SalesOrderRowId != null && x.SalesOrderRowIsClosed != null && !x.SalesOrderRowIsClosed.Value && x.LastProductTransactionRowId == null));
                    }
                    else
                        _deliveriesSearchListViewModel.DefaultWhereExpressions.Add(x => x.Id == Model.Entity.DeliveryId || x.SalesOrderRowId != null);
                    // A customer on the source transaction further limits deliveries to that
                    // customer; with no customer (null or zero) all customers remain.
                    if (!SourceModel.Entity.CustomerId.IsNullOrZero())
                        _deliveriesSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == SourceModel.Entity.CustomerId);
                }
                return _deliveriesSearchListViewModel;
            }
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The delegates bind the picker to this view model: group goes to
                    // ProductGroupId, a category of 0 is stored as null, and a null product is
                    // passed to ProductId so that its setter runs and reloads pallets.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value, () => ProductGroupId ?? 0, value => Model.Entity.ProductCategoryId = value == 0 ? null : value, () => Model.Entity.ProductCategoryId, value => ProductId = value ?? 0, () => ProductId, false, true, true, true);
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Makes the picker re-read group, product and category through its delegates after they
        /// were changed from here, as DeliveryId does.
        /// </summary>
        public void RefreshProductGroupsProductCategoriesViewModel()
        {
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductGroupId");
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductId");
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductCategoryId");
        }

        public ProductLines.ProductLinesDynaSearchListViewModel ProductLinesSearchListViewModel
        {
            get
            {
                if (_productLinesSearchListViewModel == null)
                {
                    _productLinesSearchListViewModel = new ProductLines.ProductLinesDynaSearchListViewModel(Window);
                    // Picker for choosing an existing product line; adding new lines from it is
                    // switched off.
                    _productLinesSearchListViewModel.CanAddPermission = false;
                }
                return _productLinesSearchListViewModel;
            }
        }

        public int? DeliveryId
        {
            get => Model.Entity.DeliveryId;
            set
            {
                // Assigning through Model.DeliveryId rather than the entity lets the model apply
                // its own delivery logic before the product is read below.
                Model.DeliveryId = value;
                // For a non-empty delivery, Model.Entity.ProductId must point at an existing
                // product, since both lookups use First. The group comes from a short-lived
                // context and the product line from the shared DbContext.
                if (!Model.DeliveryId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        ProductGroupId = dbContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                        _productLineId = DbContext.Products.Where(x => x.Id == Model.Entity.ProductId).Select(x => x.ProductLineId).First();
                    }
                }
                // LoadPallets is async void and LoadParallelism is not awaited, so the
                // notifications below are raised before either has finished; their results arrive
                // later through their own change notifications.
                LoadPallets();
                LoadParallelism();
                RefreshProductGroupsProductCategoriesViewModel();
                NotifyPropertyChanged("DeliveryId");
                NotifyPropertyChanged("ProductLineId");
                NotifyPropertyChanged("SalesOrderRowOrdered");
                NotifyPropertyChanged("SalesOrderRowDelivered");
                Model.NotifyPropertyChanged("ProductCurrentStock");
            }
        }

        public int? ProductId
        {
            get => Model.Entity.ProductId;
            set
            {
                // A null product is stored as 0 on the model, because the entity's product id is
                // not nullable.
                Model.ProductId = value ?? 0;
                // With a product, its line is read and pallets reloaded for it. Without one,
                // pallets are reloaded only while a product line is still set, so the list shows
                // that line's pallets; otherwise the current list is kept.
                if (!value.IsNullOrZero())
                {
                    _productLineId = DbContext.Products.Where(x => x.Id == Model.Entity.ProductId).Select(x => x.ProductLineId).First();
                    LoadPallets();
                    LoadParallelism();
                }
                else
                {
                    Model.Entity.ProductId = 0;
                    if (!_productLineId.IsNullOrZero())
                    {
                        LoadPallets();
                        LoadParallelism();
                    }
                }
                NotifyPropertyChanged("ProductId");
                NotifyPropertyChanged("ProductLineId");
                NotifyPropertyChanged("SalesOrderRowOrdered");
                NotifyPropertyChanged("SalesOrderRowDelivered");
                Model.NotifyPropertyChanged("ProductCurrentStock");
            }
        }

        public int? ProductGroupId
        {
            get { return _productGroupId; }

            set
            {
                _productGroupId = value;
                // Runs only when a product is selected and the new non-null group differs from
                // that product's group. Setting the group to null leaves the product selection as
                // it is.
                if (ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null && 
                    _productGroupId != null && _productGroupId != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                {
                    // The old product's code is kept so the product search can be re-run on it
                    // after the selection and the entity's category and product are cleared.
                    var productCode = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    ProductGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.SelectedModel = null;
                    Model.Entity.ProductCategoryId = null;
                    Model.Entity.ProductId = 0;

                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = productCode;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter(true);
                }
                NotifyPropertyChanged("ProductGroupId");
            }
        }

        public int? ProductLineId
        {
            get { return _productLineId; }

            set
            {
                // Stored before ProductId is cleared, so the ProductId setter sees a line and
                // reloads pallets for it. The LoadPallets call that follows starts a second load,
                // and LoadPallets cancels a load whose token is still pending.
                _productLineId = value;
                if (!value.IsNullOrZero())
                {
                    ProductId = null;
                    LoadPallets();
                    LoadParallelism();
                }
                // Clearing both caches makes the images re-read the product type on their next
                // get.
                _loadedPalletImage = null; NotifyPropertyChanged("LoadedPalletImage");
                _unloadedPalletImage = null; NotifyPropertyChanged("UnloadedPalletImage");
                NotifyPropertyChanged("ProductLineId");
            }
        }

        public decimal? SalesOrderRowOrdered
        {
            get
            {
                // Returns null when the row has neither a sales order row nor a delivery;
                // otherwise it opens its own context on every read.
                if (Model.SalesOrderRowId.IsNullOrZero() && Model.Entity.DeliveryId.IsNullOrZero())
                    return null;

                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A direct sales order row takes priority; otherwise the quantity comes
                    // through the delivery's sales order row, and is null when that delivery has
                    // none.
                    if (!Model.SalesOrderRowId.IsNullOrZero())
                        return dbContext.SalesOrderRows.First(x => x.Id == Model.SalesOrderRowId).Quantity;

                    return dbContext.Deliveries.Include(x => x.SalesOrderRow).First(x => x.Id == Model.Entity.DeliveryId).SalesOrderRow?.Quantity;
                }
            }
        }
        public decimal? SalesOrderRowDelivered
        {
            get
            {
                // Same null rule as SalesOrderRowOrdered; every get queries the database through a
                // fresh context.
                if (Model.SalesOrderRowId.IsNullOrZero() && Model.Entity.DeliveryId.IsNullOrZero())
                    return null;

                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Adds MainQuantity over the non-deleted outbound rows of all deliveries of
                    // the sales order row; deliveries carrying 30 and 45, plus a deleted 10, give
                    // 75. With no matching rows, DefaultIfEmpty makes it 0.
                    if (!Model.SalesOrderRowId.IsNullOrZero())
                        return dbContext.SalesOrderRows
                            .Include($"{nameof(SalesOrderRow.Deliveries)}.{nameof(Delivery.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.TransactionType)}")
                            .First(x => x.Id == Model.SalesOrderRowId)
                            .Deliveries.SelectMany(x => x.ProductTransactionRows)
                            .Where(x => !x.IsDeleted && x.ProductTransaction.TransactionType.TreatmentId == Models.DynaTransactionTypeModel.OutboundTreatmentId).Select(x => x.MainQuantity).DefaultIfEmpty(0).Sum();

                    // The Include path loads the sales order row with all its deliveries, their
                    // rows, transactions and transaction types in one query, so the in-memory sum
                    // below needs no further round trips.
                    var salesOrderRow = dbContext.Deliveries
                            .Include($"{nameof(Delivery.SalesOrderRow)}.{nameof(SalesOrderRow.Deliveries)}.{nameof(Delivery.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.TransactionType)}")
                            .First(x => x.Id == Model.Entity.DeliveryId).SalesOrderRow;
                    // A delivery not tied to a sales order row has no delivered figure.
                    if (salesOrderRow == null) return null;
                    return salesOrderRow.Deliveries.SelectMany(x => x.ProductTransactionRows)
                            .Where(x => !x.IsDeleted && x.ProductTransaction.TransactionType.TreatmentId == Models.DynaTransactionTypeModel.OutboundTreatmentId).Select(x => x.MainQuantity).DefaultIfEmpty(0).Sum();
                }
            }
        }
        public BitmapImage LoadedPalletImage
        {
            get
            {
                if (_loadedPalletImage == null)
                {
                    Uri resourceUri = null;
                    // With no product the generic pallet icon is used; otherwise paper-roll
                    // products show the roll icon and all other product types the pallet icon.
                    if (((int?)Model.Entity.ProductId).IsNullOrZero())
                        resourceUri = new Uri("pack://application:,,,/Resources/Images/pallet.png");
                    else
                    {
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First throws if the product id is not in the database; the lookup
                            // follows product group, then material, to reach the product type.
                            if (dbContext.Products.Where(x => x.Id == Model.Entity.ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).First() == Domain.ComboBoxItems.ProductGroupProductTypes.PaperRoll)
                                resourceUri = new Uri("pack://application:,,,/Resources/Images/roll.png");
                            else
                                resourceUri = new Uri("pack://application:,,,/Resources/Images/pallet.png");
                        }
                    }
                    _loadedPalletImage = new BitmapImage(resourceUri);
                }
                return _loadedPalletImage;
            }
        }

        public BitmapImage UnloadedPalletImage
        {
            get
            {
                if (_unloadedPalletImage == null)
                {
                    Uri resourceUri = null;
                    // Same choice as LoadedPalletImage but with the unloaded variants; without a
                    // product it also shows the loaded pallet icon.
                    if (((int?)Model.Entity.ProductId).IsNullOrZero())
                        resourceUri = new Uri("pack://application:,,,/Resources/Images/pallet.png");
                    else
                    {
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            if (dbContext.Products.Where(x => x.Id == Model.Entity.ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).First() == Domain.ComboBoxItems.ProductGroupProductTypes.PaperRoll)
                                resourceUri = new Uri("pack://application:,,,/Resources/Images/unloadedRoll.png");
                            else
                                resourceUri = new Uri("pack://application:,,,/Resources/Images/unloadedPallet.png");
                        }
                    }
                    _unloadedPalletImage = new BitmapImage(resourceUri);
                }
                return _unloadedPalletImage;
            }
        }

        /// <summary>
        /// This label and the four after it are filled by LoadParallelism as "code - description",
        /// or an empty string when the related id is unset.
        /// </summary>
        public string MainMeasureUnitFullName
        {
            get => _mainMeasureUnitFullName;
            set
            {
                _mainMeasureUnitFullName = value;
                NotifyPropertyChanged("MainMeasureUnitFullName");
            }
        }

        public string AlternativeMeasureUnitFullName
        {
            get => _alternativeMeasureUnitFullName;
            set
            {
                _alternativeMeasureUnitFullName = value;
                NotifyPropertyChanged("AlternativeMeasureUnitFullName");
            }
        }

        public string InvoiceMeasureUnitFullName
        {
            get => _invoiceMeasureUnitFullName;
            set
            {
                _invoiceMeasureUnitFullName = value;
                NotifyPropertyChanged("InvoiceMeasureUnitFullName");
            }
        }

        public string VatFullName
        {
            get => _vatFullName;
            set
            {
                _vatFullName = value;
                NotifyPropertyChanged("VatFullName");
            }
        }

        public string ConaiFullName
        {
            get => _conaiFullName;
            set
            {
                _conaiFullName = value;
                NotifyPropertyChanged("ConaiFullName");
            }
        }

        /// <summary>
        /// Set through UpdateIsLoading, which marshals the change onto the main window's
        /// dispatcher.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Token of the pallet load in progress; None means no load is pending, and LoadPallets
        /// uses that to decide whether an earlier load must be cancelled.
        /// </summary>
        private System.Threading.CancellationToken _cancellationToken = System.Threading.CancellationToken.None;
        public System.Threading.CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // Recreated here whenever LoadPallets has cleared the field, so each new load gets
                // a source that has not been cancelled.
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new System.Threading.CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Takes the source transaction from the parent list; it must not be null, because Model
        /// and every filter dereference SourceModel.
        /// </summary>
        public DynaOutboundTrayAssemblyBulkAddViewModel(DynaOutboundProductTransactionRowsInnerEditableListViewModel sourceInnerEditableListViewModel) : base(true)
        {
            SourceModel = sourceInnerEditableListViewModel.OutboundProductTransactionModel;
            SourceInnerEditableListViewModel = sourceInnerEditableListViewModel;
        }
        #endregion

        #region Functions

        /// <summary>
        /// Called on the base view model's validation timer; re-querying CanSave here keeps the
        /// Save button's state current.
        /// </summary>
        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            SaveCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        public bool CanSave()
        {
            // Save is allowed exactly when the row model passes its own validation.
            return Model.Validate();
        }

        public async void Save()
        {
            if (_isSaving)
                return;

            _isSaving = true;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // True when the delivery or sales order row can receive an unlocked descriptive
                // main row; in that case a row-number slot is reserved for it and the main row is
                // written after all groups.
                var isFirstTrayAssembly = await TrayAssemblyOrderSelectorHelper.CanGetUnlockedSalesOrderRowDescriptiveRow(Model.Entity.DeliveryId, Model.SalesOrderRowId, DbContext);

                // Row number taken from the first group, before its increment, and later given to
                // the main row.
                int? firstTrayAssemblyMainRowNumber = null;
                // Captured before the loop: the loop unchecks items, and PalletSelectionChanged
                // recomputes MainQuantity from the checked pallets.
                var totalMainQuantity = Model.Entity.MainQuantity;
                // Items whose pallet has no Product loaded get Product and the original production
                // order row, with its order, fetched so later steps can read them.
                foreach (var item in OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => x.Model.Entity.Pallet.Product == null))
                {
                    var unpopulatedPallet = item.Model.Entity.Pallet;
                    unpopulatedPallet.Product = await DbContext.Products.FirstAsync(x => x.Id == unpopulatedPallet.ProductId);

                    unpopulatedPallet = item.Model.Entity.Pallet;
                    unpopulatedPallet.OriginalProductionOrderRow = await DbContext.ProductionOrderRows.Include(x => x.Order).FirstOrDefaultAsync(x => x.Id == unpopulatedPallet.OriginalProductionOrderRowId);
                }

                // One iteration per distinct tray-assembly string among checked items; checked
                // pallets tagged A, A and B produce two assembled rows. ToList fixes the set
                // before items are unchecked inside the loop.
                foreach (var item in OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => x.IsChecked).Select(x => x.Model.Entity.Pallet.TrayAssemlbyUnivocString).Distinct().ToList())
                {
                    // *** Create Assembled Tray ***

                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The group's first checked pallet supplies the production order rows and
                        // product for the new assembled row.
                        var firstRow = OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => x.IsChecked && x.Model.Entity.Pallet.TrayAssemlbyUnivocString == item).Select(x => x.Model.Entity.Pallet).First();
                        // The transaction is reloaded in this group's own context so the new row
                        // and the pallets it links are all tracked by one context when saved.
                        var productTransaction = await dbContext.ProductTransactions.Include("ProductTransactionRows").FirstAsync(x => x.Id == Model.Entity.ProductTransactionId);

                        using (var model = new Models.DynaOutboundProductTransactionRowModel(new ProductTransactionRow()))
                        {
                            model.Entity.ProductTransactionId = productTransaction.Id;
                            model.Entity.ProductTransaction = productTransaction;

                            model.ProductionOrderRowId = firstRow.ProductionOrderRowId;
                            model.Entity.OriginalProductionOrderRowId = firstRow.OriginalProductionOrderRowId;
                            model.ProductId = firstRow.ProductId;
                            model.Entity.DeliveryId = Model.Entity.DeliveryId;
                            model.ValuePerUnit = Model.Entity.ValuePerUnit;
                            model.Entity.InvoiceValuePerUnit = Model.Entity.InvoiceValuePerUnit;

                            // With a reserved main row, every assembled row is pushed one number
                            // up; if the next number is 30, the main row will take 30 and this row
                            // is saved as 31.
                            model.Entity.RowNumber = model.GetNextRowNumber(dbContext);
                            if (isFirstTrayAssembly)
                            {
                                if (firstTrayAssemblyMainRowNumber == null)
                                    firstTrayAssemblyMainRowNumber = model.Entity.RowNumber;
                                model.Entity.RowNumber++;
                            }

                            // Quantity and UDC count cover only this group; checked pallets of 40
                            // and 35 under string A give MainQuantity 75 and UdcNumber 2.
                            model.MainQuantity = OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => x.IsChecked && x.Model.Entity.Pallet.TrayAssemlbyUnivocString == item).Select(x => x.Model.Entity.Quantity).Sum();
                            model.Entity.UdcNumber = OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Count(x => x.IsChecked && x.Model.Entity.Pallet.TrayAssemlbyUnivocString == item);
                            model.Entity.IsAssembled = true;
                            // Saved before pallets are linked so model.Entity is tracked by
                            // dbContext and can be assigned as the pallets' outbound or inbound
                            // row.
                            model.Save(dbContext);

                            // Pallets added in the shared DbContext but not yet in the database
                            // for this group. Each gets HashCode from its object hash, and its
                            // children copy it as FatherHashCode, so father/child links can be
                            // rebuilt after detaching.
                            var savedPallets = DbContext.ChangeTracker.Entries<Pallet>().Where(x => x.State == EntityState.Added && x.Entity.TrayAssemlbyUnivocString == item).Select(x => x.Entity).ToList();
                            foreach (var p in savedPallets)
                            {
                                p.HashCode = p.GetHashCode();
                                foreach (var cp in p.ChildrenPallets)
                                {
                                    cp.FatherHashCode = p.HashCode;
                                }
                                // For a new pallet whose father already exists, the father is
                                // detached from the shared context and its database copy, loaded
                                // in this group's context, is marked downloaded and tied to the
                                // new row.
                                if (!p.FatherPalletId.IsNullOrZero())
                                {
                                    var parent = DbContext.Pallets.Local.Where(x => x.Id == p.FatherPalletId).FirstOrDefault();
                                    if (parent != null)
                                    {
                                        DbContext.Entry<Pallet>(parent).State = EntityState.Detached;
                                        var palletParent = await dbContext.Pallets.FirstOrDefaultAsync(x => x.Id == p.FatherPalletId);
                                        palletParent.OutboundProductTransactionRow = model.Entity;
                                        palletParent.HasBeenDownloaded = true;
                                    }
                                }
                            }

                            // Builds a link per checked pallet of the group: existing pallets are
                            // reloaded in this context, and pallets without an id reuse the
                            // in-memory object. Detaching from the shared DbContext is needed
                            // because EF6 rejects an entity tracked by two contexts.
                            foreach (var row in OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => x.IsChecked && x.Model.Entity.Pallet.TrayAssemlbyUnivocString == item).ToList())
                            {
                                var productTransactionRowPallet = new ProductTransactionRowPallet();
                                productTransactionRowPallet.Quantity = row.Model.Entity.Quantity;
                                if (((int?)row.Model.Entity.PalletId).IsNullOrZero() == false)
                                    productTransactionRowPallet.Pallet = await dbContext.Pallets.FirstAsync(x => x.Id == row.Model.Entity.PalletId);
                                else
                                    productTransactionRowPallet.Pallet = row.Model.Entity.Pallet;
                                if (!model.Entity.ProductTransactionRowPallets.Contains(productTransactionRowPallet))
                                    model.Entity.ProductTransactionRowPallets.Add(productTransactionRowPallet);

                                row.IsChecked = false;
                                if (DbContext.Entry<Pallet>(row.Model.Entity.Pallet).State != EntityState.Detached)
                                    DbContext.Entry<Pallet>(row.Model.Entity.Pallet).State = EntityState.Detached;
                                productTransactionRowPallet.Pallet.OutboundProductTransactionRow = model.Entity;
                                productTransactionRowPallet.Pallet.HasBeenDownloaded = true;
                            }

                            // Any pallets of this group still Added in the shared context are
                            // detached; the savedPallets list keeps references to them.
                            var savedPalletsList = DbContext.ChangeTracker.Entries<Pallet>().Where(x => x.State == EntityState.Added && x.Entity.TrayAssemlbyUnivocString == item).Select(x => x.Entity).ToList();
                            foreach (var x in savedPalletsList)
                                DbContext.Entry<Pallet>(x).State = EntityState.Detached;
                            // Restores father/child links by matching FatherHashCode to HashCode
                            // within the group. New pallets become inbound to the new row, and
                            // downloaded ones outbound.
                            foreach (var p in savedPallets)
                            {
                                if (p.FatherHashCode != 0)
                                {
                                    p.FatherPallet = savedPallets.First(x => x.HashCode == p.FatherHashCode);
                                    p.FatherPallet.ChildrenPallets.Add(p);
                                }
                                if (p.IsNew)
                                    p.InboundProductTransactionRow = model.Entity;
                                if (p.HasBeenDownloaded)
                                    p.OutboundProductTransactionRow = model.Entity;
                            }
                            // Only root new pallets are added; EF6 Add brings their
                            // ChildrenPallets into the context as part of the same graph.
                            var palletsSaved = savedPallets.Where(x => x.FatherPallet == null && x.IsNew).ToList();
                            dbContext.Pallets.AddRange(palletsSaved);

                            await dbContext.SaveChangesAsync();

                            // After the save, the new pallets have ids; those received on this row
                            // with an empty SSCC get one built from their id, with the barcode set
                            // to match, and are saved again.
                            var sscc = await dbContext.Pallets.Where(x => x.InboundProductTransactionRowId == model.Entity.Id && x.Sscc == String.Empty && !x.IsDeleted).ToListAsync();

                            if (sscc.Any())
                            {
                                foreach (Pallet pallet in sscc)
                                {
                                    pallet.Sscc = Utility.BuildSscc(pallet.Id, false);
                                    pallet.Barcode = pallet.Sscc;
                                }

                                await dbContext.SaveChangesAsync();
                            }
                        }
                    }
                }

                if (isFirstTrayAssembly)
                {
                    // The helper builds the main descriptive row for the whole selected quantity;
                    // it is saved in the shared DbContext, unlike the per-group rows.
                    var mainRow = await TrayAssemblyOrderSelectorHelper.GetUnlockedSalesOrderRowDescriptiveRow(Model, totalMainQuantity, DbContext);
                    var savedRow = mainRow.Save(DbContext);
                    // A failed save stops here with an error; cursor and flag are reset by hand
                    // because this return skips the common reset at the end, and the window stays
                    // open.
                    if (savedRow == null)
                    {
                        NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Notifications.ErrorSaving.Text"), NotificationType.Error);
                        Mouse.OverrideCursor = Cursors.Arrow;
                        _isSaving = false;
                        return;
                    }
                    // Moves the main row to the number reserved before the first assembled row, so
                    // it is listed ahead of them.
                    if (firstTrayAssemblyMainRowNumber != null)
                    {
                        mainRow.Entity.RowNumber = firstTrayAssemblyMainRowNumber ?? 0;
                        await DbContext.SaveChangesAsync();
                    }

                    // When the saved main row is closed and has a delivery, that delivery's sales
                    // order row is closed too, unless it already is.
                    if (savedRow.IsClosed && !savedRow.DeliveryId.IsNullOrZero())
                    {
                        var row = await DbContext.Deliveries.Where(x => x.Id == savedRow.DeliveryId).Select(x => x.SalesOrderRow).FirstOrDefaultAsync();
                        if (row != null && !row.IsClosed)
                        {
                            row.IsClosed = true;
                            await DbContext.SaveChangesAsync();
                        }
                    }
                }

                // Reloading the parent's rows makes the new rows visible in the parent list before
                // it is notified and this window closes.
                SourceInnerEditableListViewModel.DbContext.Entry(SourceInnerEditableListViewModel.OutboundProductTransactionModel.Entity).Collection(x => x.ProductTransactionRows).Load();
                SourceInnerEditableListViewModel.OnRowWindowClose();
                SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
                Window.Close();
            }
            catch (Exception)
            {
                // Any exception is reported as a save error; the window stays open, and the lines
                // below reset the cursor and the guard.
                NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Notifications.ErrorSaving.Text"), NotificationType.Error);
            }
            Mouse.OverrideCursor = Cursors.Arrow;
            _isSaving = false;
        }

        public async void LoadPallets()
        {
            // A still-set token means an earlier load has not finished, so its source is
            // cancelled, disposed and cleared, and the getter below creates a new one.
            if (_cancellationToken != System.Threading.CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            await UpdateIsLoading(true);
            _cancellationToken = CancellationTokenSource.Token;
            var cancellationToken = _cancellationToken;
            // The 200 ms pause debounces quick successive changes: an earlier call cancelled
            // during this wait fails the check just below and loads nothing.
            await Task.Delay(200);
            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Items are unchecked before the list is cleared, so the selection callback can
                // bring quantities down to zero.
                foreach (var item in OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels)
                {
                    item.IsChecked = false;
                }
                OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Clear();

                var pallets = await _loadPallets(cancellationToken);
                var unpopulatedPallets = await _populatePallets(pallets);


                // Items are added one at a time with a 1 ms yield so the UI can update and a newer
                // load can stop this one part-way.
                foreach (var pallet in unpopulatedPallets)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Add(pallet);
                    await Task.Delay(1);
                }
                // The token is cleared only if no newer load has replaced it, so a newer pending
                // load can still be cancelled.
                if (_cancellationToken == cancellationToken)
                    _cancellationToken = System.Threading.CancellationToken.None;
                await UpdateIsLoading(false);
            }
            catch (Exception ex)
            {
                // Cancellation or any query failure ends here, and only the loading flag is
                // cleared.
                await UpdateIsLoading(false);
            }
            // The recap and the select-all command are refreshed whether the load completed or
            // stopped.
            OutboundProductTransactionRowPalletsInnerEditableListViewModel.LoadPalletRecap();
            OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
            await Task.Delay(100);
        }

        private async Task<List<Pallet>> _loadPallets(System.Threading.CancellationToken cancellationToken)
        {
            // Stock pallets available for this transaction: not shipped, downloaded or deleted;
            // received on a non-suspended inbound row dated no later than this transaction; in its
            // deposit; and not linked to a live row of a later-dated transaction.
            var pallets = DbContext.Pallets.Where(x => x.OutboundProductTransactionRowId == null
                                                       && !x.HasBeenDownloaded
                                                       && !x.IsDeleted
                                                       && x.InboundProductTransactionRowId != null
                                                       && !x.InboundProductTransactionRow.IsSuspended
                                                       && x.DepositLocation.DepositId == SourceModel.Entity.DepositId
                                                       && x.InboundProductTransactionRow.ProductTransaction.DocumentDate <= SourceModel.Entity.DocumentDate
                                                       && !x.ProductTransactionRowPallets.Any(xx => !xx.IsDeleted && xx.ProductTransactionRow.ProductTransaction.DocumentDate > SourceModel.Entity.DocumentDate)
                                                       );

            // For a sales-order-referenced delivery whose order has an invoice customer, only
            // pallets produced on orders for that same invoice customer remain.
            if (!Model.Entity.DeliveryId.IsNullOrZero() && SourceModel.TransactionTypeModel.IsReferenceIdSalesOrder)
            {
                var delivery = await DbContext.Deliveries.Where(x => x.Id == Model.Entity.DeliveryId).Include("SalesOrderRow.Order").FirstAsync();
                if (!delivery.SalesOrderRowId.IsNullOrZero() && !delivery.SalesOrderRow.Order.InvoiceCustomerId.IsNullOrZero())
                {
                    pallets = pallets.Where(x => x.OriginalProductionOrderRowId != null && x.OriginalProductionOrderRow.Order.InvoiceCustomerId == delivery.SalesOrderRow.Order.InvoiceCustomerId);
                }
            }

            if (!((int?)Model.Entity.ProductId).IsNullOrZero())
            {
                pallets = pallets.Where(x => x.ProductId == Model.Entity.ProductId);
            }
            if (!this.ProductLineId.IsNullOrZero())
            {
                pallets = pallets.Where(x => x.Product.ProductLineId == this.ProductLineId);
            }

            // Runs immediately, so the Contains below becomes an IN list over pallets already
            // linked to live rows of this transaction, keeping them out of the choices.
            var palletIds = DbContext.ProductTransactionRowPallets.Where(x => x.ProductTransactionRow.ProductTransactionId == SourceModel.Entity.Id && !x.IsDeleted).Select(x => x.PalletId).ToList();
            pallets = pallets.Where(x => !palletIds.Contains(x.Id));
            // Without a delivery, pallets tied to a locked production order are left out; pallets
            // with no production order stay.
            if (Model.Entity.DeliveryId.IsNullOrZero())
            {
                //filter by production orders not locked
                pallets = pallets.Where(x => x.ProductionOrderRowId == null || (x.ProductionOrderRowId != null && !x.ProductionOrderRow.Order.IsLocked));
            }


            // The includes load what item view models and Save read, such as orders, invoice
            // customer and product line; results are sorted by SSCC.
            pallets = pallets.Include($"{nameof(Pallet.ProductionOrderRow)}.{nameof(ProductionOrderRow.Order)}")
                .Include($"{nameof(Pallet.OriginalProductionOrderRow)}.{nameof(ProductionOrderRow.Order)}.{nameof(Order.InvoiceCustomer)}")
                .Include($"{nameof(Pallet.Product)}.{nameof(Product.ProductLine)}")
                .OrderBy(x => x.Sscc);
            return await pallets.ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Wraps each pallet in a new, unsaved link carrying the pallet's full quantity, so
        /// checking it offers the whole pallet by default.
        /// </summary>
        private async Task<List<DynaOutboundProductTransactionRowPalletCollectionItemViewModel>> _populatePallets(List<Pallet> pallets)
        {
            var output = new List<DynaOutboundProductTransactionRowPalletCollectionItemViewModel>();
            foreach (var p in pallets)
            {
                var row = new ProductTransactionRowPallet();
                row.PalletId = p.Id;
                row.Pallet = p;
                row.Quantity = p.Quantity;
                var row2 = new Models.DynaOutboundProductTransactionRowPalletModel(row);
                var itemViewModel = new DynaOutboundProductTransactionRowPalletCollectionItemViewModel(row2, Window, DbContext, OutboundProductTransactionRowPalletsInnerEditableListViewModel);
                output.Add(itemViewModel);
            }
            return output;
        }

        /// <summary>
        /// Runs synchronously on the UI dispatcher and returns an already completed task; with no
        /// main window the flag is left unchanged.
        /// </summary>
        public async Task UpdateIsLoading(bool isLoading)
        {
            if (Application.Current.MainWindow != null)
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = isLoading;
                });
        }

        public void PalletSelectionChanged(bool runIsCheckedCallBack)
        {
            // Recomputes from checked, non-deleted items; checked pallets of 20, 20 and 15 set
            // MainQuantity 55 and UdcNumber 3.
            Model.MainQuantity = TotalPalletQuantity;
            Model.Entity.UdcNumber = OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted && x.IsChecked).Count();
            // Only when the caller asks is the row's closed state recomputed from the new
            // quantities.
            if (runIsCheckedCallBack)
            {
                IsDeliveryClosedCheck();
            }
            // The recap entry of the selected item is updated with that item's quantity.
            if (OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectedCollectionItem != null)
                OutboundProductTransactionRowPalletsInnerEditableListViewModel.UpdatePalletRecapItem(OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectedCollectionItem.Model.Entity.Quantity);
            NotifyPropertyChanged("IsTotalQuantityAligned");
            NotifyPropertyChanged("TotalPalletQuantity");
            NotifyPropertyChanged("AreThereRelatedPallets");
            OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
            OutboundProductTransactionRowPalletsInnerEditableListViewModel.CopyToClipboardCommand.RaiseCanExecuteChanged();
            OutboundProductTransactionRowPalletsInnerEditableListViewModel.OpenPalletCommand.RaiseCanExecuteChanged();
            OutboundProductTransactionRowPalletsInnerEditableListViewModel.OpenSplitCommand.RaiseCanExecuteChanged();
            OutboundProductTransactionRowPalletsInnerEditableListViewModel.UndoSplitCommand.RaiseCanExecuteChanged();
        }

        public async Task LoadParallelism()
        {
            try
            {
                // Uses its own context so the labels can load while the shared DbContext is busy
                // with pallet queries; an unset id gives an empty label.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    MainMeasureUnitFullName = ((int?)Model.Entity.MainMeasureUnitId).IsNullOrZero() ? string.Empty : await dbContext.MeasureUnits.Where(x => x.Id == Model.Entity.MainMeasureUnitId).Select(x => x.Code + " - " + x.Description).FirstAsync();
                    AlternativeMeasureUnitFullName = ((int?)Model.Entity.AlternativeMeasureUnitId).IsNullOrZero() ? string.Empty : await dbContext.MeasureUnits.Where(x => x.Id == Model.Entity.AlternativeMeasureUnitId).Select(x => x.Code + " - " + x.Description).FirstAsync();
                    InvoiceMeasureUnitFullName = Model.Entity.InvoiceMeasureUnitId.IsNullOrZero() ? string.Empty : await dbContext.MeasureUnits.Where(x => x.Id == Model.Entity.InvoiceMeasureUnitId).Select(x => x.Code + " - " + x.Description).FirstAsync();
                    VatFullName = Model.Entity.VatId.IsNullOrZero() ? string.Empty : await dbContext.Vats.Where(x => x.Id == Model.Entity.VatId).Select(x => x.Code + " - " + x.Description).FirstAsync();
                    ConaiFullName = Model.Entity.ConaiId.IsNullOrZero() ? string.Empty : await dbContext.ConaiCodifications.Where(x => x.Id == Model.Entity.ConaiId).Select(x => x.Code + " - " + x.Description).FirstAsync();
                }
            }
            catch (Exception)
            {
                //Empty to avoid an error when fields are loaded on a non-existent db object. 
            }
        }

        #region IsClosed Check related function
        public void IsDeliveryClosedCheck()
        {
            // The helper returns a nullable result; null leaves IsClosed as it was, otherwise the
            // row takes the computed closed state.
            var b = ProductTransactionHelpers.GetProductTransactionRowIsClosed(Model.Entity, this.DbContext, SourceModel.Entity.DocumentDate, SourceModel.TransactionTypeModel.IsIsManagementIdNotManaged);
            if (b != null)
                Model.Entity.IsClosed = (bool)b;
        }
        #endregion

        #endregion
    }
}
