/*
 * Lists the stock balances still held against production order rows at one deposit and lets the
 * user unload them or transfer them to stock products. Each filter setter drops the grid
 * collection and starts an unawaited LoadItems. LoadItems cancels any load still pending through
 * the shared CancellationTokenSource, waits briefly, then runs GetQueryResults on a worker thread
 * and copies the rows into Items. The unload and transfer commands show a progress dialog and
 * build and save a ProductTransaction through CreateTransferProductTransaction and the row
 * initializers. UpdateItem then shrinks or removes the grid row and re-evaluates the bulk
 * commands, which also re-evaluate whenever an item's check state changes.
 */
using ERP.Core.Exceptions;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.OrderRowsView;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Linq;

namespace ERP.Core.ViewModels.ProductionOrderRowsStockCleaner
{
    /// <summary>
    /// Holds the filter values, the grid rows and the commands for one stock-cleaning view; the
    /// filter values are read again every time the query runs, so a reload always uses the values
    /// current at that moment.
    /// </summary>
    public class ProductionOrderRowsStockCleanerViewModel : BaseViewModel
    {
        #region Commands
        private DelegateCommand _openOrderCommand;
        private DelegateCommand _openProductionMaterialsCommand;
        private DelegateCommand _transferCommand;
        private DelegateCommand _unloadCommand;
        private DelegateCommand _multipleTransfersCommand;
        private DelegateCommand _multipleUnloadsCommand;
        #endregion
        #region Models
        /// <summary>
        /// Starts as true, so the first load only considers production order rows that are closed.
        /// </summary>
        private bool _onlyClosedProductionOrderRows = true;
        #endregion
        #region View models
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        #endregion
        #region ComboBox items
        private Dictionary<int, string> _materialTypesComboItems;
        private Dictionary<int, string> _depositsComboItems;
        #endregion
        #region Closure Properties (Filters chosen by the user)
        /// <summary>
        /// Deposit whose balances are computed; zero makes HasDepositId false, which turns
        /// LoadItems into a no-op and disables both bulk commands.
        /// </summary>
        private int _depositId;
        private int? _customerId = null;
        private int? _productId = null;
        private int? _productionOrderRowId = null;
        /// <summary>
        /// Null or the All value keeps the query's default condition, which covers all five product
        /// types.
        /// </summary>
        private int? _selectedMaterial = (int)ProductionOrderRowsStockCleanerMaterialTypeEnum.All;
        #endregion
        #region Semaphore for query result cancellation
        /// <summary>
        /// Token of the load that is still pending; CancellationToken.None means no load is
        /// pending, so LoadItems does not need to cancel anything before starting a new one.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        /// <summary>
        /// Reached through the CancellationTokenSource property, which recreates the source after
        /// LoadItems has cancelled, disposed and cleared it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        #endregion
        #region Fields bound to Data Grid
        /// <summary>
        /// Filter setters set this to null, and the Items getter then creates a fresh empty
        /// collection on its next read.
        /// </summary>
        private ObservableCollection<ProductionOrderRowsStockCleanerItem> _items;
        private bool _isLoading;
        private bool _selectAll;
        #endregion
        #region Basic constructors
        /// <summary>
        /// Uses the configured transfer deposit as the starting deposit and starts a load without
        /// awaiting it. If that id is zero, nothing loads until the user picks a deposit.
        /// </summary>
        public ProductionOrderRowsStockCleanerViewModel() : base(true)
        {
            #region Set default deposit
            _depositId = CorrugatedSheetHelpers.TransferDepositId;
            #endregion
            _ = LoadItems();
        }
        #endregion
        #region Transfer button properties
        /// <summary>
        /// Each of these is recomputed on every read from the helper's current setting and is true
        /// only when the configured id is neither null nor zero by MathExtensions.IsNullOrZero.
        /// </summary>
        public bool IsTransferTransactionTypeIdSet { get => !MathExtensions.IsNullOrZero(CorrugatedSheetHelpers.TransferTransactionTypeId); }
        public bool IsTransferMachineIdSet { get => !MathExtensions.IsNullOrZero(CorrugatedSheetHelpers.TransferMachineId); }
        public bool IsTransferDepositIdSet { get => !MathExtensions.IsNullOrZero(CorrugatedSheetHelpers.TransferDepositId); }
        #endregion
        #region Commands
        public DelegateCommand OpenOrderCommand
        {
            // Every command is created on first access and cached. The parameter is cast with as,
            // so a parameter that is not an int (or not an item, for the row commands) reaches the
            // method as null.
            get => _openOrderCommand ?? (_openOrderCommand = new DelegateCommand(param => OpenOrder(param as int?)));
        }
        public DelegateCommand OpenProductionMaterialsCommand
        {
            get => _openProductionMaterialsCommand ?? (_openProductionMaterialsCommand = new DelegateCommand(param => OpenProductionMaterials(param as int?)));
        }
        public DelegateCommand TransferCommand
        {
            get => _transferCommand ?? (_transferCommand = new DelegateCommand(param => Transfer(param as ProductionOrderRowsStockCleanerItem)));
        }
        public DelegateCommand UnloadCommand
        {
            get => _unloadCommand ?? (_unloadCommand = new DelegateCommand(param => Unload(param as ProductionOrderRowsStockCleanerItem)));
        }
        public DelegateCommand MultipleTransfersCommand
        {
            // The bulk commands carry CanExecute predicates. These are re-checked only when
            // RaiseCanExecuteChanged is called, which happens in the DepositId setter, in each
            // item's check callback and in UpdateItem.
            get => _multipleTransfersCommand ?? (_multipleTransfersCommand = new DelegateCommand(param => MultipleTransfers(), param => CanMultipleTransfers()));
        }
        public DelegateCommand MultipleUnloadsCommand
        {
            get => _multipleUnloadsCommand ?? (_multipleUnloadsCommand = new DelegateCommand(param => MultipleUnloads(), param => CanMultipleUnloads()));
        }
        #endregion
        #region View models
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            // The current Window is handed to the search list when it is first created.
            get => _customersSearchListViewModel ?? (_customersSearchListViewModel = new CustomersSearchListViewModel(Window));
        }
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // The product search is restricted to the same five product types the stock query
                // accepts. The constants are copied into locals so the lambda captures plain
                // values.
                if (_productsSearchListViewModel == null)
                {
                    int corrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;
                    int semifinishedPieces = ProductGroupProductTypes.SemifinishedPieces;
                    int semifinishedPrintedSheets = ProductGroupProductTypes.SemifinishedPrintedSheets;
                    int semifinishedSheets = ProductGroupProductTypes.SemifinishedSheets;
                    int pairedSemifinished = ProductGroupProductTypes.PairedSemifinished;

                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x =>
                        x.ProductGroup.Material.ProductTypeId == corrugatedSheet ||
                        x.ProductGroup.Material.ProductTypeId == semifinishedPieces ||
                        x.ProductGroup.Material.ProductTypeId == semifinishedPrintedSheets ||
                        x.ProductGroup.Material.ProductTypeId == semifinishedSheets ||
                        x.ProductGroup.Material.ProductTypeId == pairedSemifinished
                    );
                }

                return _productsSearchListViewModel;
            }
        }
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get => _productionOrderRowsSearchListViewModel ?? (_productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window));
        }
        #endregion
        #region ComboBox items
        public Dictionary<int, string> MaterialTypesComboItems
        {
            get
            {
                // Built once, with one entry per enum value. The key is the enum's int value, and
                // the text comes from the resource named after the enum member, or an empty string
                // when no resource exists.
                if (_materialTypesComboItems == null)
                {
                    _materialTypesComboItems = new Dictionary<int, string>();

                    var materialTypes = Enum.GetValues(typeof(ProductionOrderRowsStockCleanerMaterialTypeEnum)).Cast<ProductionOrderRowsStockCleanerMaterialTypeEnum>().ToList();

                    foreach (var materialType in materialTypes)
                    {
                        _materialTypesComboItems.Add((int)materialType, Properties.Resources.ResourceManager.GetString("ProductionOrderRowsStockCleanerMaterialTypeEnum." + materialType.ToString()) ?? "");
                    }
                }

                return _materialTypesComboItems;
            }
        }
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // Loaded once for the lifetime of the view model: the non-deleted deposits of
                    // the internal deposit type, keyed by Id and shown as "Code - Description".
                    using (var model = new DepositModel())
                    {
                        _depositsComboItems = model.GetEntities(x => x.DepositTypeId == DepositModel.InternalDepositTypesId && x.IsDeleted == false).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositsComboItems;
            }
        }
        #endregion
        #region Closure Properties
        public int DepositId
        {
            get => _depositId;
            set
            {
                // All filter setters follow the same order: store the value, drop the collection,
                // start an unawaited reload, then notify. The deposit setter also notifies
                // HasDepositId and re-evaluates both bulk commands, because both depend on the
                // deposit.
                _depositId = value;
                // With the field null, the reload fills a new collection. The grid picks it up
                // when LoadItems raises the Items change at the end of a successful load.
                _items = null;
                _ = LoadItems();
                NotifyPropertyChanged("DepositId");
                NotifyPropertyChanged("HasDepositId");
                MultipleUnloadsCommand.RaiseCanExecuteChanged();
                MultipleTransfersCommand.RaiseCanExecuteChanged();
            }
        }
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                _items = null;
                _ = LoadItems();
                NotifyPropertyChanged("CustomerId");
            }
        }
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                _items = null;
                _ = LoadItems();
                NotifyPropertyChanged("ProductId");
            }
        }
        public int? ProductionOrderRowId
        {
            get => _productionOrderRowId;
            set
            {
                _productionOrderRowId = value;
                _items = null;
                _ = LoadItems();
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }
        public int? SelectedMaterial
        {
            get => _selectedMaterial;
            set
            {
                _selectedMaterial = value;
                _items = null;
                _ = LoadItems();
                NotifyPropertyChanged("SelectedMaterial");
            }
        }
        public bool OnlyClosedProductionOrderRows
        {
            get => _onlyClosedProductionOrderRows;
            set
            {
                _onlyClosedProductionOrderRows = value;
                _items = null;
                _ = LoadItems();
                NotifyPropertyChanged("OnlyClosedProductionOrderRows");
            }
        }
        #endregion
        #region Closure validation properties
        /// <summary>
        /// False when DepositId is zero. LoadItems, CanMultipleUnloads and CanMultipleTransfers all
        /// require this to be true.
        /// </summary>
        public bool HasDepositId { get => !MathExtensions.IsNullOrZero(DepositId); }
        #endregion
        #region Semaphore Properties
        public CancellationTokenSource CancellationTokenSource
        {
            // Creates a source on demand, so the read that follows LoadItems clearing the source
            // yields a fresh one that has not been cancelled.
            get => _cancellationTokenSource ?? (_cancellationTokenSource = new CancellationTokenSource());
            set => _cancellationTokenSource = value;
        }
        #endregion
        #region Data Grid Bound Properties
        public ObservableCollection<ProductionOrderRowsStockCleanerItem> Items
        {
            // Never returns null, so callers can clear, add to or enumerate the collection without
            // checking it first.
            get => _items ?? (_items = new ObservableCollection<ProductionOrderRowsStockCleanerItem>());
        }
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
        /// Sets IsChecked on every item present at that moment. Rows added by a later reload keep
        /// their own check state.
        /// </summary>
        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                _selectAll = value;

                if (Items != null)
                {
                    foreach (var item in Items)
                    {
                        item.IsChecked = value;
                    }
                }

                NotifyPropertyChanged("SelectAll");
            }
        }
        #endregion
        #region Async Methods
        /// <summary>
        /// Only one load is meant to finish. Example: if CustomerId and then ProductId change
        /// within 200 ms, the first call stores token A and waits. The second call sees a pending
        /// token, cancels and disposes source A, and stores token B. When the first call wakes, A
        /// is cancelled, so it returns without touching Items or IsLoading.
        /// </summary>
        public async Task LoadItems()
        {
            if (HasDepositId)
            {
                if (_currentCancellationToken != CancellationToken.None)
                {
                    CancellationTokenSource.Cancel();
                    CancellationTokenSource.Dispose();
                    CancellationTokenSource = null;
                }

                var token = CancellationTokenSource.Token;
                _currentCancellationToken = token;

                // After a filter setter this clears the new, empty collection; otherwise it
                // empties the rows that are currently shown.
                Items.Clear();

                // IsLoading is raised through the main window's dispatcher. When there is no main
                // window, the flag is not set at all.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = true;
                    });
                }

                await Task.Delay(200);

                // The token is taken before the wait, so a load started during the wait cancels
                // this one.
                if (token.IsCancellationRequested) return;

                try
                {
                    // Any exception from the query or from Task.Run, including a cancellation of
                    // the token before the work starts, goes to the catch block, which only clears
                    // IsLoading.
                    var items = await _loadItems(token);
                    // Discards the result when a newer load cancelled this one while the query was
                    // running.
                    if (token.IsCancellationRequested) return;
                    foreach (var item in items)
                    {
                        Items.Add(item);
                    }
                    // Marks that no load is pending, so the next LoadItems creates its new token
                    // without cancelling.
                    _currentCancellationToken = CancellationToken.None;

                    if (Application.Current.MainWindow != null)
                    {
                        Application.Current.MainWindow.Dispatcher.Invoke(() =>
                        {
                            IsLoading = false;
                            NotifyPropertyChanged("Items");
                        });
                    }
                }
                catch (Exception)
                {
                    if (Application.Current.MainWindow != null)
                    {
                        Application.Current.MainWindow.Dispatcher.Invoke(() =>
                        {
                            IsLoading = false;
                        });
                    }
                }
            }
        }
        /// <summary>
        /// The parameter shadows the field of the same name. The token only decides whether
        /// Task.Run starts the work; GetQueryResults itself never checks it.
        /// </summary>
        private async Task<List<ProductionOrderRowsStockCleanerItem>> _loadItems(CancellationToken _currentCancellationToken)
        {
            var items = await Task.Run(() =>
            {
                return GetQueryResults();
            }, _currentCancellationToken);

            return items;
        }
        /// <summary>
        /// Opens its own context, filters the transaction rows, and groups them by order row,
        /// product and balance. It then projects the display fields, pulls them into memory, keeps
        /// only positive balances, and wraps each one in an item sorted by order date. Any product
        /// type other than corrugated sheet is tagged SemiFinished. IsSalesClosed is true only for
        /// a locked order whose first non-deleted sales order row with the same row number is
        /// closed.
        /// </summary>
        public List<ProductionOrderRowsStockCleanerItem> GetQueryResults()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                #region Set constants to hold value during query iteration
                int corrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;
                int semifinishedPieces = ProductGroupProductTypes.SemifinishedPieces;
                int semifinishedPrintedSheets = ProductGroupProductTypes.SemifinishedPrintedSheets;
                int semifinishedSheets = ProductGroupProductTypes.SemifinishedSheets;
                int pairedSemifinished = ProductGroupProductTypes.PairedSemifinished;
                #endregion
                #region Read Database into Logic Model
                // Each optional filter is skipped while its value is null. The closed-row
                // condition applies only while OnlyClosedProductionOrderRows is true. Rows of
                // UDC-handled product groups, and rows without a production order row, are always
                // excluded.
                var productTransactionRows = dbContext.ProductTransactionRows
                    .Where(x => x.IsDeleted == false)
                    .Where(x => !x.Product.ProductGroup.IsUdcHandled)
                    .Where(x => x.ProductionOrderRowId != null && x.ProductionOrderRow.IsDeleted == false)
                    .Where(x => ProductionOrderRowId == null || x.ProductionOrderRowId == ProductionOrderRowId)
                    .Where(x => CustomerId == null || x.ProductionOrderRow.Order.CustomerId == CustomerId)
                    .Where(x => OnlyClosedProductionOrderRows ? x.ProductionOrderRow.IsClosed : true)
                    .Where(x => ProductId == null || x.ProductId == ProductId);
                #region Material Type Conditions
                // 1. Corrugated Sheet
                // 2. Semi Finished Pieces of Printed Sheets, Sheets and Paired Semifinished
                Expression<Func<ProductTransactionRow, bool>> materialTypeConditions = x => x.Product.ProductGroup.Material.ProductTypeId == corrugatedSheet || x.Product.ProductGroup.Material.ProductTypeId == semifinishedPieces || x.Product.ProductGroup.Material.ProductTypeId == semifinishedPrintedSheets || x.Product.ProductGroup.Material.ProductTypeId == semifinishedSheets || x.Product.ProductGroup.Material.ProductTypeId == pairedSemifinished; // All

                // Any value that no case below matches, All included, keeps the default condition
                // covering all five types.
                if (SelectedMaterial != null)
                {
                    switch (SelectedMaterial)
                    {
                        case (int)ProductionOrderRowsStockCleanerMaterialTypeEnum.CorrugatedSheet: // Corrugated sheet
                            // Narrows the condition to the corrugated sheet type only.
                            materialTypeConditions = x => x.Product.ProductGroup.Material.ProductTypeId == corrugatedSheet;
                            break;
                        case (int)ProductionOrderRowsStockCleanerMaterialTypeEnum.SemiFinished: // Semifinished
                            // Narrows the condition to the four semi-finished types, leaving out
                            // corrugated sheet.
                            materialTypeConditions = x => x.Product.ProductGroup.Material.ProductTypeId == semifinishedPieces || x.Product.ProductGroup.Material.ProductTypeId == semifinishedPrintedSheets || x.Product.ProductGroup.Material.ProductTypeId == semifinishedSheets || x.Product.ProductGroup.Material.ProductTypeId == pairedSemifinished;
                            break;
                        default:
                            break;
                    }
                }
                #endregion
                #region Final Query
                // The balance sums MainQuantity over rows that are not deleted, suspended,
                // subcontractor production or unmanaged, and that touch DepositId as deposit or
                // holder. The first matching branch wins. Transformation adds; inbound into
                // DepositId adds; outbound held by DepositId adds; inbound held by DepositId
                // subtracts; outbound from DepositId subtracts. Example: inbound of 100 into
                // deposit 5, then outbound of 30 from deposit 5, gives 70. With no matching rows,
                // DefaultIfEmpty makes the balance 0, and the row is then dropped.
                var finalQuery = productTransactionRows
                    .Where(materialTypeConditions)
                    .GroupBy(group => new
                    {
                        group.ProductionOrderRow,
                        group.Product,
                        Balance = dbContext.ProductTransactionRows
                            .Where(productTransactionRow =>
                                productTransactionRow.IsDeleted == false &&
                                productTransactionRow.IsSuspended == false &&
                                productTransactionRow.ProductTransaction.TransactionType.SubcontractorTreatmentId != DynaTransactionTypeModel.SubcontractorProductionId &&
                                (productTransactionRow.ProductTransaction.DepositId == DepositId || productTransactionRow.ProductTransaction.HolderDepositId == (int?)DepositId) &&
                                productTransactionRow.ProductTransaction.TransactionType.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId &&
                                productTransactionRow.ProductionOrderRowId != null &&
                                productTransactionRow.ProductionOrderRowId == group.ProductionOrderRowId &&
                                productTransactionRow.ProductId == group.ProductId)
                            .Select(x =>
                                x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId ? x.MainQuantity :
                                    x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && x.ProductTransaction.HolderDepositId == null && x.ProductTransaction.DepositId == DepositId ? x.MainQuantity :
                                        x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && x.ProductTransaction.HolderDepositId != null && x.ProductTransaction.DepositId == DepositId ? x.MainQuantity :
                                            x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && x.ProductTransaction.HolderDepositId == (int?)DepositId ? x.MainQuantity :
                                                x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && x.ProductTransaction.HolderDepositId != null && x.ProductTransaction.HolderDepositId == (int?)DepositId ? -x.MainQuantity :
                                                    x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && x.ProductTransaction.DepositId == DepositId ? -x.MainQuantity : 0)
                            .DefaultIfEmpty(0m)
                            .Sum()
                    })
                    .Select(group => new
                    {
                        ProductionOrderRowId = group.Key.ProductionOrderRow.Id,
                        ProductId = group.Key.Product.Id,
                        ProductTypeEnum = group.Key.Product.ProductGroup.Material.ProductTypeId == corrugatedSheet ? ProductionOrderRowsStockCleanerMaterialTypeEnum.CorrugatedSheet : ProductionOrderRowsStockCleanerMaterialTypeEnum.SemiFinished,
                        OrderNumber = group.Key.ProductionOrderRow.Order.DocumentNumber,
                        OrderDate = group.Key.ProductionOrderRow.Order.Date,
                        RowNumber = group.Key.ProductionOrderRow.RowNumber,
                        IsOrderLocked = group.Key.ProductionOrderRow.Order.IsLocked,
                        IsProductionClosed = group.Key.ProductionOrderRow.IsClosed,
                        IsSalesClosed = group.Key.ProductionOrderRow.Order.IsLocked ? (group.Key.ProductionOrderRow.Order.SalesOrderRows.FirstOrDefault(x => x.IsDeleted == false && x.RowNumber == group.Key.ProductionOrderRow.RowNumber) != null ? group.Key.ProductionOrderRow.Order.SalesOrderRows.FirstOrDefault(x => x.IsDeleted == false && x.RowNumber == group.Key.ProductionOrderRow.RowNumber).IsClosed : false) : false,
                        CustomerCode = group.Key.ProductionOrderRow.Order.Customer.Code,
                        CustomerName = group.Key.ProductionOrderRow.Order.Customer.Name1,
                        ProductCode = group.Key.Product.Code,
                        ProductDescription1 = group.Key.Product.Description1,
                        Quantity = group.Key.Balance,
                    })
                    .ToList()
                    .Where(x => x.Quantity > 0)
                    .Select(x => new ProductionOrderRowsStockCleanerItem(x.ProductionOrderRowId, x.ProductId, x.ProductTypeEnum, x.OrderNumber, x.OrderDate, x.RowNumber, x.IsOrderLocked, x.IsProductionClosed, x.IsSalesClosed, x.CustomerCode, x.CustomerName, x.ProductCode, x.ProductDescription1, x.Quantity, () =>
                    {
                        // Each item receives this callback and invokes it, so a change to an
                        // item's check state re-evaluates whether the bulk commands are available.
                        MultipleUnloadsCommand.RaiseCanExecuteChanged();
                        MultipleTransfersCommand.RaiseCanExecuteChanged();
                    }))
                    .OrderBy(x => x.OrderDate)
                    .ToList();
                #endregion
                #endregion

                return finalQuery;
            }
        }
        /// <summary>
        /// Resolves the production order that owns the row and opens its edit window. First throws
        /// InvalidOperationException when no row has that id.
        /// </summary>
        public void OpenOrder(int? productionOrderRowId)
        {
            if (productionOrderRowId.IsNullOrZero()) return;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var productionOrderId = dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Select(x => x.ProductionOrderId).First();

                OrderRowsViewListViewModel.OpenEditWindow(productionOrderId);
            }
        }
        public void OpenProductionMaterials(int? productionOrderRowId)
        {
            // Both the availability check and the opening are delegated to
            // OrderWindowActionsViewModel; the id is dereferenced only after the check has passed.
            if (!OrderWindowActionsViewModel.CanOpenProductionMaterials(productionOrderRowId)) return;

            OrderWindowActionsViewModel.OpenProductionMaterials(productionOrderRowId.Value);
        }
        /// <summary>
        /// Requires a deposit and at least one checked item of any material type.
        /// </summary>
        public bool CanMultipleUnloads()
        {
            if (HasDepositId)
            {
                return Items.Any(x => x.IsChecked);
            }
            return false;
        }
        /// <summary>
        /// Unloads the checked items one after another under one indeterminate progress dialog with
        /// empty title and message.
        /// </summary>
        public async Task MultipleUnloads()
        {
            var loader = await DialogManager.ShowProgressAsync(CurrentWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();

            // The checked items are copied to a list first, because UpdateItem may remove items
            // from Items while the loop is still running.
            foreach (var item in Items.Where(x => x.IsChecked).ToList())
            {
                await CreateUnload(item);
            }

            await loader.CloseAsync();
        }
        public async Task Unload(ProductionOrderRowsStockCleanerItem param)
        {
            var loader = await DialogManager.ShowProgressAsync(CurrentWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();

            await CreateUnload(param);

            await loader.CloseAsync();
        }
        /// <summary>
        /// Only checked corrugated sheet items count here, so semi-finished items that are checked
        /// never enable the transfer command on their own.
        /// </summary>
        public bool CanMultipleTransfers()
        {
            if (HasDepositId)
            {
                return Items.Any(x => x.IsChecked && x.ProductTypeEnum == ProductionOrderRowsStockCleanerMaterialTypeEnum.CorrugatedSheet);
            }
            return false;
        }
        /// <summary>
        /// Transfers only the checked corrugated sheet items and gathers every label they return,
        /// so that they can all be started together at the end.
        /// </summary>
        public async Task MultipleTransfers()
        {
            var loader = await DialogManager.ShowProgressAsync(CurrentWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();

            List<string> labels = new List<string>();

            foreach (var item in Items.Where(x => x.IsChecked && x.ProductTypeEnum == ProductionOrderRowsStockCleanerMaterialTypeEnum.CorrugatedSheet).ToList())
            {
                // CreateTransfer returns null when it skips an item; the empty list keeps AddRange
                // from receiving null.
                labels.AddRange(await CreateTransfer(item) ?? new List<string>());
            }

            // The labels from all transfers are passed to StartAll once, after every item has been
            // processed.
            labels.StartAll();

            await loader.CloseAsync();
        }
        public async Task Transfer(ProductionOrderRowsStockCleanerItem param)
        {
            var loader = await DialogManager.ShowProgressAsync(CurrentWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();

            var labels = await CreateTransfer(param);

            // A skipped item yields null, and the null-conditional leaves StartAll uncalled in
            // that case.
            labels?.StartAll();

            await loader.CloseAsync();
        }
        #endregion
        #region Actions
        /// <summary>
        /// Contains no await, so it runs synchronously on the caller. It returns early on a null
        /// item, or when a filter change has dropped the collection. Unlike CreateTransfer, it does
        /// not check HasQuantity. It saves a single-row unload transaction, updates the order
        /// sheets, and then adjusts the grid row.
        /// </summary>
        public async Task CreateUnload(ProductionOrderRowsStockCleanerItem param)
        {
            if (param == null || _items == null) return;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                #region Unload Product Transaction
                // Reuses the transfer header builder with the unload transaction type, so the
                // unload also gets the transfer machine and the current DepositId.
                var productTransaction = CreateTransferProductTransaction(dbContext, CorrugatedSheetHelpers.UnloadTransactionTypeId);
                var unloadMachineModel = new DynaTransformationProductTransactionModel(productTransaction);
                #endregion
                #region Unload Product Transaction Row
                var unloadProductTransactionRow = new ProductTransactionRow
                {
                    ProductTransaction = productTransaction,
                    RowNumber = 1,
                };

                // The row is set up through a row model that points at the order row and product
                // being cleaned, for the quantity the user selected.
                unloadProductTransactionRow = InitializeUnloadProductTransactionRow(param, unloadProductTransactionRow, dbContext);

                productTransaction.ProductTransactionRows.Add(unloadProductTransactionRow);
                #endregion

                // The date and editing state are set after the rows are attached and before the
                // model saves the context.
                productTransaction.DocumentDate = DateTime.Today;
                productTransaction.StateId = DynaTransformationProductTransactionModel.EditingStateId;
                unloadMachineModel.Save(dbContext);

                // Runs on the same context after the save, for the one production order row that
                // was touched.
                CorrugatedSheetOrderTransfersViewModel.ManageOrderSheets(new List<int>() { param.ProductionOrderRowId }, dbContext);
            }
            // Called after the context has been disposed, so the grid changes only once the save
            // and sheet update have returned without throwing.
            UpdateItem(param);
        }
        /// <summary>
        /// Saves one transaction with two rows: row 1 unloads SelectedQuantity from the order row's
        /// product, and row 2 loads the same quantity into the matching stock product. It returns
        /// the exported labels, an empty list when no template exists, or null when the item is
        /// null, has no quantity, or the collection has been dropped.
        /// </summary>
        public async Task<List<string>> CreateTransfer(ProductionOrderRowsStockCleanerItem param)
        {
            if (param == null || param.HasQuantity == false || _items == null) return null;
            List<string> labels = new List<string>();

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                #region Transfer Product Transaction
                var productTransaction = CreateTransferProductTransaction(dbContext, CorrugatedSheetHelpers.TransferTransactionTypeId);
                var transferMachineModel = new DynaTransformationProductTransactionModel(productTransaction);
                #endregion
                #region Unload Product Transaction Row
                var unloadProductTransactionRow = new ProductTransactionRow
                {
                    ProductTransaction = productTransaction,
                    RowNumber = 1,
                };

                unloadProductTransactionRow = InitializeUnloadProductTransactionRow(param, unloadProductTransactionRow, dbContext);

                productTransaction.ProductTransactionRows.Add(unloadProductTransactionRow);
                #endregion
                #region Load Product Transaction Row
                var loadProductTransactionRow = new ProductTransactionRow
                {
                    ProductTransaction = productTransaction,
                    RowNumber = 2,
                };

                // The load row uses the stock product from GetStockProduct, has no production
                // order row, and its description names the source order.
                loadProductTransactionRow = InitializeLoadProductTransactionRow(param, loadProductTransactionRow, dbContext);

                productTransaction.ProductTransactionRows.Add(loadProductTransactionRow);
                #endregion

                productTransaction.DocumentDate = DateTime.Today;
                productTransaction.StateId = DynaTransformationProductTransactionModel.EditingStateId;
                transferMachineModel.Save(dbContext);

                // Labels are exported only when a PDF template exists whose type item is named
                // CorrugatedSheetTransfer.
                if (dbContext.PdfTemplates.Any(x => x.TypeIdComboBoxItem.Name == "CorrugatedSheetTransfer"))
                {
                    labels.AddRange(await CorrugatedSheetOrderTransfersViewModel.ExportTransactionTypeTemplate(transferMachineModel));
                }

                // Order sheets are updated for the source production order row after the
                // transaction has been saved.
                CorrugatedSheetOrderTransfersViewModel.ManageOrderSheets(new List<int>() { param.ProductionOrderRowId }, dbContext);
            }
            UpdateItem(param);

            return labels;
        }
        /// <summary>
        /// Example: Quantity 70 with SelectedQuantity 30 leaves Quantity 40, and SelectedQuantity
        /// is reset to 40. If SelectedQuantity were 70, the item would be removed instead. Both
        /// bulk commands are then re-evaluated, because the set of checked items may have changed.
        /// </summary>
        public void UpdateItem(ProductionOrderRowsStockCleanerItem param)
        {
            if (param.Quantity == param.SelectedQuantity)
            {
                Items.Remove(param);
            }
            else
            {
                param.Quantity -= param.SelectedQuantity;
                param.SelectedQuantity = param.Quantity;
                param.NotifyPropertyChanged("Quantity");
            }
            MultipleUnloadsCommand.RaiseCanExecuteChanged();
            MultipleTransfersCommand.RaiseCanExecuteChanged();
        }
        /// <summary>
        /// The new header is added to the context so that it is tracked and saved with its rows;
        /// its machine comes from the helper settings and its deposit is the currently selected
        /// DepositId.
        /// </summary>
        public ProductTransaction CreateTransferProductTransaction(ErpDatabaseContainer dbContext, int transactionTypeId)
        {
            var productTransaction = new ProductTransaction();
            productTransaction.TransactionTypeId = transactionTypeId;
            productTransaction.MachineId = CorrugatedSheetHelpers.TransferMachineId;
            productTransaction.DepositId = DepositId;
            dbContext.ProductTransactions.Add(productTransaction);
            return productTransaction;
        }
        /// <summary>
        /// Wraps the row in a row model with load mode off, and sets the order row, product and
        /// selected quantity through the model's properties. The same row instance is returned.
        /// </summary>
        public ProductTransactionRow InitializeUnloadProductTransactionRow(ProductionOrderRowsStockCleanerItem sourceItem, ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            var productTransactionRowModel = new DynaTransformationProductTransactionRowModel(productTransactionRow);
            productTransactionRowModel.IsModeLoad = false;
            productTransactionRowModel.ProductionOrderRowId = sourceItem.ProductionOrderRowId;
            productTransactionRowModel.ProductId = sourceItem.ProductId;
            productTransactionRowModel.AbsoluteMainQuantity = sourceItem.SelectedQuantity;

            return productTransactionRow;
        }
        /// <summary>
        /// Same as the unload row but with load mode on, the stock product in place of the order
        /// row's product, and no production order row.
        /// </summary>
        public ProductTransactionRow InitializeLoadProductTransactionRow(ProductionOrderRowsStockCleanerItem sourceItem, ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            var productTransactionRowModel = new DynaTransformationProductTransactionRowModel(productTransactionRow);
            productTransactionRowModel.IsModeLoad = true;
            productTransactionRowModel.ProductId = GetStockProduct(sourceItem.ProductId, dbContext);
            productTransactionRowModel.AbsoluteMainQuantity = sourceItem.SelectedQuantity;
            // Description3 is the localized "from" text followed by the source item's
            // OrderFullName.
            productTransactionRow.Description3 = App.Resources.GetByKey("Default.Actions.From.Text") + " " + sourceItem.OrderFullName;

            return productTransactionRow;
        }
        /// <summary>
        /// Returns the id of the stock product that already exists for this product; if there is
        /// none, a new one is created through CorrugatedSheetOrderTransfersViewModel.
        /// </summary>
        public static int GetStockProduct(int productId, ErpDatabaseContainer dbContext)
        {
            var existingProduct = CorrugatedSheetHelpers.GetExistingStockProduct(productId, dbContext, false);
            if (existingProduct != null)
            {
                return existingProduct.Id;
            }
            else
            {
                return CorrugatedSheetOrderTransfersViewModel.CreateNewStockProduct(productId);
            }
        }
        #endregion
    }
}
