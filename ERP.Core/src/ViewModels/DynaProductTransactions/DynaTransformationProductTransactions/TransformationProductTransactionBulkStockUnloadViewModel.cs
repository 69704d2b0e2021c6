using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.TrayAssemblyManager;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions
{
    /// <summary>
    /// Classe représentant le modèle de vue pour la sortie en masse de stock de produits transformés.
    /// </summary>
    public class TransformationProductTransactionBulkStockUnloadViewModel : BaseViewModel
    {
        #region FIELDS
        private DelegateCommand _createProductTransactionsCommand;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isLoading;
        private Dictionary<SelectionMode, string> _modes;
        private int _productId;
        private int _quantity;
        private ObservableCollection<BulkStockUnloadItem> _itemsList;
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Commande permettant de créer une transaction de produit.
        /// </summary>
        public DelegateCommand CreateProductTransactionsCommand
        {
            get
            {
                if (_createProductTransactionsCommand is null)
                    _createProductTransactionsCommand = new DelegateCommand(param => CreateProductTransactions(), param => CanCreateProductTransactions());
                return _createProductTransactionsCommand;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the product group.
        /// </summary>
        private int? _productGroupId;
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;

                // If the selected product no longer belongs to the chosen group, the selection is
                // dropped. The search is then re-run with its code as the filter, so a matching
                // product can be picked again. Setting ProductId to 0 also empties the lot list.
                if (!(ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel is null) && _productGroupId != null && _productGroupId != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                {
                    var mixedFilterString = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;

                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    ProductId = 0;

                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = mixedFilterString;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter(true);
                }

                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        /// <summary>
        /// Represents the ID of the product category.
        /// </summary>
        private int? _productCategoryId;
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
                // Same rule as for the group: a selected product outside the new category is
                // cleared and searched again by code.
                if (!(ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel is null) && _productCategoryId != null && _productCategoryId != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCategoryId)
                {
                    var mixedFilterString = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;

                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    ProductId = 0;

                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = mixedFilterString;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter(true);
                }
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        /// <summary>
        /// Represents a view model for product groups and product categories.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel is null)
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value, () => ProductGroupId.GetValueOrDefault(), value => ProductCategoryId = value, () => ProductCategoryId.GetValueOrDefault(), value => ProductId = value.GetValueOrDefault(), () => ProductId, false, true, true, true);
                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Refreshes the product groups product categories view model.
        /// </summary>
        public void RefreshProductGroupsProductCategoriesViewModel()
        {
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupId));
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductId));
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductCategoryId));
        }

        /// <summary>
        /// Gets or sets the cancellation token source.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource is null)
                    _cancellationTokenSource = new CancellationTokenSource();
                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        /// <summary>
        /// Gets or sets a value indicating whether the view model is currently loading.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        /// <summary>
        /// Dictionary of selection modes and their corresponding labels.
        /// </summary>
        public Dictionary<SelectionMode, string> Modes
        {
            get
            {
                if (_modes == null)
                {
                    _modes = new Dictionary<SelectionMode, string>
                    {
                        { SelectionMode.FIFO, "FIFO" },
                        { SelectionMode.LIFO, "LIFO" },
                    };
                }
                return _modes;
            }
        }

        /// <summary>
        /// Gets or sets the selected mode.
        /// </summary>
        public SelectionMode SelectedMode
        {
            get { return _selectedMode; }
            set
            {
                // None is never accepted as a mode. Switching mode redistributes the current
                // Quantity in the new order.
                if (_selectedMode != value && value != SelectionMode.None)
                {
                    _selectedMode = value;
                    SetItemsQuantity(Quantity, SelectedMode);
                    NotifyPropertyChanged(nameof(SelectedMode));
                }
            }
        }
        private SelectionMode _selectedMode = SelectionMode.FIFO;

        /// <summary>
        /// Gets a value indicating whether the quantity is aligned with the sum of item quantities.
        /// </summary>
        public bool IsQuantityAligned => Quantity == ItemsList.Select(x => x.Quantity).DefaultIfEmpty(0).Sum();

        /// <summary>
        /// Gets or sets the ID of the product.
        /// </summary>
        public int ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                // The load is started but not awaited, so ItemsList fills later and the command is
                // re-evaluated by each item's callback.
                LoadProductProductionOrderRowStocks(value, _productTransaction);
                CreateProductTransactionsCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        /// <summary>
        /// Gets or sets the quantity of the bulk stock unload.
        /// </summary>
        public int Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                // Any change of the requested total redistributes it over the lots at once.
                SetItemsQuantity(Quantity, SelectedMode);
                NotifyPropertyChanged(nameof(IsQuantityAligned));
                CreateProductTransactionsCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(Quantity));
            }
        }

        /// <summary>
        /// Gets or sets the product transaction.
        /// </summary>
        private ProductTransaction _productTransaction { get; set; }

        /// <summary>
        /// Gets the list of bulk stock unload items.
        /// </summary>
        public ObservableCollection<BulkStockUnloadItem> ItemsList
        {
            get
            {
                if (_itemsList is null)
                    _itemsList = new ObservableCollection<BulkStockUnloadItem>();
                return _itemsList;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Initializes a new instance of the TransformationProductTransactionBulkStockUnloadViewModel class.
        /// </summary>
        /// <param name="productTransaction">The product transaction.</param>
        public TransformationProductTransactionBulkStockUnloadViewModel(ProductTransaction productTransaction) : base(true)
        {
            _productTransaction = productTransaction;
        }

        #endregion CONSTRUCTOR

        #region METHODS


        /// <summary>
        /// Loads the product production order row stocks for the specified product ID.
        /// </summary>
        /// <param name="productId">The ID of the product.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        public async Task LoadProductProductionOrderRowStocks(int productId, ProductTransaction productTransaction)
        {

            // The list is cleared before the zero check, so setting ProductId to 0 always empties
            // it.
            ItemsList.Clear();
            if (((int?)productId).IsNullOrZero())
                return;


            // A load is still running for an earlier product. Cancel it and drop its source so the
            // getter creates a fresh one for this load.
            if(_currentCancellationToken != CancellationToken.None)
            {
                // Cancel signals the running load. Dispose follows, because the nulled field makes
                // the getter create a new source.
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            var token = CancellationTokenSource.Token;
            _currentCancellationToken = token;
            await UpdateIsLoading(true);
            // Short pause before querying, so that fast successive product changes cancel each
            // other instead of each hitting the database.
            await Task.Delay(500);
            if (token.IsCancellationRequested)
                return;

            try
            {
                var results = await _getProductProductionOrderRowStocks(token, productId, productTransaction);
                token.ThrowIfCancellationRequested();

                foreach (var item in results)
                {
                    ItemsList.Add(item);
                }
                // Resetting to None marks that no load is in flight, so the next call skips the
                // cancel step.
                _currentCancellationToken = CancellationToken.None;
                await UpdateIsLoading(false);

            }
            catch (Exception)
            {
                await UpdateIsLoading(false);
            }

            await Task.Delay(200);
        }

        /// <summary>
        /// Retrieves the product production order row stocks from the database and returns them as a list of BulkStockUnloadItem objects.
        /// </summary>
        /// <param name="productId">The ID of the product.</param>
        /// <param name="productTransaction">The product transaction.</param>
        /// <returns>A list of BulkStockUnloadItem objects representing the product production order row stocks.</returns>
        public async Task<List<BulkStockUnloadItem>> _getProductProductionOrderRowStocks(CancellationToken _currentCancellationToken, int productId, ProductTransaction productTransaction)
        {
            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                List<GetAdvancedStockPerDepositResult> _results = await DbContext.GetAdvancedStockPerDepositAsync(null, productId, null, null, null, productTransaction.DocumentDate, new List<int> { productTransaction.DepositId }, null, true, false, false, false, false, null);
                // Only stock tied to a production order row can be unloaded here. Other stock
                // lines are dropped.
                _results = _results.Where(x => x.ProductionOrderRowId != null).ToList();
                var results = new List<BulkStockUnloadItem>(_results.Select(x => new BulkStockUnloadItem(x, () => {
                    CreateProductTransactionsCommand.RaiseCanExecuteChanged();
                    NotifyPropertyChanged(nameof(IsQuantityAligned));
                })));
                foreach (var item in results)
                {
                    // FirstAsync throws if the order row is not found, which aborts the whole load
                    // in the same way.
                    var productionOrderRow = await dbContext.ProductionOrderRows.Where(x => x.Id == item.Item.ProductionOrderRowId).Include(x => x.Order).FirstAsync(_currentCancellationToken);
                    item.OrderDate = productionOrderRow.Order.Date;
                    item.IsClosed = productionOrderRow.IsClosed;
                    // Uses the earliest document date among non-deleted transaction rows for this
                    // order row and product as the FIFO/LIFO key. MinAsync on a non-nullable date
                    // throws when no such row exists. The caller catches that, and the list stays
                    // empty.
                    item.OrderProductionDate = await dbContext.ProductTransactionRows
                                   .Where(x => x.ProductionOrderRowId == item.Item.ProductionOrderRowId && x.ProductId == item.Item.ProductId && !x.IsDeleted)
                                   .Select(x => x.ProductTransaction.DocumentDate)
                                   .MinAsync(_currentCancellationToken);
                }
                // Returns the lots already in FIFO order, which is the order the grid shows them
                // in.
                return results.OrderBy(x => x.OrderProductionDate).ToList();
            }
        }


        /// <summary>
        /// Updates the IsLoading property through the main window's dispatcher.
        /// </summary>
        /// <param name="isLoading">A boolean value indicating whether the loading is in progress.</param>
        public async Task UpdateIsLoading(bool isLoading)
        {
            // Sets IsLoading on the UI thread, since it is called after awaits that may resume
            // elsewhere. It does nothing when there is no main window.
            if(Application.Current.MainWindow != null)
                Application.Current.MainWindow.Dispatcher.Invoke(() =>IsLoading = isLoading);
        }

        /// <summary>
        /// Sets the quantity of items in the collection based on the specified selection mode.
        /// </summary>
        /// <param name="quantity">The total quantity to be distributed among the items.</param>
        /// <param name="selectionMode">The selection mode to determine the order of distribution.</param>
        public void SetItemsQuantity(decimal quantity, SelectionMode selectionMode)
        {
            // Hands the requested total to the lots in order of first production date: oldest
            // first for FIFO, newest first for LIFO. Each lot's Quantity setter caps the value at
            // its stock, and only what it accepted is taken off the remainder. For example, 10
            // over lots with stock 4, 3 and 5 gives 4, 3, 3. Once the remainder reaches 0, every
            // later lot is set to 0, so any manual edits are overwritten. If the total exceeds the
            // summed stock, the excess goes unassigned and IsQuantityAligned turns false.
            foreach (var item in selectionMode == SelectionMode.FIFO ? ItemsList.OrderBy(x => x.OrderProductionDate) : ItemsList.OrderByDescending(x => x.OrderProductionDate))
            {
                item.Quantity = quantity;
                quantity -= item.Quantity;
            }
        }

        /// <summary>
        /// Determines whether it is possible to create product transactions based on the current state of the object.
        /// </summary>
        /// <returns>True if it is possible to create product transactions, false otherwise.</returns>
        public bool CanCreateProductTransactions()
        {
            if (((int?)ProductId).IsNullOrZero())
                return false;
            // Requires a product and at least one lot with a non-zero quantity. Alignment with
            // Quantity is not required.
            if (!ItemsList.Any(x => x.Quantity != 0))
                return false;
            return true;
        }

        /// <summary>
        /// Creates product transactions based on the selected items in the ItemsList.
        /// </summary>
        public void CreateProductTransactions()
        {
            using (var DbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
 

                // The refusal applies only when the transaction type, the deposit and the
                // product's group are all load-unit managed. A missing record counts as false
                // through DefaultIfEmpty. Because && short-circuits, the later queries run only
                // while the earlier ones returned true.
                var isUdc = DbContext.TransactionTypes
                    .Where(x => x.Id == _productTransaction.TransactionTypeId)
                    .Select(x => x.IsUdcHandled)
                    .DefaultIfEmpty(false)
                    .First()
                    && DbContext.Deposits
                    .Where(x => x.Id == _productTransaction.DepositId)
                    .Select(x => x.IsUdcHandled)
                    .DefaultIfEmpty(false)
                    .First()
                    && DbContext.Products
                    .Where(x => x.Id == ProductId)
                    .Select(x => x.ProductGroup.IsUdcHandled)
                    .DefaultIfEmpty(false)
                    .First();

                if (isUdc)
                {
                    // Refused before any row is saved, and the window stays open.
                    NotificationAlertManager.Send(Resources.Default_Messages_SaveError_Snackbar, Resources.Entities_ProductGroup_Properties_IsUdcHandled_Label, Notification.Wpf.NotificationType.Error);
                    return;
                }

                // One transaction row is created per lot with a non-zero quantity. Lots left at 0
                // are skipped.
                foreach (var item in ItemsList.Where(x => x.Quantity != 0))
                {
                    var entity = new ProductTransactionRow { ProductTransactionId = _productTransaction.Id };
                    using (var model = new DynaTransformationProductTransactionRowModel(entity))
                    {
                        // The transaction is reloaded with its rows on each pass, so the model
                        // sees the rows saved in earlier iterations.
                        model.Entity.ProductTransaction = DbContext.ProductTransactions.Include("ProductTransactionRows").First(x => x.Id == model.Entity.ProductTransactionId);
                        model.ProductionOrderRowId = item.Item.ProductionOrderRowId;
                        model.ProductId = item.Item.ProductId;
                        // Rows here are always unloads. A null mode counts as load and is switched
                        // as well.
                        if (model.IsModeLoad.GetValueOrDefault(true))
                            model.IsModeLoad = false;
                        model.AbsoluteMainQuantity = item.Quantity;
                        model.Save(DbContext);
                    }
                }
            }
            // Reached only after every row has been saved. The refusal path returns before this
            // point.
            Window.Close();
        }
        #endregion METHODS

        #region NesterClass
        /// <summary>
        /// The order the stock is taken in: oldest production first (FIFO) or newest first (LIFO);
        /// None is never a choice.
        /// </summary>
        public enum SelectionMode
        {
            None,
            FIFO,
            LIFO
        }

        /// <summary>
        /// Represents an item in the bulk stock unload process.
        /// </summary>
        public class BulkStockUnloadItem : BaseViewModel
        {
            private decimal _quantity;
            private Action _updateCommandMethods;

            /// <summary>
            /// Gets or sets the item associated with the bulk stock unload.
            /// </summary>
            public GetAdvancedStockPerDepositResult Item { get; set; }


            /// <summary>
            /// Gets or sets the order date of the bulk stock unload item.
            /// </summary>
            public DateTime OrderDate { get; set; }

            /// <summary>
            /// Gets or sets the order production date for the BulkStockUnloadItem.
            /// </summary>
            public DateTime OrderProductionDate { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether the bulk stock unload item is closed.
            /// </summary>
            public bool IsClosed { get; set; }

            /// <summary>
            /// Gets or sets the quantity of the bulk stock unload item.
            /// </summary>
            public decimal Quantity
            {
                get { return _quantity; }
                set
                {
                    // Caps the value at this lot's available stock, so a lot can never be asked
                    // for more than it holds.
                    _quantity = Math.Min(value, Item.Stock);
                    // Lets the owning view model refresh the create command and IsQuantityAligned
                    // whenever a lot changes, including each change made by SetItemsQuantity.
                    _updateCommandMethods();
                    NotifyPropertyChanged(nameof(Quantity));
                }
            }

            /// <summary>
            /// Initializes a new instance of the TransformationProductTransactionBulkStockUnloadViewModel.BulkStockUnloadItem class.
            /// </summary>
            public BulkStockUnloadItem(GetAdvancedStockPerDepositResult item, Action action) : base(true)
            {
                Item = item;
                _updateCommandMethods = action;
            }
        }
        #endregion
    }
}
