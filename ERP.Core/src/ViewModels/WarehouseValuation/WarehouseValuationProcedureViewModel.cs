/*
 * Runs a warehouse valuation for a chosen product, product group or product category, and shows
 * the per-product results in a filterable WPF grid. The three ids drive whether the command is
 * enabled. BuildDataTable snapshots the ids and the mode, opens a fresh database context, and runs
 * WarehouseValuationHelper.Valuate on a worker thread. Progress and results come back through
 * setters that send their notifications on the UI dispatcher. Invoking the same command while a
 * run is active cancels it. Text, status and stock filters refresh the default collection view
 * over the result's products, and selecting a row builds its monthly detail table.
 */
using ERP.Core.Interfaces;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers.WarehouseValuationHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.WarehouseValuation
{
    public class WarehouseValuationProcedureViewModel : BaseViewModel
    {
        private DelegateCommand _buildDataTableCommand;

        private int? _productId;
        private int? _productGroupId;
        private int? _productCategoryId;

        private WarehouseValuationMode _warehouseValuationMode;

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        private Dictionary<WarehouseValuationMode, string> _warehouseValuationModeComboItems;

        /// <summary>
        /// Holds the token source of the current run. Each run gets a new one through the
        /// CancellationTokenSource setter, which disposes the previous source.
        /// </summary>
        private CancellationTokenSource _inventoryCancellationTokenSource;

        private string _mixedFilterString;
        private bool _shouldSeeWithNoStockOrMovements;
        private ICollectionView _valuationResultView;
        /// <summary>
        /// Captured in the constructor so that property notifications raised on the worker thread
        /// during a run can be marshalled back to the UI.
        /// </summary>
        private readonly Dispatcher _uiDispatcher;

        public DelegateCommand BuildDataTableCommand
        {
            get
            {
                if (_buildDataTableCommand is null)
                {
                    _buildDataTableCommand = new DelegateCommand(
                        param => BuildDataTable(),
                        param => CanBuildDataTable());
                }

                return _buildDataTableCommand;
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                // Any of the three ids can turn the command on, so each id setter asks the command
                // to re-evaluate CanBuildDataTable.
                BuildDataTableCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                BuildDataTableCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                BuildDataTableCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public WarehouseValuationMode WarehouseValuationMode
        {
            get => _warehouseValuationMode;
            set
            {
                // The mode is not part of CanBuildDataTable, so this setter doesn't raise
                // CanExecuteChanged.
                _warehouseValuationMode = value;
                NotifyPropertyChanged(nameof(WarehouseValuationMode));
            }
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The getter and setter lambdas bind the picker directly to this view model's
                    // three ids. A null id is reported to the picker as 0.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value, () => ProductGroupId ?? 0, value => ProductCategoryId = value, () => ProductCategoryId ?? 0, value => ProductId = value, () => ProductId ?? 0, false, true, true, true);
                    _productGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.CanAddPermission = false;
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        public Dictionary<WarehouseValuationMode, string> WarehouseValuationModeComboItems
        {
            get
            {
                if (_warehouseValuationModeComboItems is null)
                {
                    _warehouseValuationModeComboItems = new Dictionary<WarehouseValuationMode, string>();
                    _warehouseValuationModeComboItems.Add(WarehouseValuationMode.MonthlyAverage, "Medio Ponderato Carico (Mensile)");
                    _warehouseValuationModeComboItems.Add(WarehouseValuationMode.YearlyAverage, "Medio Ponderato Carico (Annuale)");
                    _warehouseValuationModeComboItems.Add(WarehouseValuationMode.WeightedPurchaseAverageCost, "Medio Acquisto");
                    _warehouseValuationModeComboItems.Add(WarehouseValuationMode.LastPurchaseUnitValue, "Ultimo Acquisto");
                }

                return _warehouseValuationModeComboItems;
            }
        }

        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_inventoryCancellationTokenSource is null)
                {
                    _inventoryCancellationTokenSource = new CancellationTokenSource();
                }
                return _inventoryCancellationTokenSource;
            }
            set
            {
                // The previous source is disposed before it is replaced. The getter creates a
                // source lazily, so Cancel always has an object to act on.
                if (_inventoryCancellationTokenSource != null)
                {
                    _inventoryCancellationTokenSource.Dispose();
                    _inventoryCancellationTokenSource = null;
                }
                _inventoryCancellationTokenSource = value;
            }
        }

        public string MixedFilterString
        {
            get => _mixedFilterString;
            set
            {
                _mixedFilterString = value;
                // Refresh re-runs _filterData over every product, so the grid follows each
                // keystroke. The null check covers the time before any result exists.
                ValuationResultView?.Refresh();
                NotifyPropertyChanged(nameof(MixedFilterString));
            }
        }

        private bool _shouldSeeValids = true;
        public bool ShouldSeeValids
        {
            get => _shouldSeeValids;
            set
            {
                _shouldSeeValids = value;
                ValuationResultView?.Refresh();
                NotifyPropertyChanged(nameof(ShouldSeeValids));
            }
        }

        private bool _shouldSeeErrors = true;
        public bool ShouldSeeErrors
        {
            get => _shouldSeeErrors;
            set
            {
                _shouldSeeErrors = value;
                ValuationResultView?.Refresh();
                NotifyPropertyChanged(nameof(ShouldSeeErrors));
            }
        }

        private bool _shouldSeeWarnings = true;
        public bool ShouldSeeWarnings
        {
            get => _shouldSeeWarnings;
            set
            {
                _shouldSeeWarnings = value;
                ValuationResultView?.Refresh();
                NotifyPropertyChanged(nameof(ShouldSeeWarnings));
            }
        }
        public bool ShouldSeeWithNoStockOrMovements
        {
            get => _shouldSeeWithNoStockOrMovements;
            set
            {
                _shouldSeeWithNoStockOrMovements = value;
                ValuationResultView?.Refresh();
                NotifyPropertyChanged(nameof(ShouldSeeWithNoStockOrMovements));
            }
        }

        public ICollectionView ValuationResultView
        {
            get => _valuationResultView;
            set
            {
                _valuationResultView = value;
                
                if (_valuationResultView != null)
                {
                    // The filter is installed on each new view. Views that come from a new result
                    // need it set again.
                    _valuationResultView.Filter = product => _filterData(product as ProductValuationResult);
                }
                NotifyPropertyChanged(nameof(ValuationResultView));
            }
        }

        /// <summary>
        /// A product is shown only if it passes all three checks. Example: with the text "AB", a
        /// product coded "XAB1" passes the text check (Contains is case-sensitive). If it has
        /// warnings but no errors, it is shown only while ShouldSeeWarnings is on. The stock check
        /// ignores it, because that check hides only products with no issues.
        /// </summary>
        private bool _filterData(ProductValuationResult product)
        {
            // TEXT SEARCH
            if (!string.IsNullOrEmpty(MixedFilterString)
                && !product.Code.Contains(MixedFilterString)
                && !(product.ExternalCode?.Contains(MixedFilterString) ?? false)
                && !product.Description1.Contains(MixedFilterString))
            {
                return false;
            }

            // RADIO BUTTONS SEARCH
            var hasNoIssues = !product.HasErrors && !product.HasWarnings;
            // A product that has both errors and warnings is shown if either of those two toggles
            // is on. With all three toggles off, no product passes.
            if (!((ShouldSeeErrors && product.HasErrors) || (ShouldSeeWarnings && product.HasWarnings) || (ShouldSeeValids && hasNoIssues)))
            {
                return false;
            }

            // CHECKBOX SEARCH
            if (!ShouldSeeWithNoStockOrMovements && !(product.HasStock && product.HasMovements) && hasNoIssues)
            {
                return false;
            }

            return true;
        }

        private void OnUiThread(Action action)
        {
            // Runs the action inline when already on the UI thread or when no dispatcher was
            // captured. Otherwise Dispatcher.Invoke blocks the calling thread until the UI thread
            // has run the action.
            if (_uiDispatcher is null || _uiDispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                _uiDispatcher.Invoke(action);
            }
        }


        private bool _isRunning;
        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                _isRunning = value;
                OnUiThread(() =>
                {
                    NotifyPropertyChanged(nameof(IsRunning));
                    BuildDataTableCommand.RaiseCanExecuteChanged();
                });
            }
        }
        private ValuationResult _valuationResult;
        public ValuationResult ValuationResult
        {
            get => _valuationResult;
            set
            {
                _valuationResult = value;
                OnUiThread(() =>
                {
                    // CollectionViewSource.GetDefaultView must be called on the UI thread, which
                    // is why it sits inside OnUiThread. A null result clears the view.
                    ValuationResultView = _valuationResult is null ? null : CollectionViewSource.GetDefaultView(_valuationResult.Products);
                    NotifyPropertyChanged(nameof(ValuationResult));
                });
            }
        }

        private ValuationProgress _valuationProgress;
        public ValuationProgress ValuationProgress
        {
            get => _valuationProgress;
            set
            {
                _valuationProgress = value;
                // The Valuate progress callback sets this property from the worker thread, so the
                // notification is marshalled to the UI thread.
                OnUiThread(() => NotifyPropertyChanged(nameof(ValuationProgress)));
            }
        }



        private ErpDatabaseContainer _inventoryDbContext;
        public ErpDatabaseContainer ValuationDbContext
        {
            get => _inventoryDbContext;
            set
            {
                // The context of the previous run stays open until the next run assigns a new one
                // here.
                if (_inventoryDbContext != null)
                {
                    _inventoryDbContext.Dispose();
                    _inventoryDbContext = null;
                }
                _inventoryDbContext = value;
            }
        }


        private ProductValuationResult _selectedItem;

        public ProductValuationResult SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                // Each selection change builds a new monthly DataTable, and the setter below
                // disposes the previous one.
                SelectedItemMonthltDetail = _selectedItem is null ? null : _selectedItem.ToMonthlyDetail();
                NotifyPropertyChanged(nameof(SelectedItem));
            }
        }

        private DataTable _selectedItemMonthltDetail;
        public DataTable SelectedItemMonthltDetail
        {
            get => _selectedItemMonthltDetail;
            set
            {
                if (_selectedItemMonthltDetail != null)
                {
                    _selectedItemMonthltDetail.Dispose();
                    _selectedItemMonthltDetail = null;
                }
                _selectedItemMonthltDetail = value;
                NotifyPropertyChanged(nameof(SelectedItemMonthltDetail));
            }
        }


        public WarehouseValuationProcedureViewModel() : base(true)
        {
            // Falls back to the current thread's dispatcher when no WPF Application exists.
            _uiDispatcher = Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
        }

        private bool CanBuildDataTable()
        {
            // Including IsRunning keeps the command enabled during a run, so it can act as Cancel
            // even after the selection is cleared. Example: ProductId null, group 0, category 5
            // gives enabled.
            return IsRunning || !ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(ProductGroupId) || !ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(ProductId) ||
                !ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(ProductCategoryId);
        }

        private async Task BuildDataTable()
        {
            // A second invocation only signals cancellation. The first invocation's await ends in
            // the cancellation branch if Valuate or Task.Run observes the token.
            if(IsRunning)
            {
                CancellationTokenSource.Cancel();
                return;
            }
            else
            {
                IsRunning = true;
                // Results and progress are cleared before starting so rows from the previous run
                // don't stay visible.
                ValuationResult = null;
                ValuationProgress = null;
                CancellationTokenSource = new CancellationTokenSource();
                var cancellationToken = CancellationTokenSource.Token;

                // Copying the inputs into locals fixes them for the worker, even if the user
                // changes the selection while the run is in progress.
                WarehouseValuationMode mode = this.WarehouseValuationMode;
                int? productGroupId = this.ProductGroupId;
                int? productId = this.ProductId;
                int? productCategoryId = this.ProductCategoryId;

                // Each run gets its own context, and assigning it disposes the previous run's
                // context.
                ValuationDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                try
                {
                    // After the await, execution resumes on the calling context, normally the UI
                    // thread. The result setter then runs inline there.
                    ValuationResult = await Task.Run(() => WarehouseValuationHelper.Valuate(
                        dbContext: ValuationDbContext,
                        mode: mode,
                        productGroupId: productGroupId,
                        productId: productId,
                        productCategoryId: productCategoryId,
                        progress: progress => ValuationProgress = progress,
                        throwOnError: false,
                        cancellationToken: cancellationToken), cancellationToken);

                    // The warning gives the failed count out of the total, for example "3 articoli
                    // su 120".
                    if(ValuationResult != null && ValuationResult.HasErrors)
                    {
                        NotificationAlertManager.Send(
                                Resources.Entities_Default_Properties_Error_Label,
                                $"{ValuationResult.FailedProductCount} articoli su {ValuationResult.ProductCount} hanno errori di valorizzazione.",
                                Notification.Wpf.NotificationType.Warning);
                    }

                    return;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation discards any partial output without raising a notification.
                    ValuationResult = null;
                    ValuationProgress = null;
                }
                catch (Exception ex)
                {
                    // Any other failure is shown as an error alert. The result stays null because
                    // it was cleared at the start of the run.
                    NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label,
                               ex.Message,
                               Notification.Wpf.NotificationType.Error);
                    return;
                }
                finally
                {
                    // This runs on every path, including the early returns inside try. It resets
                    // the flag and re-evaluates the command.
                    IsRunning = false;
                }
            }
        }
    }
}
