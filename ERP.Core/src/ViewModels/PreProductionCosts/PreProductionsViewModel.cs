/*
 * Backs a WPF screen listing routing materials from pre-production BOMs whose product group
 * material is of cliché or cutter type and whose tools or stereo definitions are not yet
 * available. It also lets the user record and review pre-production costs for them. The
 * constructor and Filter both go through _buildList, which cancels any earlier load, runs
 * GetQueryResults on a worker thread, and refills BomRountingMaterialItems while IsLoading drives
 * an overlay. GetQueryResults reads CustomerId, ProductId, CutterId and StereoId at query time, so
 * changed filters apply only on the next Filter. The cost history window uses this instance as
 * DataContext: _createHistoryList fills PreProductionCostViewItems and flags the newest entry,
 * which gates editing.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PreProductionCosts;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using FluentValidation.Validators;
using Infralution.Localization.Wpf;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.PreProductionCosts
{
    public class PreProductionsViewModel : BaseViewModel
    {
        /// <summary>
        /// Set at the end of the first Dispose call so the command fields are cleared only once,
        /// even if Dispose runs again.
        /// </summary>
        private bool disposedValue;

        #region Commands
        private DelegateCommand _openBomCommand;
        /// <summary>
        /// Created on first access and cached. The parameter is cast to BomListItem, so a bound
        /// value of another type throws InvalidCastException when the command runs, while null
        /// reaches OpenBom and is ignored.
        /// </summary>
        public DelegateCommand OpenBomCommand
        {
            get
            {
                if (_openBomCommand == null)
                    _openBomCommand = new DelegateCommand((param) => this.OpenBom((BomListItem)param));

                return _openBomCommand;
            }
        }

        private DelegateCommand _filterCommand;
        /// <summary>
        /// Runs Filter without awaiting it, so the command returns once _buildList reaches its
        /// first await; failures of the query itself are handled by the try block in _buildList.
        /// </summary>
        public DelegateCommand FilterCommand
        {
            get
            {
                if (_filterCommand == null)
                    _filterCommand = new DelegateCommand((param) => this.Filter());
                return _filterCommand;
            }
        }

        private DelegateCommand _viewCostHistoryCommand;
        /// <summary>
        /// The parameter is unboxed to int?, so the binding must supply an int or null; any other
        /// type throws. CanViewCostHistory returns true for every value, so the command is always
        /// enabled.
        /// </summary>
        public DelegateCommand ViewCostHistoryCommand
        {
            get
            {
                if (_viewCostHistoryCommand == null)
                    _viewCostHistoryCommand = new DelegateCommand(
                        param => ViewCostHistory((int?)param),
                        param => CanViewCostHistory((int?)param));
                return _viewCostHistoryCommand;
            }
        }

        private DelegateCommand _addPreProductionCostCommand;
        /// <summary>
        /// Enabled only when a BomRountingMaterialItem is passed; OnValidationTickElapsed and
        /// _buildList re-raise CanExecuteChanged so the button follows the current selection.
        /// </summary>
        public DelegateCommand AddPreProductionCostCommand
        {
            get
            {
                if (_addPreProductionCostCommand == null)
                    _addPreProductionCostCommand = new DelegateCommand(
                            param => AddPreProductionCost((BomRountingMaterialItem)param),
                            param => CanAddPreProductionCost((BomRountingMaterialItem)param));
                return _addPreProductionCostCommand;
            }
        }

        private DelegateCommand _editPreProductionCostCommand;
        /// <summary>
        /// Enabled only for a history row flagged IsLastElem, that is the newest cost of that
        /// product.
        /// </summary>
        public DelegateCommand EditPreProductionCostCommand
        {
            get
            {
                if (_editPreProductionCostCommand == null)
                    _editPreProductionCostCommand = new DelegateCommand(
                            param => EditPreProductionCost((PreProductionCostViewItem)param),
                            param => CanEditPreProductionCost((PreProductionCostViewItem)param));
                return _editPreProductionCostCommand;
            }
        }

        private DelegateCommand _viewStereoToolInfosCommand;
        /// <summary>
        /// Opens the product editor for the row's routing material product; a null parameter does
        /// nothing.
        /// </summary>
        public DelegateCommand ViewStereoToolInfosCommand
        {
            get
            {
                if (_viewStereoToolInfosCommand == null)
                    _viewStereoToolInfosCommand = new DelegateCommand((param) => ViewStereoToolInfos((BomRountingMaterialItem)param));

                return _viewStereoToolInfosCommand;
            }
        }
        #endregion Commands

        #region Search ViewModels
        private CustomersDynaSearchListViewModel _CustomersSearchListViewModel;
        /// <summary>
        /// Created lazily on first access. Its selection callback only touches
        /// ProductsSearchListViewModel; it does not set CustomerId, which is the value
        /// GetQueryResults filters on.
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_CustomersSearchListViewModel == null)
                {
                    _CustomersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);

                    _CustomersSearchListViewModel.CanAddPermission = false;

                    //Donem els valors al ProductsSearchListViewModel
                    _CustomersSearchListViewModel.OnSelectedModelChanged = (customerModel) =>
                        {
                            // Runs for every change of the customer selection, including a change
                            // to none.
                            this.ProductsSearchListViewModel.SelectedModel = null;
                            // Filters from a previously chosen customer are dropped first.
                            // Clearing the customer then leaves the product search unrestricted.
                            this.ProductsSearchListViewModel.DefaultWhereExpressions.Clear();

                            if (this.CustomersSearchListViewModel.SelectedModel != null)
                            {
                                // CustomerIds holds ids wrapped in commas, so ",12," matches only
                                // customer 12 and not 112 or 123. Picking a customer also clears
                                // the product selection so the two filters stay consistent.
                                string customerId = "," + this.CustomersSearchListViewModel.SelectedModel.Id.ToString() + ",";

                                // The lambda captures customerId, a string built once per
                                // selection, so the filter keeps the value chosen at that moment.
                                this.ProductsSearchListViewModel.DefaultWhereExpressions.Add(
                                        x => x.CustomerIds.Contains(customerId));
                            }
                        };
                }
                return _CustomersSearchListViewModel;
            }
        }

        private ProductsDynaSearchListViewModel _cuttersSearchListViewModel;
        /// <summary>
        /// Lazily built search limited to one product type; the type id is read from settings once,
        /// on first access, and stays fixed for the life of this view model.
        /// </summary>
        public ProductsDynaSearchListViewModel CuttersSearchListViewModel
        {
            get
            {
                if (_cuttersSearchListViewModel == null)
                {
                    _cuttersSearchListViewModel = new ProductsDynaSearchListViewModel(this.Window);

                    _cuttersSearchListViewModel.CanAddPermission = false;

                    // The cutter and cliché type ids come from settings, while GetQueryResults
                    // uses the ProductGroupProductTypes constants. Both must name the same types
                    // or the search boxes and the list will disagree.
                    var productTypeMaterialId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
                    _cuttersSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productTypeMaterialId);
                }

                return _cuttersSearchListViewModel;
            }
        }

        private ProductsDynaSearchListViewModel _stereosSearchListViewModel;
        /// <summary>
        /// Same as the cutter search but bound to the cliché type id from settings; a later
        /// settings change is not picked up because the value is captured when the view model is
        /// first requested.
        /// </summary>
        public ProductsDynaSearchListViewModel StereosSearchListViewModel
        {
            get
            {
                if (_stereosSearchListViewModel == null)
                {
                    _stereosSearchListViewModel = new ProductsDynaSearchListViewModel(this.Window);

                    _stereosSearchListViewModel.CanAddPermission = false;

                    var productTypeMaterialId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche");
                    _stereosSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productTypeMaterialId);
                }

                return _stereosSearchListViewModel;
            }
        }

        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        /// <summary>
        /// Lazily built product search restricted to finished goods.
        /// </summary>
        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    //Aquestes variables es criden fora perquè no es poden cridar dins el
                    //Expression
                    var finishedGoodProductType = ProductGroupProductTypes.FinishedGood;

                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(this.Window);

                    _productsSearchListViewModel.CanAddPermission = false;

                    // This restriction sits in the same DefaultWhereExpressions list that the
                    // customer search clears on each selection change, so after any customer
                    // change only the customer filter, if a customer is chosen, remains.
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == finishedGoodProductType);
                }

                return _productsSearchListViewModel;
            }
        }
        #endregion Search ViewModels

        private ObservableCollection<BomRountingMaterialItem> _bomRountingMaterialItems;
        /// <summary>
        /// Lazily created. _buildList clears and refills this same instance instead of assigning a
        /// new one, so bindings keep the collection they already hold; assigning through the setter
        /// notifies the view.
        /// </summary>
        public ObservableCollection<BomRountingMaterialItem> BomRountingMaterialItems
        {
            get
            {
                if (_bomRountingMaterialItems == null) _bomRountingMaterialItems = new ObservableCollection<BomRountingMaterialItem>();
                return _bomRountingMaterialItems;
            }
            set
            {
                _bomRountingMaterialItems = value;
                NotifyPropertyChanged("BomRountingMaterialItems");
            }
        }

        private ObservableCollection<PreProductionCostViewItem> _preProductionCostViewItem;
        /// <summary>
        /// Filled by _createHistoryList. The history window binds here through DataContext = this,
        /// so the edit callback refreshes the open window by clearing and refilling this same
        /// instance.
        /// </summary>
        public ObservableCollection<PreProductionCostViewItem> PreProductionCostViewItems
        {
            get
            {
                if (_preProductionCostViewItem == null) _preProductionCostViewItem = new ObservableCollection<PreProductionCostViewItem>();
                return _preProductionCostViewItem;
            }
            set
            {
                _preProductionCostViewItem = value;
                NotifyPropertyChanged("PreProductionCostViewItems");
            }
        }

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Created on demand when the field is null. _buildList cancels, disposes and nulls the
        /// field, so the next read of Token here yields a fresh, uncancelled source.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();

                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }


        private bool _isLoading;
        /// <summary>
        /// Drives the loading overlay; _buildList sets it through the main window's dispatcher.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        private int? _customerId;
        /// <summary>
        /// Applied in memory after the database query, against the customer ids of each row's BOM
        /// list; a row stays if any of its BOMs belongs to this customer.
        /// </summary>
        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        private int? _stereoId;
        /// <summary>
        /// Compared with the routing material's ProductId in GetQueryResults, just as CutterId is;
        /// with both set to different ids no row can match.
        /// </summary>
        public int? StereoId
        {
            get { return _stereoId; }
            set
            {
                _stereoId = value;
                NotifyPropertyChanged("StereoId");
            }
        }

        private int? _cutterId;
        /// <summary>
        /// Null leaves the query unrestricted; a value keeps only routing materials whose ProductId
        /// equals it.
        /// </summary>
        public int? CutterId
        {
            get { return _cutterId; }
            set
            {
                _cutterId = value;
                NotifyPropertyChanged("CutterId");
            }
        }

        private int? _productId;
        /// <summary>
        /// Keeps only routing materials used by a live BOM component whose BOM is for this product.
        /// </summary>
        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        #region Constructors
        /// <summary>
        /// _buildList is started but not awaited, so the constructor returns once the load reaches
        /// its 200 ms delay, with the list cleared and IsLoading set.
        /// </summary>
        public PreProductionsViewModel() : base(true)
        {
            //Construim la llista
            _buildList();
        }
        #endregion Constructors

        #region Commands
        /// <summary>
        /// Declared async without any await, so it runs synchronously and returns a completed task;
        /// a null item does nothing.
        /// </summary>
        public async Task OpenBom(BomListItem item)
        {
            if (item != null)
                BomsViewListViewModel.OpenEditWindow(item.Id, item.BomType);
        }

        public bool CanViewCostHistory(int? bomRoutingMaterialProductId)
        {
            return true;
        }

        /// <summary>
        /// Fills PreProductionCostViewItems with every non-deleted cost whose stereo definition or
        /// tool belongs to the given product, oldest first, and flags the newest one.
        /// </summary>
        private async Task _createHistoryList(int? bomRoutingMaterialProductId)
        {
            // A fresh context per call; it is disposed only after the rows are added, though all
            // database work finishes inside Task.Run.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The shared collection is cleared before the query runs. A second call that
                // overlaps this one can therefore interleave its rows with the first call's rows.
                PreProductionCostViewItems.Clear();
                List<PreProductionCostViewItem> preProductionCosts = new List<PreProductionCostViewItem>();

                // The query and the mapping to view items run on the thread pool; the await
                // resumes on the caller's context, where the collection is filled.
                await Task.Run(() =>
                {
                    // The anonymous projection runs as SQL; ToList materializes it and the view
                    // items are built in memory. RowNumber is shown one-based, so RowNumber 0
                    // displays as 1, and a cost without a transaction row gets 0. ProductId takes
                    // the tool's product first, then the stereo's, else 0.
                    preProductionCosts = dbContext.PreProductionCosts
                    .Where(x => !x.IsDeleted && (x.StereoDefinition.ProductId == bomRoutingMaterialProductId || x.Tool.ProductId == bomRoutingMaterialProductId))
                    .Select(x => new
                    {
                        x.Id,
                        x.Date,
                        PreProductionWorkType = (int)x.PreProductionWorkType,
                        ProductTransactionRowNumber = x.ProductTransactionRow != null ? x.ProductTransactionRow.RowNumber + 1 : 0,
                        ProductTransaction = x.ProductTransactionRow != null ? x.ProductTransactionRow.ProductTransaction : null,
                        ProductId = x.Tool != null ? x.Tool.ProductId : (x.StereoDefinition != null ? x.StereoDefinition.ProductId : 0),
                        ToolFullName = x.Tool != null ? x.Tool.Product.Code + " - " + x.Tool.Product.Description1 : string.Empty,
                        StereoFullName = x.StereoDefinition != null ? x.StereoDefinition.Product.Code + " - " + x.StereoDefinition.Product.Description1 : string.Empty,
                        x.Price,
                        SystemStatus = x.Tool != null ? x.Tool.SystemStatus.Code + " - " + x.Tool.SystemStatus.Description : (x.StereoDefinition != null ? x.StereoDefinition.SystemStatus.Code + " - " + x.StereoDefinition.SystemStatus.Description : string.Empty),
                    })
                    .ToList()
                    .Select(x => new PreProductionCostViewItem(
                        x.Id,
                        x.Date,
                        x.PreProductionWorkType,
                        x.ProductTransactionRowNumber,
                        x.ProductTransaction,
                        x.ProductId,
                        x.ToolFullName,
                        x.StereoFullName,
                        x.Price,
                        x.SystemStatus,
                        false))
                    .OrderBy(x => x.Date)
                    .ToList();
                });

                if (preProductionCosts.Any())
                {
                    // Only the newest cost, in date order, gets IsLastElem.
                    // CanEditPreProductionCost checks that flag, so only the latest entry in the
                    // history can be edited.
                    preProductionCosts.LastOrDefault().IsLastElem = true;
                    // With two costs sharing the latest Date, the stable OrderBy keeps their query
                    // order and the later one in that order is the one flagged.
                    foreach (var item in preProductionCosts)
                    {
                        // Yields between adds so the history grid can render rows one at a time
                        // instead of blocking the UI thread on one long loop.
                        await Task.Delay(1);
                        // Each Add raises CollectionChanged on the caller's context, so the bound
                        // grid sees rows as they arrive.
                        PreProductionCostViewItems.Add(item);
                    }
                }
            }
        }

        public async Task ViewCostHistory(int? bomRoutingMaterialProductId)
        {
            // Awaited so the emptiness check below sees the refilled collection.
            await _createHistoryList(bomRoutingMaterialProductId);

            // The history window opens only when at least one cost exists. With no costs, the
            // command does nothing visible.
            if (PreProductionCostViewItems.Any())
            {
                var preProductionCostHistory = new PreProductionCostsHistory();
                // The history view binds to this view model, which gives it
                // PreProductionCostViewItems and EditPreProductionCostCommand.
                preProductionCostHistory.DataContext = this;

                var childWindow = new Child(preProductionCostHistory);
                // Fixed 650 by 600 size, centred on screen.
                childWindow.SetStaticDimensions(650, 600);
                childWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                WindowsManager.OpenWindow(childWindow, "Entities.PreProductionCost.PreProductionCostHistory.Label");
            }
        }

        public async Task ViewStereoToolInfos(BomRountingMaterialItem bomRountingMaterialItem)
        {
            if (bomRountingMaterialItem != null)
                ProductsEditableListViewModel.OpenEditWindow(bomRountingMaterialItem.BomRoutingMaterialProduct.Id, null, null, true);
        }

        public bool CanEditPreProductionCost(PreProductionCostViewItem preProductionCost)
        {
            // Editing needs an entry that is also the newest one in its history.
            return preProductionCost != null && preProductionCost.IsLastElem;
        }
        /// <summary>
        /// Dereferences the item without a null check; CanEditPreProductionCost is what rejects
        /// null when this runs through the command.
        /// </summary>
        public void EditPreProductionCost(PreProductionCostViewItem preProductionCost)
        {
            // Only the cost's Id is handed to the edit view.
            var preProductionCostEdit = new PreProductionCostEdit(preProductionCost.Id);

            var window = new EditWindow(preProductionCostEdit, false);
            window.SetStaticDimensions(600, 500);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // The ProductId stored on the edited row picks which product's history is reloaded.
            WindowsManager.OpenWindow(window, "Entities.PreProductionCost.PreProductionCostEdit.Label", () =>
            {
                // Reloads the history after the edit window closes. The call is not awaited, so
                // the window's DataContext refreshes in place.
                _createHistoryList(preProductionCost.ProductId);
            });
        }

        public bool CanAddPreProductionCost(BomRountingMaterialItem item)
        {
            return item != null;
        }

        /// <summary>
        /// Wraps a new empty PreProductionCost in a model and hands it, with the selected row, to
        /// the add view.
        /// </summary>
        public void AddPreProductionCost(BomRountingMaterialItem item)
        {
            // The model is disposed once OpenWindow returns. It only lives through the add window
            // if OpenWindow blocks until the window closes.
            using (var model = new PreProductionCostModel(new PreProductionCost()))
            {
                var window = new AddWindow(new PreProductionCostAdd(model, item), false);

                // Same fixed 600 by 500 size as the edit window.
                window.SetStaticDimensions(600, 500);
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                WindowsManager.OpenWindow(window, "Entities.PreProductionCost.PreProductionCostAdd.Label", () =>
                {
                    // Reloads the whole main list after an add, because the new cost can change a
                    // tool's availability and so whether its row appears at all.
                    this.Filter();
                });
            }
        }

        /// <summary>
        /// Rebuilds the main list with the current CustomerId, ProductId, CutterId and StereoId.
        /// </summary>
        public async Task Filter()
        {
            await _buildList();
        }
        #endregion Commands

        #region Events
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first. This class then only drops its command references, once.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_openBomCommand != null) { _openBomCommand = null; }
                    if (_filterCommand != null) { _filterCommand = null; }
                    if (_viewCostHistoryCommand != null) { _viewCostHistoryCommand = null; }
                    if (_addPreProductionCostCommand != null) { _addPreProductionCostCommand = null; }
                    if (_editPreProductionCostCommand != null) { _editPreProductionCostCommand = null; }
                    if (_viewStereoToolInfosCommand != null) { _viewStereoToolInfosCommand = null; }
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// Re-evaluated on each validation tick, because the selected item bound as command
        /// parameter can change without the commands noticing.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            this.AddPreProductionCostCommand.RaiseCanExecuteChanged();
            this.EditPreProductionCostCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
        #endregion Events

        #region Tasks
        /// <summary>
        /// Token of the load in progress, or CancellationToken.None when no load is pending;
        /// _buildList checks it to know whether an earlier load must be cancelled.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        /// <summary>
        /// Each call supersedes the previous one: a cancelled earlier call ends in its catch
        /// without adding rows, while the new call clears the list, shows the overlay, waits 200 ms
        /// and loads. Example: two Filter clicks 100 ms apart cancel the first load before its
        /// query starts, because Task.Run is then handed an already cancelled token.
        /// </summary>
        private async Task _buildList()
        {
            //Cancel·lem el running task si n'hi ha
            if (_currentCancellationToken != CancellationToken.None)
            {
                // Cancelling marks the old call's token; disposing and nulling the field makes the
                // CancellationTokenSource getter create a new source below.
                this.CancellationTokenSource.Cancel();
                this.CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            //Buidem la collecció
            BomRountingMaterialItems.Clear();

            //Mostrem l'overlay de loading.
            if (Application.Current.MainWindow != null)
                Application.Current.MainWindow.Dispatcher.Invoke(() => this.IsLoading = true);

            //Asignem el nou token, abans del delay perquè un Filter que arribi durant el delay també cancel·li aquesta càrrega
            var cancellationToken = this.CancellationTokenSource.Token;
            _currentCancellationToken = cancellationToken;

            //Fem un Task delay perquè la IU es carregui correctament
            await Task.Delay(200);

            // Any exception, including the cancellation of a superseded call, lands in the catch,
            // which only hides the overlay; the list then stays as cleared.
            try
            {
                // The query runs on the thread pool; if _buildList started on the UI thread, the
                // code after this await resumes there, so the adds below touch the bound
                // collection on that thread.
                var result = await _loadPreProductionBoms(cancellationToken);

                //Fem el recorregut fora dels Dispatchers.Invoke perquè sinó la interfície es blocreja
                foreach (var item in result)
                {
                    this.BomRountingMaterialItems.Add(item);
                };

                // Cleared only on success. After an exception the token stays set, so the next
                // _buildList cancels and disposes that source before starting.
                _currentCancellationToken = CancellationToken.None;

                //Amaguem l'overlay de loading.
                if (Application.Current.MainWindow != null)
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        this.IsLoading = false;
                        // Raised explicitly for the collection property as well, so bindings on
                        // the property itself are refreshed.
                        this.NotifyPropertyChanged("BomRountingMaterialItems");
                        // The rows were just replaced, so the add command re-checks its parameter.
                        this.AddPreProductionCostCommand.RaiseCanExecuteChanged();
                    });
            }
            catch (Exception)
            {
                //Amaguem l'overlay de loading.
                if (Application.Current.MainWindow != null)
                    Application.Current.MainWindow.Dispatcher.Invoke(() => this.IsLoading = false);
            }
        }

        /// <summary>
        /// The token given to Task.Run only stops the query from starting if it is already
        /// cancelled; a query already running is not interrupted, and the check after it discards
        /// its result.
        /// </summary>
        private async Task<List<BomRountingMaterialItem>> _loadPreProductionBoms(CancellationToken _currentCancellationToken)
        {
            var results = await Task.Run(() =>
            {
                return GetQueryResults();
            }, _currentCancellationToken);
            // A load cancelled while its query ran adds no rows.
            _currentCancellationToken.ThrowIfCancellationRequested();

            return results;
        }

        /// <summary>
        /// Public and synchronous; it opens its own context and reads the filter properties while
        /// the query is built, so it can run on a worker thread as _loadPreProductionBoms does.
        /// </summary>
        public List<BomRountingMaterialItem> GetQueryResults()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                //Fem això per tal de poder utilitzar els valors des dels Expresions
                var clicheProductTypeId = ProductGroupProductTypes.Cliche;
                var cutterProductTypeId = ProductGroupProductTypes.Cutter;

                // The query keeps non-deleted routing materials in a routing used by a live
                // component of a BOM whose status is pre-production, whose product's group
                // material is of cliché or cutter type, and whose product has a live tool or
                // stereo definition that is not available. Cutter, stereo and product filters
                // apply only when set. Each row also loads every live BOM component whose routing
                // uses the same product, with that BOM's newest production order row by order
                // date.
                List<BomRountingMaterialItem> result = new List<BomRountingMaterialItem>();

                //Product => ProductGroup => Material
                result = dbContext.BomRoutingMaterials
                    .Where(x => !x.IsDeleted
                            //Només mostrem els Boms que estiguin en Preproducció
                            && x.BomRouting.BomComponents.Any(y => !y.IsDeleted && y.Bom.BomDetail.BomStatus.IsPreProduction)
                            && (
                            (x.Product.ProductGroup.Material.ProductTypeId == clicheProductTypeId)
                            ||
                            (x.Product.ProductGroup.Material.ProductTypeId == cutterProductTypeId)
                            )
                            && (
                            (
                                //Només mostrem els Boms que tinguin eines no disposibles
                                x.Product.Tools.Any(y =>
                                !y.IsDeleted
                                && !y.SystemStatus.IsAvailable)
                            )
                            ||
                            (
                                //Només mostrem els Boms que tinguin stereos no disposibles
                                x.Product.StereoDefinitions.Any(y =>
                                !y.IsDeleted
                                && !y.SystemStatus.IsAvailable)
                            )))
                            .Where(x => CutterId.HasValue ? x.ProductId == CutterId : true)
                            .Where(x => StereoId.HasValue ? x.ProductId == StereoId : true)
                            .Where(x => ProductId.HasValue ? x.BomRouting.BomComponents.Any(y =>
                                                                                       //Nomes mostrem els boms que estan en els Components dels Boms.
                                                                                       !y.IsDeleted
                                                                                       && y.Bom.ProductId == ProductId.Value)
                                                           : true)

                            .Select(x => new
                            {
                                BomRoutingMaterialProduct = x.Product,
                                IsTool = x.Product.Tools.Any(y => !y.IsDeleted) ? true : false,
                                IsStereo = x.Product.StereoDefinitions.Any(y => !y.IsDeleted) ? true : false,
                                BomRoutingMaterialProductGroupCode = x.Product.ProductGroup.Code,
                                BomLists = dbContext.BomComponents
                                    .Where(y => !y.IsDeleted && y.BomRouting.BomRoutingMaterials.Any(u => !u.IsDeleted && u.ProductId == x.ProductId))
                                    .Select(y => new
                                    {
                                        BomId = y.BomId.HasValue ? y.BomId.Value : y.BomAlternativeCycle.BomId,
                                        y.Bom.CustomerId,
                                        BomType = y.Bom.Type,
                                        BomCode = y.Bom.Code,
                                        y.Bom.Product.Description1,
                                        Status = y.Bom.BomDetail.BomStatus.Description,
                                        LastOrderInfo = dbContext.ProductionOrderRows
                                                            .Where(z => !z.IsDeleted && z.ProductId == y.Bom.ProductId)
                                                            .OrderByDescending(z => z.Order.Date)
                                                            .Select(z => new
                                                            {
                                                                order = z.Order.DocumentNumber,
                                                                rownumber = z.RowNumber + 1
                                                            }).FirstOrDefault()
                                    })
                                    .ToList()
                            })
                        .GroupBy(x => x.BomRoutingMaterialProduct.Id)
                        .ToList()
                        .Select(x => new BomRountingMaterialItem(x.First().BomRoutingMaterialProduct,
                                                                 x.First().BomRoutingMaterialProductGroupCode,
                                                                 x.First().BomLists
                                                                        .Select(y => new BomListItem(
                                                                            y.BomId,
                                                                            y.CustomerId.GetValueOrDefault(),
                                                                            y.BomType,
                                                                            y.BomCode,
                                                                            y.Description1,
                                                                            y.Status,
                                                                            y.LastOrderInfo?.order ?? "",
                                                                            y.LastOrderInfo?.rownumber ?? 0)).ToList(),
                                                                 x.First().IsTool,
                                                                 x.First().IsStereo))
                        .Where(x => CustomerId.HasValue ?
                                x.BomListItems.Any(y => y.CustomerId == CustomerId.Value)
                                : true)
                        .ToList();

                // Rows are grouped by product id, so a product used in several routings yields one
                // item built from the first row of its group. BomId falls back to the alternative
                // cycle's BOM when the component has none, a BOM without customer gets CustomerId
                // 0, and one without production orders shows an empty order and row 0. IsTool and
                // IsStereo count any live tool or stereo, available or not. The CustomerId filter
                // runs last, in memory.
                return result;
            }
        }

        #endregion Tasks
    }
}
