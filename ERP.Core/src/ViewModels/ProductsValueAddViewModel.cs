/*
 * Drives a month-by-month recalculation of product stock values through
 * ProductValueHelpers.ValuesRecalculation, optionally narrowed to a product category, group or
 * single product, and shows one report row per product. The helper reports back through callbacks:
 * first the product count, then a factory that inserts each new row at index 0, then a completion
 * callback that marks that top row correct or not and fills its final stock figures. Progress and
 * valid/invalid counts are recomputed after each of these steps. The starting month is read from
 * the "LastProductsValues" setting, which a date prompt or the closing dialog can change. Finished
 * rows can be filtered by validity, exported with or without their monthly inner items, or opened
 * in a details window.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Models.Export;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductsValues;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using MindFusion.Diagramming;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace ERP.Core.ViewModels
{
    public class ProductsValueAddViewModel : BaseAddViewModel<ProductModel, Product>
    {
        #region Commands

        private DelegateCommand _undockCommand;
        public DelegateCommand UndockCommand
        {
            get
            {
                // The command is built only while CanDispose is false; otherwise the getter
                // returns null and a bound control gets no command. This check runs on each read
                // until a command has been built.
                if (_undockCommand == null && !CanDispose)
                {
                    _undockCommand = new DelegateCommand(param => Undock());
                }
                return _undockCommand;
            }
        }

        private DelegateCommand _exportCommand;
        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                {
                    _exportCommand = new DelegateCommand(
                        async param =>
                        {
                            Export();
                        },
                        param => CanExport()
                        );
                }
                return _exportCommand;
            }
        }

        private DelegateCommand _loadValuesCommand;
        public DelegateCommand LoadValuesCommand
        {
            get
            {
                if (_loadValuesCommand == null)
                {
                    _loadValuesCommand = new DelegateCommand(
                        async param =>
                        {
                            await LoadValues();
                        },
                        param => CanLoadValues()
                        );
                }
                return _loadValuesCommand;
            }
        }

        private DelegateCommand _stopValuesCommand;
        public DelegateCommand StopValuesCommand
        {
            get
            {
                if (_stopValuesCommand == null)
                {
                    // Cancels the token the current recalculation was started with; the next run
                    // then gets a fresh source.
                    _stopValuesCommand = new DelegateCommand(
                        async param =>
                        {
                            await StopValues();
                        }
                        );
                }
                return _stopValuesCommand;
            }
        }

        private DelegateCommand _blockValuesCommand;
        public DelegateCommand BlockValuesCommand
        {
            get
            {
                if (_blockValuesCommand == null)
                {
                    _blockValuesCommand = new DelegateCommand(
                        async param =>
                        {
                            await BlockValues();
                        }
                        );
                }
                return _blockValuesCommand;
            }
        }

        private DelegateCommand _changeLastProductsValuesCommand;
        public DelegateCommand ChangeLastProductsValuesCommand
        {
            get
            {
                if (_changeLastProductsValuesCommand == null)
                {
                    // Enabled only while no recalculation runs, because the IsRunning setter
                    // raises CanExecuteChanged on this command.
                    _changeLastProductsValuesCommand = new DelegateCommand(
                        param =>
                        {
                            ChangeLastProductsValues();
                        },
                        param => CanChangeLastProductsValues()
                        );
                }
                return _changeLastProductsValuesCommand;
            }
        }

        private DelegateCommand _openDetailsCommand;
        public DelegateCommand OpenDetailsCommand
        {
            get
            {
                if (_openDetailsCommand == null && !CanDispose)
                {
                    // The parameter is cast with "as", so any argument that is not a
                    // ProductValueReportItem reaches OpenDetails as null and is ignored there.
                    _openDetailsCommand = new DelegateCommand(param => OpenDetails(param as ProductValueReportItem));
                }
                return _openDetailsCommand;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Percentage of rows whose IsCorrect is set, out of TotalElements. It is only assigned in
        /// _notifyProductValueReportItemsChanged.
        /// </summary>
        private int _progressBarPercentage;
        public int ProgressBarPercentage
        {
            get { return _progressBarPercentage; }
            set
            {
                _progressBarPercentage = value;
                NotifyPropertyChanged(nameof(ProgressBarPercentage));
            }
        }

        /// <summary>
        /// Reset to 0 by the second callback that ValuesRecalculation passes to the helper, before
        /// each product is processed.
        /// </summary>
        private int _subProgressBarPercentage;
        public int SubProgressBarPercentage
        {
            get { return _subProgressBarPercentage; }
            set
            {
                _subProgressBarPercentage = value;
                NotifyPropertyChanged(nameof(SubProgressBarPercentage));
            }
        }

        private bool _isRunning;
        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                _isRunning = value;
                NotifyPropertyChanged(nameof(IsRunning));
                // Re-evaluates ChangeLastProductsValuesCommand, so the setting cannot be changed
                // while a run is in progress.
                ChangeLastProductsValuesCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Created on first read. StopValues and ValuesRecalculation cancel, dispose and null the
        /// field, so the next read yields a new, uncancelled source.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }

        /// <summary>
        /// The newest row is always at index 0. The completion callback in ValuesRecalculation
        /// relies on this, treating First() as the product currently being processed.
        /// </summary>
        private ObservableCollection<ProductValueReportItem> _productValueReportItems;
        public ObservableCollection<ProductValueReportItem> ProductValueReportItems
        {
            get
            {
                if (_productValueReportItems == null)
                {
                    _productValueReportItems = new ObservableCollection<ProductValueReportItem>();
                }
                return _productValueReportItems;
            }
        }

        private int _totalElements;
        public int TotalElements
        {
            get { return _totalElements; }
            set
            {
                _totalElements = value;
                NotifyPropertyChanged(nameof(TotalElements));
            }
        }

        /// <summary>
        /// Computed on each read and raised from _notifyProductValueReportItemsChanged. Rows whose
        /// IsCorrect is still null are counted neither here nor in InvalidElements.
        /// </summary>
        public int ValidElements
        {
            get { return ProductValueReportItems.Where(x => x.IsCorrect.HasValue && x.IsCorrect.Value).Count(); }
        }

        public int InvalidElements
        {
            get { return ProductValueReportItems.Where(x => x.IsCorrect.HasValue && !x.IsCorrect.Value).Count(); }
        }

        /// <summary>
        /// Marshals to the UI dispatcher because the collection is bound to the view. The row is
        /// inserted at the top before the counters are refreshed. It then gets a first inner item
        /// dated on the last day of the starting month; for example, month 2 of a leap year gives
        /// day 29.
        /// </summary>
        private void _addProductValueReportItem(ProductValueReportItem productValueReportItem, MonthlyValue startingMonthlyValue)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ProductValueReportItems.Insert(0, productValueReportItem);
                _notifyProductValueReportItemsChanged();

                productValueReportItem.AddInnerItem(new ProductValueReportInnerItem(
                    productValueReportItem.Product,
                    new DateTime(startingMonthlyValue.Year, startingMonthlyValue.Month, DateTime.DaysInMonth(startingMonthlyValue.Year, startingMonthlyValue.Month)),
                    quantity: startingMonthlyValue.Quantity,
                    value: startingMonthlyValue.Value
                ));
            });
        }

        private void _notifyProductValueReportItemsChanged()
        {
            // The count is cast to decimal before dividing so the result is not truncated to 0.
            // Example: TotalElements 8 with 3 rows finished gives 3/8*100 = 37.5, and the ceiling
            // makes it 38. With TotalElements 0 the value is 0, which avoids a division by zero.
            ProgressBarPercentage = TotalElements == 0 ? 0 : (int)Math.Ceiling((decimal)ProductValueReportItems.Where(x => x.IsCorrect.HasValue).Count() / TotalElements * 100);

            NotifyPropertyChanged(nameof(ValidElements));
            NotifyPropertyChanged(nameof(InvalidElements));

            var firstProductValueReportItem = ProductValueReportItems.FirstOrDefault();
            if (firstProductValueReportItem != null)
            {
                // Removing and re-inserting at index 0 keeps the order but raises
                // collection-change events. These make the filtered ItemsView re-apply FilterData
                // to the row now that its IsCorrect is set.
                if (firstProductValueReportItem.IsCorrect.HasValue)
                {
                    ProductValueReportItems.Remove(firstProductValueReportItem);
                    ProductValueReportItems.Insert(0, firstProductValueReportItem);
                }
            }
        }

        /// <summary>
        /// Opens a new database context on every read and throws if the setting row is absent. The
        /// stored value is parsed with Convert.ToDateTime, using the current culture, and one day
        /// is added, so the last day of a closed month becomes the first day of the next month.
        /// </summary>
        public DateTime FromDate
        {
            get
            {
                string value;
                DateTime dateTime;
                using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    value = erpDatabaseContainer.Settings.First(x => x.Name == "LastProductsValues" && x.SettingCategory.Name == "DepositInformations").Value;
                    dateTime = Convert.ToDateTime(value);
                    dateTime = dateTime.AddDays(1);
                }
                return dateTime;
            }
        }

        public string ParsedFromDate
        {
            // Upper-cases the first letter of the culture's month name and appends the year.
            // FromDate is read twice here, so each read runs two database queries.
            get { return char.ToUpper(FromDate.ToString("MMMM")[0]).ToString() + FromDate.ToString("MMMM yyyy").Substring(1); }
        }

        /// <summary>
        /// Set to DateTime.Today at the start of LoadValues.
        /// </summary>
        private DateTime _timePassed;
        public DateTime TimePassed
        {
            get
            {
                return _timePassed;
            }
            set
            {
                _timePassed = value;
                NotifyPropertyChanged(nameof(TimePassed));
            }
        }

        private ProductCategoriesEditableListViewModel _productCategoriesEditableListViewModel;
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
        }

        /// <summary>
        /// Built once on first read from non-deleted categories, keyed by Id with the text "Code -
        /// Description". ToDictionary throws if two entities share an Id.
        /// </summary>
        private Dictionary<int, string> _productCategoryComboItems;
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    using (var productCategoryModel = new ProductCategoryModel())
                    {
                        _productCategoryComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productCategoryComboItems;
            }
        }

        private Dictionary<int, string> _productGroupComboItems;
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (var productGroupModel = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productGroupComboItems;
            }
        }

        private int? _productCategoryId;
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;

                // The whole default filter list of the product search is replaced. Setting the
                // category therefore drops a group filter set by ProductGroupId, and the reverse
                // also holds, so only the most recent of the two restricts the product search.
                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                if (value.HasValue)
                {
                    // The lambda captures the setter's value, so the filter keeps the id that was
                    // current when it was added.
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductCategoryId == value);
                }
                LoadValuesCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        private int? _productGroupId;
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;

                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                if (value.HasValue)
                {
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == value);
                }
                LoadValuesCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(ProductGroupId));
                // The missing-value-method flag depends on the group, so bindings must re-read it
                // after the group changes.
                NotifyPropertyChanged(nameof(IsProductGroupMissingValueMethod));
            }
        }

        /// <summary>
        /// False when no group is chosen (null or 0). Otherwise the group is queried on every read,
        /// and the result is true when its ValueMethodId is null or 0.
        /// </summary>
        public bool IsProductGroupMissingValueMethod
        {
            get
            {
                if (ProductGroupId.IsNullOrZero())
                {
                    return false;
                }
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return erp.ProductGroups.FirstOrDefault(x => x.Id == ProductGroupId).ValueMethodId.IsNullOrZero();
                }
            }
        }

        private int? _productId;
        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                LoadValuesCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(ProductId));
                NotifyPropertyChanged(nameof(IsProductMissingValueMethod));
            }
        }

        /// <summary>
        /// Same check as the group flag, but follows the chosen product to its ProductGroup. A
        /// product id of null or 0 gives false without a query.
        /// </summary>
        public bool IsProductMissingValueMethod
        {
            get
            {
                if (ProductId.IsNullOrZero())
                {
                    return false;
                }
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return erp.Products.Include(nameof(Product.ProductGroup)).FirstOrDefault(x => x.Id == ProductId).ProductGroup.ValueMethodId.IsNullOrZero();
                }
            }
        }

        private bool _shouldSeeValidElements = true;
        public bool ShouldSeeValidElements
        {
            get
            {
                return _shouldSeeValidElements;
            }
            set
            {
                _shouldSeeValidElements = value;
                NotifyPropertyChanged(nameof(ShouldSeeValidElements));
                // Refreshing re-runs FilterData over all rows, so toggling hides or shows finished
                // rows at once.
                ItemsView.Refresh();
            }
        }

        private bool _shouldSeeInvalidElements = true;
        public bool ShouldSeeInvalidElements
        {
            get
            {
                return _shouldSeeInvalidElements;
            }
            set
            {
                _shouldSeeInvalidElements = value;
                NotifyPropertyChanged(nameof(ShouldSeeInvalidElements));
                ItemsView.Refresh();
            }
        }

        private ICollectionView _itemsView;
        public ICollectionView ItemsView
        {
            get
            {
                if (_itemsView == null)
                {
                    // This is the collection's default view, so every control bound directly to
                    // ProductValueReportItems shares this filter.
                    _itemsView = CollectionViewSource.GetDefaultView(ProductValueReportItems);
                    _itemsView.Filter = productValueReportItem => FilterData(productValueReportItem as ProductValueReportItem);
                }
                return _itemsView;
            }
        }

        /// <summary>
        /// Rows still being processed (IsCorrect null) are always shown. A finished row is shown
        /// only if its outcome's toggle is on; for example, IsCorrect false with
        /// ShouldSeeInvalidElements off hides it.
        /// </summary>
        private bool FilterData(ProductValueReportItem item)
        {
            if (item == null)
            {
                return false;
            }
            if (item.IsCorrect.HasValue)
            {
                if ((item.IsCorrect.Value && ShouldSeeValidElements) || (!item.IsCorrect.Value && ShouldSeeInvalidElements))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    // Each search list view model is created once with the id current at first
                    // access. Later changes to the id do not recreate it.
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(ProductGroupId.GetValueOrDefault(), Window);
                }
                return _productGroupsSearchListViewModel;
            }
        }

        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    _productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(ProductCategoryId.GetValueOrDefault(), Window);
                }
                return _productCategoriesSearchListViewModel;
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(ProductId.GetValueOrDefault(), Window);
                }
                return _productsSearchListViewModel;
            }
        }

        #endregion

        #region Constructors

        public ProductsValueAddViewModel(IEditableListViewModel<ProductModel, Product> editableListViewModel = null, ProductModel entityModel = null)
            : base(editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Commands

        #region Load Values

        /// <summary>
        /// Always true. The filter setters still raise CanExecuteChanged on the command that uses
        /// it.
        /// </summary>
        public bool CanLoadValues()
        {
            return true;
        }

        /// <summary>
        /// Clearing and the counter refresh run on the UI thread. With no rows left, the progress
        /// resets to 0 before the recalculation starts with the current filters. Export is
        /// re-evaluated only after the run returns.
        /// </summary>
        public async Task LoadValues()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                TimePassed = DateTime.Today;
                ProductValueReportItems.Clear();
                _notifyProductValueReportItemsChanged();
            });
            await ValuesRecalculation(ProductCategoryId, ProductGroupId, ProductId);
            ExportCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The running recalculation keeps the token it was given. Nulling the field lets the next
        /// CancellationTokenSource read create a new one.
        /// </summary>
        public async Task StopValues()
        {
            CancellationTokenSource.Cancel();
            CancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }

        /// <summary>
        /// Opens the closing view in a maximized dialog, built on its own database context that is
        /// disposed when the using block ends.
        /// </summary>
        public async Task BlockValues()
        {
            using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                ProductsValueClose productsValuesBulkAdd = new ProductsValueClose(erpDatabaseContainer);
                Child productsValuesBulkAddChild = new Child(productsValuesBulkAdd)
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual,
                };
                var productsValuesBulkAddChildViewModel = productsValuesBulkAddChild.DataContext as BaseViewModel;
                if (productsValuesBulkAddChildViewModel != null)
                {
                    // Gives the child view model a reference to the window hosting it, when its
                    // DataContext is a BaseViewModel.
                    productsValuesBulkAddChildViewModel.Window = productsValuesBulkAddChild;
                }
                WindowsManager.OpenWindowDialog(productsValuesBulkAddChild, Window, "Entities.ProductValues.Properties.NewBlock.Label", () =>
                {
                    (productsValuesBulkAdd.DataContext as ProductsValueCloseViewModel).ClearCancellationToken();
                    // After the dialog closes, FromDate and ParsedFromDate are raised so the view
                    // re-reads the start month from the setting.
                    NotifyPropertyChanged(nameof(FromDate));
                    NotifyPropertyChanged(nameof(ParsedFromDate));
                });
            }
        }

        public async Task ValuesRecalculation(int? productCategoryId = null, int? productGroupId = null, int? filterProductId = null)
        {
            // Cancels any earlier run before starting, so two recalculations do not report into
            // the same rows. The new source is created lazily when the token is read below.
            CancellationTokenSource.Cancel();
            CancellationTokenSource.Dispose();
            _cancellationTokenSource = null;

            // Disables changing the setting and exporting until the run ends.
            IsRunning = true;
            try
            {
                await ProductValueHelpers.ValuesRecalculation(productCategoryId, productGroupId, filterProductId,
                    (productsCount) =>
                    {
                        // The first callback receives the number of products to process, which is
                        // the divisor for ProgressBarPercentage.
                        TotalElements = productsCount;
                        _notifyProductValueReportItemsChanged();
                    }, () =>
                    {
                        SubProgressBarPercentage = 0;
                    }, (isStockPositive) =>
                    {
                        // The completion callback marks the top row. When stock is positive, the
                        // final stock and value come from the last inner item, and DefaultIfEmpty
                        // gives 0 when there are none. Example: stock 4 and value 10 give a cost
                        // per unit of 2.5; stock 0 gives 0 instead of dividing.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ProductValueReportItems.First().IsCorrect = isStockPositive;
                            if (isStockPositive)
                            {
                                ProductValueReportItems.First().FinalStock = ProductValueReportItems.First().InnerItems.Select(x => x.Stock).DefaultIfEmpty().Last();
                                ProductValueReportItems.First().FinalStockValue = ProductValueReportItems.First().InnerItems.Select(x => x.StockValue).DefaultIfEmpty(0m).Last().Value;
                                ProductValueReportItems.First().FinalCostPerUnit = ProductValueReportItems.First().FinalStock != 0 ? ProductValueReportItems.First().FinalStockValue / ProductValueReportItems.First().FinalStock : 0;
                            }
                            _notifyProductValueReportItemsChanged();
                        });
                    }, (product, monthsDifference, productTransactionRowsCount, lastMonthlyValueQuantity, lastMonthlyValueValue, monthlyValue) =>
                    {
                        // The factory callback builds the row from the helper's figures and shows
                        // it at the top with its starting month. It returns the same instance so
                        // the helper keeps working on the displayed row.
                        var productValueReportItem = new ProductValueReportItem(
                            product,
                            monthsDifference,
                            productTransactionRowsCount,
                            lastMonthlyValueQuantity,
                            lastMonthlyValueValue);
                        _addProductValueReportItem(productValueReportItem, monthlyValue);
                        return productValueReportItem;
                    },
                    CancellationTokenSource.Token);
            }
            catch (Exception)
            {
            }
            // The empty catch above ends a cancelled or failing run without rethrowing, so this
            // reset still runs and the commands are re-enabled.
            IsRunning = false;
        }

        #endregion

        #region Change Last Products Values

        private bool CanChangeLastProductsValues()
        {
            return !IsRunning;
        }

        private async Task ChangeLastProductsValues()
        {
            DateTime? dateTime = await ERP.Core.UserControls.ApplicationFunctionalities.DialogsManager.PromptSelectDate();
            if (dateTime.HasValue)
            {
                // Only the last day of a month is accepted. For example, day 30 in a 31-day month
                // is rejected with an error notification and nothing is saved.
                if (dateTime.Value.Day != DateTime.DaysInMonth(dateTime.Value.Year, dateTime.Value.Month))
                {
                    NotificationAlertManager.Send(Properties.Resources.Entities_Default_Properties_Error_Label, App.Resources.GetByKey("ProductValues.Messages.InsertEndOfMonth.Label"), NotificationType.Error);
                    return;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Database.Setting setting = await dbContext.Settings.FirstAsync(x => x.Name == "LastProductsValues" && x.SettingCategory.Name == "DepositInformations");
                    // The date is stored with ToString in the current culture, which is the form
                    // FromDate later parses back with Convert.ToDateTime.
                    setting.Value = dateTime.Value.ToString();
                    int affectedRows = await dbContext.SaveChangesAsync();
                    // Success is reported only when exactly one row was saved. Any other count,
                    // including 0 when the value is unchanged, shows the saving error.
                    if (affectedRows == 1)
                    {
                        NotificationAlertManager.Send(Core.Properties.Resources.Default_Messages_Warning_Label, Core.Properties.Resources.Default_Messages_Save_Label, NotificationType.Success);
                    }
                    else
                    {
                        NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label, Core.Properties.Resources.Default_Notifications_ErrorSaving_Text, NotificationType.Error);
                    }
                }
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    // Raised after the save so the displayed start month reflects the new setting.
                    NotifyPropertyChanged(nameof(FromDate));
                    NotifyPropertyChanged(nameof(ParsedFromDate));
                });
            }
        }

        #endregion

        #region Undock

        public void Undock()
        {
            // Opens a new ProductsValueAdd control in its own maximized, non-modal window.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ProductsValueAdd()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.Products.Text");
        }

        #endregion

        #region Export

        public override bool CanExport()
        {
            // Requires a finished run and at least one row, which matches the state after
            // LoadValues completes.
            return !IsRunning && ProductValueReportItems != null && ProductValueReportItems.Any();
        }

        public async Task Export()
        {
            List<ProductValueExportModel> exportModels = new List<ProductValueExportModel>();
            DynaExportViewModel<ProductValueExportModel, ProductValueExport> vm;

            // The dialog's answer picks the layout: true exports only the product rows; false
            // exports each row followed by its inner monthly items, using the details export view
            // model.
            bool shouldHideInnerItems = await UserControls.ApplicationFunctionalities.DialogsManager.ProductValueExportDialog(CurrentWindow);
            if (shouldHideInnerItems)
            {
                // ToList takes a snapshot of the rows, so the loop works on a fixed list while the
                // export models are built.
                foreach (var item in ProductValueReportItems.Select(x => x).ToList())
                {
                    ProductValueExportModel exportModel = new ProductValueExportModel(new ProductValueExport(item));
                    exportModels.Add(exportModel);
                }
                vm = new ProductValuesExportViewModel(exportModels);
            }
            else
            {
                foreach (var item in ProductValueReportItems.Select(x => x).ToList())
                {
                    ProductValueExportModel exportModel = new ProductValueExportModel(new ProductValueExport(item));
                    exportModels.Add(exportModel);
                    foreach (var innerItem in item.InnerItems)
                    {
                        ProductValueExportModel innerExportModel = new ProductValueExportModel(new ProductValueExport(innerItem));
                        exportModels.Add(innerExportModel);
                    }
                }
                vm = new ProductValuesDetailsExportViewModel(exportModels);
            }
            DynaExportWindow fileExportWindow = new DynaExportWindow(vm);
            WindowsManager.OpenWindowDialog(fileExportWindow, Window, "EXPORT EXCEL");
        }

        #endregion

        #region Open Details

        /// <summary>
        /// Null arrives when the command parameter was not a report row, and nothing opens. The
        /// window title is the product code and first description joined by " - ".
        /// </summary>
        public void OpenDetails(ProductValueReportItem item)
        {
            if (item == null)
            {
                return;
            }
            var productValuesAccountsList = new Child(new ProductsValueAddDetails(item))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            WindowsManager.OpenWindow(productValuesAccountsList, item.Product.Code + " - " + item.Product.Description1);
        }

        #endregion

        #region Cancel

        public override void Cancel()
        {
        }

        #endregion

        #endregion
    }
}
