/*
 * Builds a stock-per-deposit report. The filter properties and the selection view models feed
 * GetQueryResults, which calls the stock query on the views connection and folds its rows into one
 * AdvancedStockPerDepositItem per product and production order row. BuildReport cancels any
 * earlier build, clears Items, awaits the query, then creates a list control whose extra columns
 * are the deposit descriptions and deposit type names found in the results, ordered by sort index
 * read from the main connection. InitializeViewModel must run before a build, because it creates
 * the group/category selector, the production order row search list, the default date and the
 * export view model.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ProductLines;
using ERP.Core.ViewModels.UtilityDynaReport.ProductStockPerDeposit;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.ViewModels
{
    public class ProductStockPerDepositViewModel : BaseUtilityDynaReportViewModel<AdvancedStockPerDepositItem>
    {
        private Interfaces.DelegateCommand _selectMeasureUnitCommand;
        public Interfaces.DelegateCommand SelectMeasureUnitCommand
        {
            get
            {
                // Created on first access; a parameter that is not a bool becomes null, and
                // SelectMeasureUnit turns null into true (main measure unit).
                return _selectMeasureUnitCommand ?? (_selectMeasureUnitCommand = new Interfaces.DelegateCommand(
                                                         (param) => SelectMeasureUnit(param as bool?)));
            }
        }

        private Interfaces.DelegateCommand _selectGroupingCommand;
        public Interfaces.DelegateCommand SelectGroupingCommand
        {
            get
            {
                // Same pattern as the measure unit command; a null or non-bool parameter turns
                // grouping by product on.
                return _selectGroupingCommand ?? (_selectGroupingCommand = new Interfaces.DelegateCommand(
                                                      (param) => SelectGrouping(param as bool?)));
            }
        }

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// Stays null until InitializeViewModel assigns it and raises the change notification.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                return _productGroupsProductCategoriesViewModel;
            }
        }

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                return _productionOrderRowsSearchListViewModel;
            }
        }

        private ComboBoxItemSelectionViewModel _depositTypesSelectionViewModel;
        public ComboBoxItemSelectionViewModel DepositTypesSelectionViewModel
        {
            get
            {
                // Created on first access over the "DepositTypes" combo box; its SelectedIds
                // become the deposit type filter of the query.
                if (_depositTypesSelectionViewModel == null)
                    _depositTypesSelectionViewModel = new ComboBoxItemSelectionViewModel(Properties.Resources.Entities_Deposit_Properties_DepositType_Label, "DepositTypes");

                return _depositTypesSelectionViewModel;
            }
        }

        private ProductStatusSelectionViewModel _productStatus;
        public ProductStatusSelectionViewModel ProductStatus
        {
            get
            {
                if (_productStatus == null)
                    _productStatus = new ProductStatusSelectionViewModel(Properties.Resources.Views_MainWindow_Menu_Items_ProductStatus_Text);

                return _productStatus;
            }
        }

        private DepositSelectionViewModel _internalDeposits;
        public DepositSelectionViewModel InternalDeposits
        {
            get
            {
                // Each of the four deposit selections is bound to its own deposit type id set;
                // GetQueryResults unions their selected ids into one deposit filter.
                if (_internalDeposits == null)
                    _internalDeposits = new DepositSelectionViewModel(Properties.Resources.ComboBoxes_DepositTypes_Items_Internal, DepositModel.InternalDepositTypesId);

                return _internalDeposits;
            }
        }

        private DepositSelectionViewModel _externalDeposits;
        public DepositSelectionViewModel ExternalDeposits
        {
            get
            {
                if (_externalDeposits == null)
                    _externalDeposits = new DepositSelectionViewModel(Properties.Resources.ComboBoxes_DepositTypes_Items_Extern, DepositModel.ExternDepositTypesId);

                return _externalDeposits;
            }
        }

        private DepositSelectionViewModel _qualityDeposits;
        public DepositSelectionViewModel QualityDeposits
        {
            get
            {
                if (_qualityDeposits == null)
                    _qualityDeposits = new DepositSelectionViewModel(Properties.Resources.ComboBoxes_DepositTypes_Items_Quality, DepositModel.QualityDepositTypesId);

                return _qualityDeposits;
            }
        }
        private DepositSelectionViewModel _subContractorDeposits;
        public DepositSelectionViewModel SubContractorDeposits
        {
            get
            {
                if (_subContractorDeposits == null)
                    _subContractorDeposits = new DepositSelectionViewModel(Properties.Resources.ComboBoxes_DepositTypes_Items_SubcontractorWorkAlternativeLabel, DepositModel.SubcontractorWorkDepositTypesId);

                return _subContractorDeposits;
            }
        }

        private ProductLinesDynaSearchListViewModel _productLinesDynaSearchList;
        public ProductLinesDynaSearchListViewModel ProductLinesDynaSearchList
        {
            get
            {
                if (_productLinesDynaSearchList == null)
                {
                    // Uses Window at the moment of first access, and adding new product lines from
                    // this list is turned off.
                    _productLinesDynaSearchList = new ProductLinesDynaSearchListViewModel(Window);
                    _productLinesDynaSearchList.CanAddPermission = false;
                }

                return _productLinesDynaSearchList;
            }
        }

        private int? _productGroupId;
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }

        private int? _productId;
        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        private int? _productCategoryId;
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        private int? _productionOrderRowId;
        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        private int? _productLineId;
        public int? ProductLineId
        {
            get { return _productLineId; }
            set
            {
                _productLineId = value;
                NotifyPropertyChanged("ProductLineId");
            }
        }

        /// <summary>
        /// Defaults to true and is passed straight to the stock query.
        /// </summary>
        private bool _useMainMeasureUnit = true;
        public bool UseMainMeasureUnit
        {
            get { return _useMainMeasureUnit; }
            set
            {
                _useMainMeasureUnit = value;
                NotifyPropertyChanged("UseMainMeasureUnit");
            }
        }

        /// <summary>
        /// Defaults to true and is passed both to the query and to the column setup of the list.
        /// </summary>
        private bool _groupByProduct = true;
        public bool GroupByProduct
        {
            get { return _groupByProduct; }
            set
            {
                _groupByProduct = value;
                NotifyPropertyChanged("GroupByProduct");
            }
        }

        private bool _showPurchaseOrderRowsUnevadedQuantity = false;
        public bool ShowPurchaseOrderRowsUnevadedQuantity
        {
            get { return _showPurchaseOrderRowsUnevadedQuantity; }
            set
            {
                _showPurchaseOrderRowsUnevadedQuantity = value;
                NotifyPropertyChanged("ShowPurchaseOrderRowsUnevadedQuantity");
            }
        }

        private bool _showProductsWithZeroStock;
        public bool ShowProductsWithZeroStock
        {
            get { return _showProductsWithZeroStock; }
            set
            {
                _showProductsWithZeroStock = value;
                NotifyPropertyChanged("ShowProductsWithZeroStock");
            }
        }

        private bool _showProductInformations;
        public bool ShowProductInformations
        {
            get { return _showProductInformations; }
            set
            {
                _showProductInformations = value;
                NotifyPropertyChanged("ShowProductInformations");
            }
        }

        private DateTime? _atDate;
        public DateTime? AtDate
        {
            get { return _atDate; }
            set
            {
                _atDate = value;
                NotifyPropertyChanged("AtDate");
            }
        }

        private bool _filterByNegativities;
        public bool FilterByNegativities
        {
            get { return _filterByNegativities; }
            set
            {
                _filterByNegativities = value;
                NotifyPropertyChanged("FilterByNegativities");
            }
        }

        public ProductStockPerDepositViewModel()
        {
        }

        public override async Task InitializeViewModel()
        {
            // The setters write the chosen ids back into the filter properties; the getters report
            // 0 when nothing is selected.
            _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel((value) => ProductGroupId = value, () => ProductGroupId ?? 0,
                (value) => ProductCategoryId = value, () => ProductCategoryId ?? 0, (value) => ProductId = value,
                ()  => ProductId ?? 0, false, true);

            NotifyPropertyChanged("ProductGroupsProductCategoriesViewModel");

            _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
            NotifyPropertyChanged("ProductionOrderRowsSearchListViewModel");

            AtDate = DateTime.Today;

            // The export view model receives the Items collection that BuildReport fills.
            BaseViewExportViewModel = new ProductStockPerDepositExportViewModel(Items);
        }

        public override async Task BuildReport()
        {
            // A token other than None means an earlier build has not finished; cancelling its
            // source makes that build throw OperationCanceledException after its query returns,
            // and it then exits silently.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            await OnBeforeBuildReport();

            Items.Clear();

            // Items are cleared before the export command re-evaluates, so export is disabled
            // while loading.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                ExportExcelCommand.RaiseCanExecuteChanged();
                IsLoading = true;
            });

            // Waits 200 ms before taking the new token and starting the query.
            await Task.Delay(200);

            // The token is read here, after the earlier source was disposed and the field cleared,
            // and is then handed to GetQueryResults.
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // Clearing the control first keeps the old column layout from showing over an
                // empty list.
                DynamicList = null;

                var queryResults = await GetQueryResults(_currentCancellationToken);

                // A deposit or type that appears in any single row gets a column for all rows.
                var depositDescriptions = queryResults.SelectMany(x => x.StockPerDeposit).Select(x => x.Key).Distinct().ToList();
                var depositTypeNames = queryResults.SelectMany(x => x.StockPerDepositType).Select(x => x.Key).Distinct().ToList();

                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    DynamicList = GetDynamicList(depositDescriptions, depositTypeNames);
                });

                foreach (var queryResult in queryResults)
                    Items.Add(queryResult);

                // Resetting to None marks that no build is running, so the next BuildReport skips
                // cancellation.
                _currentCancellationToken = CancellationToken.None;

                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    NotifyPropertyChanged("Items");
                });

                await OnCompleted();
            }
            catch (OperationCanceledException)
            {
                // A newer build cancelled this one and now owns the loading state.
            }
            catch (Exception ex)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    IsLoading = false;
                    System.Windows.MessageBox.Show(ex.Message);
                });
            }
        }

        public override async Task<List<AdvancedStockPerDepositItem>> GetQueryResults(CancellationToken cancellationToken)
        {
            // The selection sets are copied before the context is opened.
            var statusIds = ProductStatus.SelectedIds.ToList();
            // Union drops ids that are selected in more than one deposit selection.
            var depositIds = InternalDeposits.SelectedIds.Union(ExternalDeposits.SelectedIds).Union(QualityDeposits.SelectedIds).Union(SubContractorDeposits.SelectedIds).ToList();
            var depositTypeIds = DepositTypesSelectionViewModel.SelectedIds.ToList();

            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedViewsConnectionString))
            {
                // A timeout of 0 lets the stock query run without a time limit.
                dbContext.Database.CommandTimeout = 0;

                var result = await dbContext.GetAdvancedStockPerDepositAsync(ProductGroupId, ProductId, ProductCategoryId, statusIds, ProductionOrderRowId, AtDate, depositIds, depositTypeIds,
                                                                             UseMainMeasureUnit, GroupByProduct, false, ShowPurchaseOrderRowsUnevadedQuantity, 
                                                                             ShowProductsWithZeroStock, ProductLineId);

                // Cancellation is checked only after the query has completed; the database call
                // itself is not interrupted.
                cancellationToken.ThrowIfCancellationRequested();

                // Rows are grouped per product and production order row. For a group with deposit
                // A = 10 (type Internal) and deposit B = -2 (type Internal), StockPerDeposit is
                // {A: 10, B: -2}, StockPerDepositType is {Internal: 8} and Stock is 8. With
                // FilterByNegativities on, this group is kept because B < 0. ToDictionary throws
                // if a deposit description repeats within a group or is null. The unevaded
                // quantity comes from the first row, and sorting uses that row's product code.
                var list = result.GroupBy(x => new {x.ProductId, x.ProductionOrderRowId})
                                 .ToList().Where(x => FilterByNegativities == false || (FilterByNegativities && x.Any(xx => xx.Stock < 0))).Select(x => new AdvancedStockPerDepositItem(x)
                                 {
                                     StockPerDeposit = x.ToDictionary(a => a.DepositDescription, y => y.Stock),
                                     StockPerDepositType = x.GroupBy(b => b.DepositTypeName).ToDictionary(c => c.Key, y => y.Select(test => test.Stock).Sum()),
                                     Stock = x.Sum(d => d.Stock),
                                     PurchaseOrderRowsUnevadedQuantity = x.Select(e => e.PurchaseOrderRowsUnevadedQuantity).FirstOrDefault()
                                 }).OrderBy(x => x.Result.ProductCode).ToList();

                return list;
            }
        }

        public UserControl GetDynamicList(List<string> depositDescriptions, List<string> depositTypeNames)
        {
            // Builds a fresh list control on every call; the caller runs it on the dispatcher.
            var userControl = new Core.UserControls.UtilityDynaReport.ProductStockPerDeposit.ProductStockPerDepositList();
            var orderedDepositDescriptions = _getOrderedDepositDescriptions(depositDescriptions);
            var orderedDepositTypeNames = _getOrderedDepositTypeNames(depositTypeNames);

            userControl.SetDynamicColumns(GroupByProduct, ShowPurchaseOrderRowsUnevadedQuantity, ShowProductInformations, orderedDepositDescriptions, orderedDepositTypeNames);

            return userControl;
        }

        /// <summary>
        /// Descriptions that do not match a Deposits row are dropped and so get no column. Distinct
        /// runs in memory and keeps the first occurrence, so the sort-index order survives.
        /// </summary>
        private List<string> _getOrderedDepositDescriptions(List<string> depositDescriptions)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.Deposits.Where(x => depositDescriptions.Contains(x.Description)).OrderBy(x => x.DepositTypeIdComboBoxItem.SortIndex)
                                .Select(x => x.Description).ToList().Distinct().ToList();
            }
        }

        /// <summary>
        /// Only items of the "DepositTypes" combo box are kept, so a name shared with another combo
        /// box does not add a column.
        /// </summary>
        private List<string> _getOrderedDepositTypeNames(List<string> depositTypeNames)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.ComboBoxItems
                    .Where(x => depositTypeNames.Contains(x.Name) && x.ComboBox.Description == "DepositTypes")
                    .OrderBy(x => x.SortIndex)
                    .Select(x => x.Name).ToList();
            }
        }

        public override Task OnCompleted()
        {
            // Refreshes the Crystal export command once the items are in place, then runs the base
            // completion.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                ExportCrystalCommand.RaiseCanExecuteChanged();
            });

            return base.OnCompleted();
        }

        /// <summary>
        /// Contains no await, so it completes synchronously; a null parameter selects the main
        /// measure unit.
        /// </summary>
        public async Task SelectMeasureUnit(bool? param)
        {
            UseMainMeasureUnit = param ?? true;
        }

        public async Task SelectGrouping(bool? param)
        {
            GroupByProduct = param ?? true;
        }

        public override async Task ExportExcel()
        {
            // Keys are taken in order of first appearance in Items; no sort-index ordering is
            // applied before the export.
            var depositNames = Items.SelectMany(x => x.StockPerDeposit).Select(x => x.Key).Distinct().ToList();
            var depositTypeNames = Items.SelectMany(x => x.StockPerDepositType).Select(x => x.Key).Distinct().ToList();

            await ProductStockPerDepositExportViewModel.CustomExport(Items, depositNames, depositTypeNames, ShowProductInformations);
        }

        /// <summary>
        /// No filter is required; any combination, including an empty one, can be built.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }

        public override UserControl GetDynamicList()
        {
            // Rebuilds the columns from whatever Items currently holds, using the same database
            // ordering as BuildReport.
            var depositDescriptions = Items.SelectMany(x => x.StockPerDeposit).Select(x => x.Key).Distinct().ToList();
            var depositTypeNames = Items.SelectMany(x => x.StockPerDepositType).Select(x => x.Key).Distinct().ToList();

            return GetDynamicList(depositDescriptions, depositTypeNames);
        }
    }
}
