/*
 * Builds a filtered report of production order rows and offers Excel and PDF export of the result.
 * Bound filter properties raise change notifications, and lazily created search list view models
 * and cached combo dictionaries feed those filters. CreateReport turns the set filters into a list
 * of predicates on the calling thread. A background task then queries the rows with their related
 * data, wraps each in a ProductionOrderRowModel, applies the production date and over-production
 * filters in memory, and returns to the dispatcher to build the dynamic list and refresh the
 * export commands. The day-shift commands and both exports work on the ProductionOrderRowModels
 * collection that the last run produced.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductionOrderRowsReports.DynamicLists;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TomsToolbox.Essentials;
using ZetaLongPaths;
using Windw = System.Windows;
namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Report view model over ProductionOrderRow entities, each shown through a
    /// ProductionOrderRowModel wrapper.
    /// </summary>
    public class ProductionOrderRowsReportViewModel : BaseReportViewModel<Models.ProductionOrderRowModel, ERP.Database.ProductionOrderRow>
    {
        #region View models

        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Created on first read and then reused; the instance is built with whatever Window holds
        /// at that moment, and the setter can replace it.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null) _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        /// <summary>
        /// Same lazy, reused creation as the customer search list, here for products.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null) _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        private ToolsSearchListViewModel _toolsSearchListViewModel;
        /// <summary>
        /// Same lazy, reused creation, here for tools.
        /// </summary>
        public ToolsSearchListViewModel ToolsSearchListViewModel
        {
            get
            {
                if (_toolsSearchListViewModel == null) _toolsSearchListViewModel = new ToolsSearchListViewModel(Window);
                return _toolsSearchListViewModel;
            }
            set
            {
                _toolsSearchListViewModel = value;
            }
        }

        private ProductsSearchListViewModel _reservationsProductSearchListViewModel;
        /// <summary>
        /// Product search for the reservation filter; unlike ProductsSearchListViewModel it is
        /// narrowed to two product types.
        /// </summary>
        public ProductsSearchListViewModel ReservationProductsSearchListViewModel
        {
            get
            {
                if (_reservationsProductSearchListViewModel == null)
                {
                    _reservationsProductSearchListViewModel = new ProductsSearchListViewModel(Window);
                    // Both type ids come from app settings and are read only once, when this
                    // instance is first created; the values are captured by the lambda below, so
                    // later setting changes do not reach an existing instance.
                    var foldingCarton = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");
                    var corrugatedSheet = Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");
                    // The restriction goes into the paginator's default where expressions, so it
                    // applies to every search this list runs; an instance assigned through the
                    // setter does not get it.
                    _reservationsProductSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions
                    .Add(x => x.ProductGroup.Material.ProductTypeId == foldingCarton || x.ProductGroup.Material.ProductTypeId == corrugatedSheet);
                }
                return _reservationsProductSearchListViewModel;
            }
            set
            {
                _reservationsProductSearchListViewModel = value;
            }
        }

        private Dictionary<int, string> _purchaseOrderRowsEditableListFilterComboItems;
        /// <summary>
        /// Options for PurchaseOrderRowsFilterId: non-deleted items of the combo box described as
        /// "PurchaseOrderRowsEditableListFilters", keyed by item id, with the name resolved through
        /// the app resources. Loaded once and cached; CreateReport compares the chosen id against
        /// ids held in app settings.
        /// </summary>
        public Dictionary<int, string> PurchaseOrderRowsEditableListFilterComboItems
        {
            get
            {
                if (_purchaseOrderRowsEditableListFilterComboItems == null)
                {
                    using (var comboBoxItemModel = new Models.ComboBoxItemModel())
                    {
                        _purchaseOrderRowsEditableListFilterComboItems = comboBoxItemModel.GetEntities
                        (x => !x.IsDeleted && x.ComboBox.Description == "PurchaseOrderRowsEditableListFilters",
                        new List<string> { nameof(ERP.Database.ComboBoxItem.ComboBox) })
                            .Select(x => new { x.Id, NameResourceKey = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.NameResourceKey);
                    }
                }

                return _purchaseOrderRowsEditableListFilterComboItems;
            }
        }

        private Dictionary<int, string> _userComboItems;
        /// <summary>
        /// Non-deleted users keyed by id, with a null Username shown as an empty string; loaded
        /// once per view model and then cached.
        /// </summary>
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var userComboBoxItemModel = new Models.UserModel())
                    {
                        _userComboItems = userComboBoxItemModel
                                .GetEntities(x => !x.isDeleted, new List<string> { nameof(ERP.Database.Authentication.User.Role) })
                                .Select(x => new
                                {
                                    id = x.Id,
                                    name = x.Username ?? ""
                                })
                                .ToDictionary(x => x.id, x => x.name);
                    }
                }
                return _userComboItems;
            }
        }

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// Product category picker wired to ProductId: its setter callback writes the chosen
        /// product into the filter, and its getter callback hands back the current ProductId, or 0
        /// when none is set. The four leading constructor arguments are passed as null.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(null, null, null, null,
                    value =>
                    {
                        ProductId = value;
                    }, () => ProductId ?? 0);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }
        #endregion

        #region Input Controls
        /// <summary>
        /// محصول
        /// </summary>
        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }
        private int? _productId;

        /// <summary>
        /// نام ایجاد کننده
        /// </summary>
        public int? UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                _userId = value;
                NotifyPropertyChanged(nameof(UserId));
            }
        }
        private int? _userId;

        /// <summary>
        /// مشتری
        /// </summary>
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }
        private int? _customerId;

        /// <summary>
        /// انتخاب فیلتر سفارش
        /// </summary>
        public int? OrdersFilterId
        {
            get
            {
                return _ordersFilterId;
            }
            set
            {
                _ordersFilterId = value;
                NotifyPropertyChanged(nameof(OrdersFilterId));
            }
        }
        private int? _ordersFilterId;

        /// <summary>
        /// تاریخ از
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // A start after the current end is rejected by storing null instead. For example,
                // with EndDate on the 10th, setting the 12th leaves StartDate null. Clearing with
                // null also yields null, because the lifted comparison is false.
                _startDate = EndDate == null || value <= EndDate ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }
        private DateTime? _startDate;

        /// <summary>
        /// تاریخ تا
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // Mirror of StartDate: an end earlier than StartDate becomes null, so the pair
                // never holds an inverted range.
                _endDate = StartDate == null || value >= StartDate ? value : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }
        private DateTime? _endDate;

        /// <summary>
        /// تاریخ تحویل کار از
        /// </summary>
        public DateTime? StartProductionDate
        {
            get
            {
                return _startProductionDate;
            }
            set
            {
                // Same guard for the production date range; these two bounds are applied in memory
                // after the query, not in SQL.
                _startProductionDate = EndProductionDate == null || value <= EndProductionDate ? value : null;
                NotifyPropertyChanged(nameof(StartProductionDate));
            }
        }
        private DateTime? _startProductionDate;

        /// <summary>
        /// تاریخ تحویل کار تا
        /// </summary>
        public DateTime? EndProductionDate
        {
            get
            {
                return _endProductionDate;
            }
            set
            {
                // An end earlier than StartProductionDate is stored as null.
                _endProductionDate = StartProductionDate == null || value >= StartProductionDate ? value : null;
                NotifyPropertyChanged(nameof(EndProductionDate));
            }
        }
        private DateTime? _endProductionDate;

        /// <summary>
        /// شماره سند
        /// </summary>
        public string DocumentNumber
        {
            get
            {
                return _documentNumber;
            }
            set
            {
                _documentNumber = value;
                NotifyPropertyChanged(nameof(DocumentNumber));
            }
        }
        private string _documentNumber;

        /// <summary>
        /// انتخاب فیلتر ردیف سفارش خرید
        /// </summary>
        public int? PurchaseOrderRowsFilterId
        {
            get
            {
                return _purchaseOrderRowsFilterId;
            }
            set
            {
                _purchaseOrderRowsFilterId = value;
                NotifyPropertyChanged(nameof(PurchaseOrderRowsFilterId));
            }
        }
        private int? _purchaseOrderRowsFilterId;

        /// <summary>
        /// نام ابزار
        /// </summary>
        public int? ToolId
        {
            get
            {
                return _toolId;
            }
            set
            {
                _toolId = value;
                NotifyPropertyChanged(nameof(ToolId));
            }
        }
        private int? _toolId;

        /// <summary>
        /// ماده اولیه رزرو شده
        /// </summary>
        public int? ReservationProductId
        {
            get
            {
                return _reservationProductId;
            }
            set
            {
                _reservationProductId = value;
                NotifyPropertyChanged(nameof(ReservationProductId));
            }
        }
        private int? _reservationProductId;

        /// <summary>
        /// نمایش ردیف های سفارش تولید که برای آنها تولید مازاد ثبت شده است
        /// </summary>
        public bool ShowOnlyOverProduced
        {
            get
            {
                return _showOnlyOverProduced;
            }
            set
            {
                _showOnlyOverProduced = value;
                NotifyPropertyChanged(nameof(ShowOnlyOverProduced));
            }
        }
        private bool _showOnlyOverProduced;

        /// <summary>
        /// ایجاد گزارش
        /// </summary>
        public DelegateCommand CreateReportCommand
        {
            get
            {
                // Runs CreateReport; whether the command is enabled is decided by CanCreateReport.
                if (_createReportCommand == null) _createReportCommand = new DelegateCommand((param) => CreateReport(), (param) => CanCreateReport());
                return _createReportCommand;
            }
        }
        private DelegateCommand _createReportCommand;

        /// <summary>
        /// افزایش تاریخ تحویل کار
        /// </summary>
        public DelegateCommand IncreaseProductionDateCommand
        {
            get
            {
                // The parameter is either one row model, or anything else, in which case every
                // checked row is shifted; see IncreaseProductionDate.
                if (_increaseProductionDateCommand == null) _increaseProductionDateCommand = new DelegateCommand(param => IncreaseProductionDate(param));
                return _increaseProductionDateCommand;
            }
        }
        private DelegateCommand _increaseProductionDateCommand;

        /// <summary>
        /// کاهش تاریخ تحویل کار
        /// </summary>
        public DelegateCommand DecreaseProductionDateCommand
        {
            get
            {
                if (_decreaseProductionDateCommand == null) _decreaseProductionDateCommand = new DelegateCommand(param => DecreaseProductionDate(param));
                return _decreaseProductionDateCommand;
            }
        }
        private DelegateCommand _decreaseProductionDateCommand;
        #endregion

        #region Outputs
        public ProductionOrderRowsReportViewModel()
        {
        }

        /// <summary>
        /// Result of the last report run; replaced as a whole on each run and read by the exports
        /// and the day-shift commands.
        /// </summary>
        private ObservableCollection<Models.ProductionOrderRowModel> _productionOrderRowModels;
        public ObservableCollection<Models.ProductionOrderRowModel> ProductionOrderRowModels
        {
            get
            {
                return _productionOrderRowModels;
            }
            set
            {
                _productionOrderRowModels = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowModels));
            }
        }

        /// <summary>
        /// Only the predicate list is built synchronously; the query, model wrapping and in-memory
        /// filters run on a worker thread, so the method returns before the report is ready.
        /// </summary>
        public override void CreateReport()
        {
            // Dropping the old list first keeps the previous result off screen while the new query
            // runs; the wait cursor set here is cleared on the dispatcher in both the success and
            // the error path.
            DynamicList = null;
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            StartReport();

            // Each predicate is later applied with its own Where, so they combine with AND; the
            // first one always hides soft-deleted rows.
            List<System.Linq.Expressions.Expression<Func<ERP.Database.ProductionOrderRow, bool>>> expressions = new List<System.Linq.Expressions.Expression<Func<ERP.Database.ProductionOrderRow, bool>>>();
            expressions.Add(x => !x.IsDeleted);
            if (!string.IsNullOrEmpty(DocumentNumber))
            {
                // Matches orders whose document number contains the typed text anywhere. The
                // lambdas refer to the filter properties themselves, so Entity Framework reads
                // their values when the query runs on the worker thread, not at this point.
                var predicate = (System.Linq.Expressions.Expression<Func<ProductionOrderRow, bool>>)(entity => entity.Order.DocumentNumber.Contains(DocumentNumber));
                expressions.Add(predicate);
            }
            // The product, user, tool and customer filters are skipped when IsNullOrZero holds,
            // while the two combo filters below are checked only against null.
            if (!ProductId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductId == ProductId);
            }
            if (!UserId.IsNullOrZero())
            {
                expressions.Add(x => x.Order.UserId == UserId);
            }
            // The chosen id is compared with two ids from app settings; an id that matches neither
            // adds no predicate.
            if (PurchaseOrderRowsFilterId != null)
            {
                // Keeps rows that are not closed and where some non-deleted row of the same order
                // with the same RowNumber is not closed; that sibling set includes the row itself.
                if (PurchaseOrderRowsFilterId == Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PurchaseOrderRowsEditableListFilters:OnlyOpen"))
                {
                    expressions.Add(x => x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) && !x.IsClosed);
                }
                // Keeps closed rows for which no non-deleted row of the same order and RowNumber
                // is still open.
                if (PurchaseOrderRowsFilterId == Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PurchaseOrderRowsEditableListFilters:OnlyClosed"))
                {
                    expressions.Add(x => !x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) && x.IsClosed);
                }
            }
            if (!ToolId.IsNullOrZero())
            {
                expressions.Add(x => x.ToolId == ToolId);
            }
            // Each branch below tests two facts: whether any non-deleted row sharing the order and
            // RowNumber is open, and whether the row itself is closed. An id of 0 matches none of
            // the branches and adds nothing.
            if (OrdersFilterId != null)
            {
                //باز تولیدها / فروش ها
                if (OrdersFilterId != 0 && OrdersFilterId == Core.Models.OrderFilterModel.OpenProductionsOrSales)
                {
                    // Either condition is enough: an open sibling, or the row itself not closed.
                    expressions.Add(x => (x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) || !x.IsClosed));
                }
                //باز تولید ها و فروش ها
                else if (OrdersFilterId != 0 && OrdersFilterId == Core.Models.OrderFilterModel.OpenProductionsAndSales)
                {
                    // Both conditions must hold; since a non-deleted row is its own sibling, an
                    // open row always satisfies the first part.
                    expressions.Add(x => (x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) && !x.IsClosed));
                }
                //باز تولیدها / بسته فروش ها
                else if (OrdersFilterId != 0 && OrdersFilterId == Core.Models.OrderFilterModel.OpenProductions)
                {
                    // Keeps a closed row only while some other row with the same order and
                    // RowNumber is still open, because the row itself cannot be the open one.
                    expressions.Add(x => (x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) && x.IsClosed));
                }
                //باز فروش / بسته تولیدها
                else if (OrdersFilterId != 0 && OrdersFilterId == Core.Models.OrderFilterModel.OpenSales)
                {
                    // Here the row itself is excluded from the sibling check (e.Id != x.Id), so an
                    // open row is kept when every other row with its RowNumber is closed or there
                    // is no other row.
                    expressions.Add(x => !x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber && e.Id != x.Id).Any(y => !y.IsClosed) && !x.IsClosed);
                }
                //همه بسته
                else if (OrdersFilterId != 0 && OrdersFilterId == Core.Models.OrderFilterModel.Closed)
                {
                    // Closed row with no open sibling; this is the same condition as the
                    // OnlyClosed purchase filter.
                    expressions.Add(x => !x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) && x.IsClosed);
                }
            }
            if (!CustomerId.IsNullOrZero())
            {
                expressions.Add(x => x.Order.CustomerId == CustomerId);
            }
            // The order recheck repeats the setters' rule; both bounds on Order.Date are
            // inclusive.
            if (StartDate != null && (EndDate == null || StartDate <= EndDate))
            {
                expressions.Add(x => x.Order.Date >= StartDate);
            }
            if (EndDate != null && (StartDate == null || EndDate >= StartDate))
            {
                expressions.Add(x => x.Order.Date <= EndDate);
            }

            // Filled on the worker thread and handed to the bound property only when complete.
            var productionOrderRowModels = new ObservableCollection<Models.ProductionOrderRowModel>();
            // Exceptions inside the task are caught below and shown in a message box on the UI
            // thread.
            Task.Run(() =>
            {
                try
                {
                // A context of its own, opened with the selected connection string, serves this
                // run and is disposed once the in-memory filters finish.
                using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Eager loads the order with its customer, the routings with their machines,
                    // and the product with its group and customer references.
                    IQueryable<ERP.Database.ProductionOrderRow> databases = dbContext.ProductionOrderRows
                    .Include("Order.Customer")
                    .Include("ProductionOrderRowRoutings")
                    .Include("ProductionOrderRowRoutings.Machine")
                    .Include("Product")
                    .Include("Product.ProductGroup")
                    .Include("Product.ProductCustomerReferences")
                    .Include("Product.ProductCustomerReferences.Customer");

                    #region Reservation Products Filter
                    // Built here, not with the other predicates, because it queries dbContext,
                    // which exists only inside the task.
                    if (!ReservationProductId.IsNullOrZero())
                    {
                        // For each row it finds the first non-deleted row, by lowest RowNumber, of
                        // the same order and JobNumber. It keeps the row if that first row has a
                        // non-deleted reservation for the chosen product, so every row of a job
                        // follows the reservations on its first row.
                        expressions.Add(x => dbContext.ProductionOrderRows
                            .Where(y => y.JobNumber == x.JobNumber && !y.IsDeleted && y.ProductionOrderId == x.ProductionOrderId)
                            .OrderBy(y => y.RowNumber)
                            .FirstOrDefault()
                            .ReservationRows.Any(z => !z.IsDeleted && z.ProductId == ReservationProductId));
                    }
                    #endregion

                    #region Aplying Filters
                    foreach (var exp in expressions)
                    {
                        databases = databases.Where(exp);
                    }
                    #endregion

                    // Entities are loaded without tracking. Rows are sorted newest order date
                    // first, then by document number descending within a date, compared as text.
                    databases = databases.AsNoTracking().OrderByDescending(x => x.Order.Date).ThenByDescending(x => x.Order.DocumentNumber);

                    // Enumerating here runs the query; each entity becomes a model in result
                    // order.
                    foreach (var database in databases)
                    {
                        Models.ProductionOrderRowModel productionOrderRowModel = new Models.ProductionOrderRowModel(database);
                        productionOrderRowModels.Add(productionOrderRowModel);
                    }

                    #region Production Start Filter
                    // Production date filtering runs in memory after the query, because when
                    // DRUtils.IsVelbeNorAvailable is true it compares the model's ProductionStart
                    // rather than an entity column. Every matching row is loaded first, then
                    // discarded here.
                    if (StartProductionDate != null || EndProductionDate != null)
                    {
                        var _productionOrderRowModels = productionOrderRowModels.ToList();
                        // Both branches apply each set bound inclusively; the else branch compares
                        // the entity's stored ProductionDate.
                        if (Domain.Utilities.DRUtils.IsVelbeNorAvailable)
                        {
                            if (StartProductionDate != null)
                                _productionOrderRowModels = _productionOrderRowModels.Where(x => x.ProductionStart >= StartProductionDate).ToList();
                            if (EndProductionDate != null)
                                _productionOrderRowModels = _productionOrderRowModels.Where(x => x.ProductionStart <= EndProductionDate).ToList();
                        }
                        else
                        {
                            if (StartProductionDate != null)
                                _productionOrderRowModels = _productionOrderRowModels.Where(x => x.Entity.ProductionDate >= StartProductionDate).ToList();
                            if (EndProductionDate != null)
                                _productionOrderRowModels = _productionOrderRowModels.Where(x => x.Entity.ProductionDate <= EndProductionDate).ToList();
                        }
                        // The filtered rows replace the collection, keeping their order, so the
                        // following filter and the bound property see only them.
                        productionOrderRowModels = new ObservableCollection<Models.ProductionOrderRowModel>(_productionOrderRowModels.ToList());
                    }
                    #endregion

                    #region Show only over produced fitler
                    // Runs after the production date filter, so both narrow the same set.
                    if (ShowOnlyOverProduced)
                    {
                        var _productionOrderRowModels = productionOrderRowModels.ToList();
                        _productionOrderRowModels = _productionOrderRowModels.Where(x => x.isOverProduced).ToList();
                        productionOrderRowModels = new ObservableCollection<Models.ProductionOrderRowModel>(_productionOrderRowModels.ToList());
                    }
                    #endregion
                }

                // Set before the dispatcher call so the new dynamic list, whose DataContext is
                // this view model, finds the finished rows.
                ProductionOrderRowModels = productionOrderRowModels;
                StopReport();

                // The control is created on the UI thread; raising CanExecuteChanged makes the
                // export commands re-check CanExportExcel and CanExportPdf against the new rows.
                Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    DynamicList = new ProductionOrderRowsReportDynamicList { DataContext = this };
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    ExportPdfCommand.RaiseCanExecuteChanged();
                    System.Windows.Input.Mouse.OverrideCursor = null;
                });
                }
                catch (Exception ex)
                {
                    // On failure the report is stopped, the cursor restored and the exception
                    // message shown; ProductionOrderRowModels keeps the previous run's rows while
                    // DynamicList stays cleared.
                    StopReport();
                    Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        System.Windows.Input.Mouse.OverrideCursor = null;
                        Windw.MessageBox.Show(ex.Message);
                    });
                }
            });
        }

        public override bool CanExportExcel()
        {
            // Excel export is available only after a run that returned at least one row.
            return ProductionOrderRowModels != null && ProductionOrderRowModels.Count > 0;
        }
        public override async void ExportExcel()
        {
            // Opens the export window as a dialog owned by Window, handing it the current rows.
            DynaExportWindow window = new DynaExportWindow(new ProductionOrderRowsReportExportViewModel(ProductionOrderRowModels));
            Core.UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }
        public override bool CanExportPdf()
        {
            // PDF export needs both the client template file on disk and at least one row; with
            // the file absent it stays disabled whatever the rows.
            if (!ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientPdfTemplatesPath() + @"\ProductionOrderRowMachineSpeeds\Model\Body.xml")) return false;
            if (ProductionOrderRowModels == null || !ProductionOrderRowModels.Any()) return false;
            return true;
        }

        #region Date Controls
        /// <summary>
        /// Called with a row model, it moves that row's ProductionDateReport one day later. With
        /// any other parameter it recurses once for each checked row in the current result.
        /// ShouldWarnEnd is also notified so bindings re-read it after the change.
        /// </summary>
        private void IncreaseProductionDate(object param)
        {
            if (param is Models.ProductionOrderRowModel)
            {
                var productionOrderRowModel = param as Models.ProductionOrderRowModel;
                productionOrderRowModel.ProductionDateReport = productionOrderRowModel.ProductionDateReport.AddDays(1);
                productionOrderRowModel.NotifyPropertyChanged(nameof(productionOrderRowModel.ProductionDateReport));
                productionOrderRowModel.NotifyPropertyChanged(nameof(productionOrderRowModel.ShouldWarnEnd));
            }
            else
            {
                // The query is lazy over the live collection; each recursive call receives a row
                // model and so takes the first branch.
                var modelChecked = ProductionOrderRowModels.Where(x => x.IsChecked);
                foreach (var model in modelChecked)
                {
                    IncreaseProductionDate(model);
                }
            }
        }

        /// <summary>
        /// Same dispatch as IncreaseProductionDate, moving dates one day earlier.
        /// </summary>
        private void DecreaseProductionDate(object param)
        {
            if (param is Models.ProductionOrderRowModel)
            {
                var productionOrderRowModel = param as Models.ProductionOrderRowModel;
                productionOrderRowModel.ProductionDateReport = productionOrderRowModel.ProductionDateReport.AddDays(-1);
                productionOrderRowModel.NotifyPropertyChanged(nameof(productionOrderRowModel.ProductionDateReport));
                productionOrderRowModel.NotifyPropertyChanged(nameof(productionOrderRowModel.ShouldWarnEnd));
            }
            else
            {
                var modelChecked = ProductionOrderRowModels.Where(x => x.IsChecked);
                foreach (var model in modelChecked)
                {
                    DecreaseProductionDate(model);
                }
            }
        }
        #endregion

        #region Pdf Export
        public override async void ExportPdf()
        {
            // An indeterminate progress dialog covers the main window while the current rows are
            // exported.
            var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();
            try
            {
                Domain.Components.Exporter.FormatExporter.PdfExporter<ProductionOrderRow> exporter = new Domain.Components.Exporter.FormatExporter.PdfExporter<ProductionOrderRow>
                {
                    DataSource = ProductionOrderRowModels,
                };
                // The template is looked up by the name of its type combo item; FirstOrDefault
                // returns null when none exists, and that value is passed to PdfTemplateModel as
                // is.
                var pdfTemplate = DbContext.PdfTemplates.AsNoTracking().Where(x => x.TypeIdComboBoxItem.Name == "ProductionOrderRowMachineSpeeds").FirstOrDefault();
                Models.PdfTemplateModel pdfTemplateModel = new Models.PdfTemplateModel(pdfTemplate);
                var url = await Domain.Components.Exporter.Exporter.ExportTask(exporter, pdfTemplateModel, null, null, new Progress<int>(), false, true);
                // Process.Start hands the returned url to the operating system to open; the dialog
                // closes only after that.
                Process.Start(url);
                await loader.CloseAsync();
            }
            catch (Exception)
            {
                // On failure the dialog is closed and the exception is not reported further.
                await loader.CloseAsync();
            }
        }
        #endregion
        #endregion
    }
}
