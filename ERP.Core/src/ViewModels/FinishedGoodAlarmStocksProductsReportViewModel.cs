/*
 * Builds a stock-alarm report over non-deleted products whose material type is
 * ProductGroupProductTypes.FinishedGood, filtered by product, chosen customers, BOM status and a
 * report-filter combo item. CreateReport turns the filters into a list of predicates on the UI
 * thread, then runs _performQuery on a background task. That method loads the products and sums
 * per-product stock from the views database, keeping only products that match the selected
 * threshold rule. The results go into FinishedGoodAlarmStockModels, and a dynamic list is built on
 * the dispatcher. FilterCustomers is kept in step with the CustomerId picker. The remaining
 * commands open orders, purchase orders and deliveries for report rows, or create an order for a
 * product.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.ProductsReports.DynamicList;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.ViewModels.CustomersView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    public class FinishedGoodAlarmStocksProductsReportViewModel :
        BaseReportViewModel<ProductModel, Product>
    {
        #region Commands

        /// <summary>
        /// Created on first access. Its can-execute is CanCreateReport, which also refreshes
        /// AreFiltersValid as a side effect; the ProductId and FiltersComboBoxItemId setters
        /// re-query it.
        /// </summary>
        private DelegateCommand _createReportCommand;
        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    _createReportCommand = new DelegateCommand(
                        param => CreateReport(),
                        param => CanCreateReport()
                    );
                }
                return _createReportCommand;
            }
        }

        /// <summary>
        /// The command parameter must be a boxed int, because a null or non-int parameter makes
        /// .Value throw before OpenOrder runs.
        /// </summary>
        DelegateCommand _openOrderCommand;
        public DelegateCommand OpenOrderCommand
        {
            get
            {
                if (_openOrderCommand == null)
                {
                    _openOrderCommand = new DelegateCommand(
                        param => OpenOrder((param as int?).Value)
                    );
                }
                return _openOrderCommand;
            }
        }

        /// <summary>
        /// Opens the purchase order for corrugated sheets bought against the row's production order
        /// row; the parameter must be a FinishedGoodAlarmStockInnerModel.
        /// </summary>
        DelegateCommand _openCorrugatedSheetPurchaseOrderCommand;
        public DelegateCommand OpenCorrugatedSheetPurchaseOrderCommand
        {
            get
            {
                if (_openCorrugatedSheetPurchaseOrderCommand == null)
                {
                    _openCorrugatedSheetPurchaseOrderCommand = new DelegateCommand(
                        param => OpenPurchaseOrder(param as FinishedGoodAlarmStockInnerModel, ProductGroupProductTypes.CorrugatedSheet)
                    );
                }
                return _openCorrugatedSheetPurchaseOrderCommand;
            }
        }

        /// <summary>
        /// Same lookup as the corrugated-sheet command, but restricted to purchase order rows whose
        /// product type is FinishedGood.
        /// </summary>
        DelegateCommand _openFinishedGoodPurchaseOrderCommand;
        public DelegateCommand OpenFinishedGoodPurchaseOrderCommand
        {
            get
            {
                if (_openFinishedGoodPurchaseOrderCommand == null)
                {
                    _openFinishedGoodPurchaseOrderCommand = new DelegateCommand(
                        param => OpenPurchaseOrder(param as FinishedGoodAlarmStockInnerModel, ProductGroupProductTypes.FinishedGood)
                    );
                }
                return _openFinishedGoodPurchaseOrderCommand;
            }
        }

        /// <summary>
        /// A parameter that is not a SalesOrderRow becomes null through the as cast, and
        /// OpenDeliveries ignores null.
        /// </summary>
        DelegateCommand _openDeliveriesCommand;
        public DelegateCommand OpenDeliveriesCommand
        {
            get
            {
                if (_openDeliveriesCommand == null)
                {
                    _openDeliveriesCommand = new DelegateCommand(
                        param => OpenDeliveries(param as SalesOrderRow)
                   );
                }
                return _openDeliveriesCommand;
            }
        }

        /// <summary>
        /// Expects a boxed int product id, like OpenOrderCommand; CreateOrder then needs a
        /// non-deleted BOM for that product.
        /// </summary>
        DelegateCommand _createOrderCommand;
        public DelegateCommand CreateOrderCommand
        {
            get
            {
                if (_createOrderCommand == null)
                {
                    _createOrderCommand = new DelegateCommand(
                        param => CreateOrder((param as int?).Value)
                    );
                }
                return _createOrderCommand;
            }
        }

        /// <summary>
        /// Uses a direct cast, so a null parameter reaches RemoveCustomerToFilter (which ignores
        /// it), while a non-Customer parameter throws InvalidCastException.
        /// </summary>
        private DelegateCommand _removeCustomerToFilterCommand;
        public DelegateCommand RemoveCustomerToFilterCommand
        {
            get
            {
                if (_removeCustomerToFilterCommand == null)
                {
                    _removeCustomerToFilterCommand = new DelegateCommand(
                        param => RemoveCustomerToFilter((Customer)param)
                    );
                }
                return _removeCustomerToFilterCommand;
            }
        }


        #endregion

        #region Search Controls

        /// <summary>
        /// Product picker for the ProductId filter.
        /// </summary>
        ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                    // The product type is copied into a local so the query expression captures a
                    // plain value.
                    var finishedGood = ProductGroupProductTypes.FinishedGood;
                    // The default where expression is added only once, when the picker is created,
                    // so the search only offers finished-good products.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == finishedGood);
                }
                return _productsSearchListViewModel;
            }
        }

        CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if (_customersDynaSearchListViewModel == null)
                {
                    // Customer picker that feeds CustomerId; adding new customers from it is
                    // switched off.
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    _customersDynaSearchListViewModel.CanAddPermission = false;
                    // The allowed customer ids are read once, on first access, from non-deleted
                    // BOMs whose product has a positive AlarmStock. BOMs changed later are not
                    // reflected until a new view model is created.
                    var customerIds = DbContext.Boms
                    .Where(x => !x.IsDeleted && x.Product.AlarmStock != null && x.Product.AlarmStock > 0)
                    .Select(x => x.CustomerId)
                    .Distinct()
                    .ToList();
                    // The materialised id list is captured in the expression, so the search only
                    // offers customers found above.
                    _customersDynaSearchListViewModel.DefaultWhereExpressions.Add(x => customerIds.Contains(x.Id));
                }
                return _customersDynaSearchListViewModel;
            }
        }


        #endregion

        #region Filters Combo Box Items

        private Dictionary<int, string> _alarmStocksReportFilterComboItems;
        public Dictionary<int, string> AlarmStocksReportFilterComboItems
        {
            get
            {
                if (_alarmStocksReportFilterComboItems == null)
                {
                    // Loads the items of the "AlarmStocksReportFilter" combo box once and keys
                    // each item's localised name by its id. FiltersComboBoxItemId holds one of
                    // these ids.
                    using (var m_model = new ComboBoxItemModel())
                    {
                        _alarmStocksReportFilterComboItems = m_model.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "AlarmStocksReportFilter",
                            new List<string> { nameof(ComboBoxItem.ComboBox) }
                        )
                        .Select(x => new { x.Id, Name = App.Resources.GetByKey(x.NameResourceKey) })
                        .ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _alarmStocksReportFilterComboItems;
            }
        }

        private Dictionary<int, string> _bomStatusComboItems;
        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                if (_bomStatusComboItems == null)
                {
                    // Loaded once; each entry is shown as "Code - Description" and keyed by the
                    // BOM status id that BomStatusId holds.
                    using (var m_model = new BomStatusModel())
                    {
                        _bomStatusComboItems = m_model.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { x.Id, Name = x.Code + " - " + x.Description })
                        .ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _bomStatusComboItems;
            }
        }


        #endregion

        #region Filters

        /// <summary>
        /// Written by CanCreateReport every time the command's can-execute is evaluated, so a
        /// binding sees the latest validity check.
        /// </summary>
        private bool _areFiltersValid;
        public bool AreFiltersValid
        {
            get
            {
                return _areFiltersValid;
            }
            set
            {
                _areFiltersValid = value;
                NotifyPropertyChanged("AreFiltersValid");
            }
        }

        /// <summary>
        /// Customers selected as a report filter. CreateReport matches each product's first
        /// non-deleted BOM customer against these ids.
        /// </summary>
        private ObservableCollection<Customer> _filterCustomers;
        public ObservableCollection<Customer> FilterCustomers
        {
            get
            {
                if (_filterCustomers == null)
                {
                    _filterCustomers = new ObservableCollection<Customer>();
                }
                return _filterCustomers;
            }
            set
            {
                _filterCustomers = value;
                NotifyPropertyChanged("FilterCustomers");
            }
        }

        private int? _customerId;
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            // Picking a customer that is not yet listed adds it through AddCustomerToFilter. That
            // method sets CustomerId back to null and re-enters this setter, where the null check
            // stops the recursion. An id already in the list is not added twice.
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
                if (CustomerId != null && !FilterCustomers.Any(x => x.Id == CustomerId.Value))
                {
                    AddCustomerToFilter((int)CustomerId);
                }
            }
        }


        private int? _productId;
        public int? ProductId
        {
            get
            {
                return _productId;
            }
            // Either a product or a filter item is enough to make the report valid, so changing
            // this re-evaluates the create command.
            set
            {
                _productId = value;
                CreateReportCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("ProductId");
            }
        }


        private int? _bomStatusId;
        public int? BomStatusId
        {
            get
            {
                return _bomStatusId;
            }
            // BOM status does not affect CanCreateReport, so only property change is raised here.
            set
            {
                _bomStatusId = value;
                NotifyPropertyChanged("BomStatusId");
            }
        }

        private int? _filtersComboBoxItemId;
        public int? FiltersComboBoxItemId
        {
            get
            {
                return _filtersComboBoxItemId;
            }
            // One of the four setting-based filter ids decides both the pre-filter in CreateReport
            // and the threshold test in _performQuery. Any other value keeps every product
            // returned by the query.
            set
            {
                _filtersComboBoxItemId = value;
                CreateReportCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("FiltersComboBoxItemId");
            }
        }

        #endregion

        #region View Model Properties

        /// <summary>
        /// Assigned from the background task in CreateReport and then used as the DataContext of
        /// the dynamic list.
        /// </summary>
        private ObservableCollection<FinishedGoodAlarmStockModel> _finishedGoodAlarmStockModels;
        public ObservableCollection<FinishedGoodAlarmStockModel> FinishedGoodAlarmStockModels
        {
            get
            {
                return _finishedGoodAlarmStockModels;
            }
            set
            {
                _finishedGoodAlarmStockModels = value;
                NotifyPropertyChanged("FinishedGoodAlarmStockModels");
            }
        }

        /// <summary>
        /// Passed as the data source to the Excel export view model.
        /// </summary>
        private ObservableCollection<ProductModel> _productModels;
        public ObservableCollection<ProductModel> ProductModels
        {
            get
            {
                return _productModels;
            }
            set
            {
                _productModels = value;
                NotifyPropertyChanged("ProductModels");
            }
        }


        #endregion

        #region Constructor

        public FinishedGoodAlarmStocksProductsReportViewModel()
        {
            // The filter starts at the UnderStockHandled item id from settings. It is assigned
            // through the field, so no notification or can-execute refresh happens during
            // construction.
            _filtersComboBoxItemId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:UnderStockHandled");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the customer by id from the shared DbContext and appends it. CustomerId is then
        /// cleared, and the search selection after it, so the picker is ready for the next
        /// customer.
        /// </summary>
        public void AddCustomerToFilter(int customerId)
        {
            FilterCustomers.Add(DbContext.Customers.FirstOrDefault(x => x.Id == customerId));
            CustomerId = null;
            CustomersDynaSearchListViewModel.ClearSelection();
        }

        /// <summary>
        /// Removes the given instance from the list; null is ignored.
        /// </summary>
        public void RemoveCustomerToFilter(Customer customer)
        {
            if (customer != null)
            {
                FilterCustomers.Remove(customer);
            }
        }

        /// <summary>
        /// Opens the order editor for the given order id, using a model loaded through a
        /// short-lived context that is disposed once OpenOrderEdit returns.
        /// </summary>
        public void OpenOrder(int orderId)
        {
            using (var m_dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                OrdersEditableListViewModel.OpenOrderEdit(null, new OrderModel(orderId, m_dbContext));
            }
        }

        public void CreateOrder(int productId)
        {
            using (var m_dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First throws InvalidOperationException if the product has no non-deleted BOM.
                // With several BOMs, the one picked depends on the database's unordered result.
                var bomId = m_dbContext.Boms.Where(x => x.ProductId == productId && !x.IsDeleted).First().Id;
                // The order model is built from the BOM and shown maximised in the add window.
                var orderModel = BomModel.CreateOrder(bomId, m_dbContext);
                var window = new AddWindow(new CasesOrderAdd(null, orderModel)) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
                WindowsManager.OpenWindow(window, "Orders.OrderAdd.Title.Label");
            }
        }

        /// <summary>
        /// Finds the purchase order bought for the inner model's production order row, restricted
        /// to rows whose product has the given product type. innerModel and its ProductionOrderRow
        /// must be non-null.
        /// </summary>
        public void OpenPurchaseOrder(FinishedGoodAlarmStockInnerModel innerModel, int productType)
        {
            using (var m_dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Purchase orders are sorted by DocumentDate, then Id, and the last one is taken.
                // For example, two orders on the same date with ids 10 and 12 open order 12. At
                // least one matching non-deleted row is required, because reading Id from a null
                // LastOrDefault throws.
                var purcahseOrderId = m_dbContext.PurchaseOrderRows
                    .Where(x => x.Product.ProductGroup.Material.ProductTypeId == productType && x.ProductionOrderRowId == innerModel.ProductionOrderRow.Id && !x.IsDeleted)
                    .Select(x => x.PurchaseOrder)
                    .OrderBy(x => x.DocumentDate)
                    .ThenBy(x => x.Id)
                    .ToList()
                    .LastOrDefault()
                    .Id;
                WindowsManager.OpenWindow(new EditWindow(new PurchaseOrderEdit(null, purcahseOrderId), false), Properties.Resources.PurchaseOrders_PurchaseOrderEdit_Title_Label);
            }
        }

        private void OpenDeliveries(SalesOrderRow salesOrderRow)
        {
            if (salesOrderRow == null)
            {
                return;
            }
            using (var m_dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Hands the sales order row id to the order-rows list view model, which shows its
                // deliveries with this view model's Window as owner.
                OrderRowsViews.OrderRowsViewListViewModel.OpenDeliveries(salesOrderRow.Id, m_dbContext, Window);
            }
        }

        public override bool CanCreateReport()
        {
            // A report needs a non-zero filter item or a non-zero product. For example, with
            // ProductId null and FiltersComboBoxItemId 0 the command is disabled; setting either
            // to a real id enables it, as long as the base check also passes.
            AreFiltersValid = !MathExtensions.IsNullOrZero(FiltersComboBoxItemId)
            || !MathExtensions.IsNullOrZero(ProductId);
            return base.CanCreateReport()
             && AreFiltersValid;
        }

        /// <summary>
        /// Runs on the background task started by CreateReport. Every predicate is applied with
        /// Where, so they combine as AND over products that also load their ProductGroup. For each
        /// product it then queries the views database separately, so run time grows with the number
        /// of products.
        /// </summary>
        private IEnumerable<FinishedGoodAlarmStockModel> _performQuery(Database.ErpDatabaseContainer dbContext, List<Expression<Func<Product, bool>>> expressions)
        {
            // The four ids are read from settings on each run; FiltersComboBoxItemId is compared
            // against them to choose the threshold rule below.
            var underStockHandled = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:UnderStockHandled");
            var underAlarmStock = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:UnderAlarmStock");
            var underMinimumStock = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:UnderMinimumStock");
            var unavailable = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:Unavailable");
            var includeStrings = new List<string>
            {
                nameof(Product.ProductGroup)
            };
            IQueryable<Product> query = dbContext.Products;
            foreach (var includeString in includeStrings)
            {
                query = query.Include(includeString);
            }
            foreach (var expression in expressions)
            {
                query = query.Where(expression);
            }
            try
            {
                using (var viewsDbContext = new ERP.Database.Views.ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                {
                    // The per-product view queries get 100 seconds each, while the product query
                    // itself uses the 300-second timeout set in CreateReport.
                    viewsDbContext.Database.CommandTimeout = 100;
                    var products = query
                    .ToList();
                    var finishedGoodModels = new List<FinishedGoodAlarmStockModel>();
                    foreach (var product in products)
                    {
                        // Keeps order rows that still have free stock (CurrentStock minus
                        // QualityStock above zero) or whose production order row is not closed;
                        // the second case can bring in rows with zero or negative free stock.
                        var orderRowItems = viewsDbContext
                                            .OrderRowsEditableList
                                            .Where(x => x.ProductId == product.Id
                                             && (x.CurrentStock != null
                                             && x.CurrentStock - x.QualityStock > 0
                                             || !x.ProductionOrderRowIsClosed.Value))
                                            .Select(x => new { CustomerName = x.CustomerName1, Stock = x.CurrentStock - x.QualityStock }).ToList();

                        // The customer comes from the first order row. When that is missing or
                        // blank, it falls back to the first BOM row in the views database, and
                        // stays null if there is none.
                        var customerName = orderRowItems.Select(x => x.CustomerName).FirstOrDefault();
                        if (string.IsNullOrWhiteSpace(customerName))
                        {
                            var bomItems = viewsDbContext
                                               .BomsEditableList
                                               .Where(x => x.ProductId == product.Id);
                            customerName = bomItems.Select(x => x.CustomerName1).FirstOrDefault();
                        }
                        // Free stock is summed with nulls counted as zero, and an empty list gives
                        // 0. For example, a row with 10-2=8 plus an open production row with
                        // 3-5=-2 gives a stock of 6.
                        var stock = orderRowItems.Select(x => x.Stock ?? (decimal)0).DefaultIfEmpty((decimal)0).Sum();
                        // Unavailable keeps products whose summed stock is zero or below.
                        if (!FiltersComboBoxItemId.IsNullOrZero() && FiltersComboBoxItemId == unavailable)
                        {
                            if (stock <= 0)
                            {
                                finishedGoodModels.Add(new FinishedGoodAlarmStockModel(product, customerName, stock));
                            }
                        }
                        else if (!FiltersComboBoxItemId.IsNullOrZero() && FiltersComboBoxItemId == underMinimumStock)
                        {
                            // Keeps the product only when a minimum stock is set and lies above
                            // the summed stock; for example, MinimumStock 10 with stock 6 is kept.
                            if (product.MinimumStock != null && product.MinimumStock > stock)
                            {
                                finishedGoodModels.Add(new FinishedGoodAlarmStockModel(product, customerName, stock));
                            }
                        }
                        else if (!FiltersComboBoxItemId.IsNullOrZero() && FiltersComboBoxItemId == underAlarmStock)
                        {
                            // Same rule against AlarmStock; with AlarmStock 5 and stock 6 the
                            // product is dropped.
                            if (product.AlarmStock != null && product.AlarmStock > stock)
                            {
                                finishedGoodModels.Add(new FinishedGoodAlarmStockModel(product, customerName, stock));
                            }
                        }
                        else
                        {
                            // UnderStockHandled, no filter, or any other id keeps every product;
                            // for UnderStockHandled the threshold pre-filter in CreateReport has
                            // already narrowed the set.
                            finishedGoodModels.Add(new FinishedGoodAlarmStockModel(product, customerName, stock));
                        }
                    }
                    return new ObservableCollection<FinishedGoodAlarmStockModel>(finishedGoodModels);
                }
            }
            catch (Exception)
            {
                // Any failure returns null. The ObservableCollection constructor in CreateReport
                // then throws ArgumentNullException, so the task's faulted continuation reports
                // it.
                IsLoading = false;
                return null;
            }
        }

        public override void CreateReport()
        {
            // The previous list is dropped before the new run starts.
            DynamicList = null;
            // The wait cursor is cleared on the dispatcher after the query finishes or fails.
            Mouse.OverrideCursor = Cursors.Wait;
            StartReport();
            // The filter predicates are built here on the UI thread. Property reads inside them,
            // such as ProductId and BomStatusId, are captured through this instance and read when
            // the query executes on the background task.
            var finishedGood = ProductGroupProductTypes.FinishedGood;
            var expressions = new List<Expression<Func<Product, bool>>>();
            expressions.Add(x => !x.IsDeleted);
            expressions.Add(x => x.ProductGroup.Material.ProductTypeId == finishedGood);
            if (!MathExtensions.IsNullOrZero(ProductId))
            {
                expressions.Add(x => x.Id == ProductId);
            }
            #region Query
            // Only the first non-deleted BOM of each product is matched against the chosen
            // customers. The Any check makes sure such a BOM exists.
            if (FilterCustomers.Any())
            {
                var customerIds = FilterCustomers.Select(x => (int?)x.Id);
                expressions.Add(x => x.Boms.Any(b => !b.IsDeleted) && customerIds.Contains(x.Boms.FirstOrDefault(b => !b.IsDeleted).CustomerId));
            }

            // The threshold pre-filters below run in the database, so per-product stock queries
            // are only made for products that have the threshold the chosen filter compares
            // against. UnderStockHandled and Unavailable accept products with either a positive
            // minimum or a positive alarm stock.
            if (!MathExtensions.IsNullOrZero(FiltersComboBoxItemId) && FiltersComboBoxItemId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:UnderStockHandled"))
            {
                expressions.Add(x => (x.MinimumStock != null && x.MinimumStock > 0) || (x.AlarmStock != null && x.AlarmStock > 0));
            }
            if (!MathExtensions.IsNullOrZero(FiltersComboBoxItemId) && FiltersComboBoxItemId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:Unavailable"))
            {
                expressions.Add(x => (x.MinimumStock != null && x.MinimumStock > 0) || (x.AlarmStock != null && x.AlarmStock > 0));
            }
            // Under-minimum and under-alarm runs need the matching threshold to be positive, and
            // _performQuery then compares it with the summed stock.
            if (!MathExtensions.IsNullOrZero(FiltersComboBoxItemId) && FiltersComboBoxItemId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:UnderMinimumStock"))
            {
                expressions.Add(x => (x.MinimumStock != null && x.MinimumStock > 0));
            }
            if (!MathExtensions.IsNullOrZero(FiltersComboBoxItemId) && FiltersComboBoxItemId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AlarmStocksReportFilter:UnderAlarmStock"))
            {
                expressions.Add(x => (x.AlarmStock != null && x.AlarmStock > 0));
            }
            // Like the customer filter, the status test uses the BomDetail of the first
            // non-deleted BOM.
            if (!MathExtensions.IsNullOrZero(BomStatusId))
            {
                expressions.Add(x => x.Boms.Any(b => !b.IsDeleted) && x.Boms.FirstOrDefault(b => !b.IsDeleted).BomDetail.BomStatusId == BomStatusId);
            }
            // The ERP context is created inside the task and disposed when it finishes.
            // FinishedGoodAlarmStockModels is assigned from this background thread, and only the
            // dynamic list and command refreshes are marshalled to the dispatcher.
            Task.Run(() =>
            {
                using (var m_dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    m_dbContext.Database.CommandTimeout = 300;
                    FinishedGoodAlarmStockModels = new ObservableCollection<FinishedGoodAlarmStockModel>(_performQuery(m_dbContext, expressions));
                    StopReport();
                    // _performHasRows is not awaited, so the dynamic list can be built while
                    // models are still being updated, and its exceptions do not reach the faulted
                    // continuation below.
                    _performHasRows();
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        DynamicList = new FinishedGoodAlarmStocksReportDynamicList { DataContext = FinishedGoodAlarmStockModels };
                        ExportExcelCommand.RaiseCanExecuteChanged();
                        ExportPdfCommand.RaiseCanExecuteChanged();
                        Mouse.OverrideCursor = null;
                    }
                    );
                }
            }
            ).ContinueWith(t =>
            {
                // Runs only when the task faults: it ends the report state, clears the cursor and
                // shows the innermost exception message in the snackbar.
                StopReport();
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    Mouse.OverrideCursor = null;
                    MainWindow.Snackbar.MessageQueue.Enqueue(t.Exception?.GetBaseException().Message);
                });
            }, TaskContinuationOptions.OnlyOnFaulted);
            #endregion Query
        }

        /// <summary>
        /// Awaits ProductionOrderRowHasRows for each model in turn, passing the model's own
        /// product, over whatever collection FinishedGoodAlarmStockModels holds at the time.
        /// </summary>
        private async Task _performHasRows()
        {
            foreach (var model in FinishedGoodAlarmStockModels)
            {
                await model.ProductionOrderRowHasRows(model.Product);
            }
        }

        #endregion

        #region Exports

        public override bool CanExportExcel()
        {
            // Excel export is reported as unavailable for this report whatever rows it holds.
            return false;
        }

        /// <summary>
        /// Wraps ProductModels in the alarm-stock export view model and opens the export window as
        /// a dialog owned by this view model's Window.
        /// </summary>
        public async override void ExportExcel()
        {
            using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var exportViewModel = new AlarmStocksProductsReportExportViewModel(ProductModels);
                DynaExportWindow exportWindow = new DynaExportWindow(exportViewModel);
                WindowsManager.OpenWindowDialog(exportWindow, Window, "EXPORT EXCEL");
            }
        }
        #endregion
    }
}
