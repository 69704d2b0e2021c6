/*
 * Builds a report of sales order rows from filter values bound to the view and lets the user
 * attach an estimate to each checked row. CreateReport turns the filters into a list of
 * predicates, runs the query on a background task, wraps each row in a SalesOrderRowModel and
 * publishes the list before building the grid on the UI thread. CalculateVa then walks the checked
 * rows of that list and saves an estimate id for each, one row at a time. Both methods share the
 * base class DbContext and the SalesOrderRowModels collection. CalculateVa has nothing to work on
 * until a report has run.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.SalesOrderRowsReports.DynamicLists;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter properties only store values; nothing is queried until CreateReport runs, so changing
    /// a filter does not refresh the loaded rows.
    /// </summary>
    public class SalesOrderRowsEstimatesReportViewModel : BaseReportViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Created on first read with the base Window and then reused; the setter replaces the
        /// instance without raising a change notification.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        private CustomersSearchListViewModel _customersToExcludeSearchListViewModel;
        /// <summary>
        /// A separate instance from CustomersSearchListViewModel, so the exclusion search keeps its
        /// own search text and results.
        /// </summary>
        public CustomersSearchListViewModel CustomersToExcludeSearchListViewModel
        {
            get
            {
                if (_customersToExcludeSearchListViewModel == null)
                {
                    _customersToExcludeSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersToExcludeSearchListViewModel;
            }
            set
            {
                _customersToExcludeSearchListViewModel = value;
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
                }

                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        private ProductsSearchListViewModel _cuttersSearchListViewModel;
        /// <summary>
        /// A product search narrowed to cutters, used to pick the tool that CreateReport filters on
        /// through ToolId.
        /// </summary>
        public ProductsSearchListViewModel CuttersSearchListViewModel
        {
            get
            {
                if (_cuttersSearchListViewModel == null)
                {
                    _cuttersSearchListViewModel = new ProductsSearchListViewModel(Window);

                    // The cutter product type id is read from settings once, when the list is
                    // first built, and is captured by the filter below.
                    int cutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
                    // Added to the default where expressions, so every search on this list keeps
                    // only products whose material has the cutter type.
                    _cuttersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == cutterId);
                }

                return _cuttersSearchListViewModel;
            }
            set
            {
                _cuttersSearchListViewModel = value;
            }
        }

        private IGenericFormatExporter<SalesOrderRow> _selectedFormatExporter;
        public IGenericFormatExporter<SalesOrderRow> SelectedFormatExporter
        {
            get
            {
                // With no choice made, the first exporter in AvailableFormatExporters is used,
                // which is the XLS one.
                if (_selectedFormatExporter == null)
                    _selectedFormatExporter = AvailableFormatExporters.First();

                return _selectedFormatExporter;
            }

            set
            {
                _selectedFormatExporter = value;
                NotifyPropertyChanged(nameof(SelectedFormatExporter));
            }
        }

        private ObservableCollection<IGenericFormatExporter<SalesOrderRow>> _availableFormatExporters;
        public ObservableCollection<IGenericFormatExporter<SalesOrderRow>> AvailableFormatExporters
        {
            get
            {
                if (_availableFormatExporters == null)
                {
                    // Built once in this order, XLS then PDF; the order decides the default picked
                    // by SelectedFormatExporter.
                    _availableFormatExporters = new ObservableCollection<IGenericFormatExporter<SalesOrderRow>>
                    {
                        new XlsExporter<SalesOrderRow>(),
                        new PdfExporter<SalesOrderRow>()
                    };
                }

                return _availableFormatExporters;
            }
        }

        private Dictionary<int, string> _ordersEditableListFilterComboItems;
        public Dictionary<int, string> OrdersEditableListFilterComboItems
        {
            get
            {
                if (_ordersEditableListFilterComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Keeps only non-deleted items of the combo box whose description is
                        // "OrdersEditableListFilters"; the ComboBox navigation is included for
                        // that match.
                        var comboBoxItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrdersEditableListFilters", new List<string> { "ComboBox" });
                        // Each item id maps to its localized name from the resource key; the
                        // dictionary is cached for the life of the view model.
                        _ordersEditableListFilterComboItems = comboBoxItems.Select(x => new { x.Id, NameResourceKey = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.NameResourceKey);
                    }
                }

                return _ordersEditableListFilterComboItems;
            }
        }

        private Dictionary<int, string> _orderTypeComboItems;
        public Dictionary<int, string> OrderTypeComboItems
        {
            get
            {
                if (_orderTypeComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The FoldingCartonBoxes type is left out of the list, because
                        // CreateReport treats a Boxes choice as covering both types.
                        int FoldingCartonBoxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");

                        IEnumerable<ComboBoxItem> comboBoxItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrderTypes" && x.Id != FoldingCartonBoxes, new List<string> { nameof(ComboBox) });
                        _orderTypeComboItems = comboBoxItems.Select(x => new { x.Id, NameResourceKey = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.NameResourceKey);
                    }
                }

                return _orderTypeComboItems;
            }
        }

        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (UserModel userModel = new UserModel())
                    {
                        var users = userModel.GetEntities(x => !x.isDeleted, new List<string> { "Role" });
                        // Non-deleted users mapped id to username; a null username becomes an
                        // empty string so the entry still appears.
                        _userComboItems = users.Select(x => new { Id = x.Id, Name = x.Username ?? "" }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _userComboItems;
            }
        }

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The delegates tie the product picker to ProductId: a pick writes ProductId,
                    // and reading gives 0 when it is null, which CreateReport treats as no product
                    // filter.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel
                    (
                        null,
                        null,
                        null,
                        null,
                        value => ProductId = value,
                        () => ProductId.GetValueOrDefault(),
                        false,
                        true,
                        true,
                        true
                    );
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        private bool _selectAll;
        /// <summary>
        /// Setting it checks or unchecks every loaded row, so a report must have run first, since
        /// SalesOrderRowModels starts out null.
        /// </summary>
        public bool SelectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                _selectAll = value;

                foreach (SalesOrderRowModel row in SalesOrderRowModels)
                {
                    if (value)
                        row.IsChecked = true;
                    else
                        row.IsChecked = false;
                }

                NotifyPropertyChanged(nameof(SelectAll));
                // Raised for the whole collection so bound views refresh the check boxes of the
                // rows.
                NotifyPropertyChanged(nameof(SalesOrderRowModels));
                // Raised so the view asks again whether CalculateVA can run.
                CalculateVACommand.RaiseCanExecuteChanged();
            }
        }

        private int? _productId;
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

        private int? _orderTypeId;
        public int? OrderTypeId
        {
            get
            {
                return _orderTypeId;
            }
            set
            {
                _orderTypeId = value;
                NotifyPropertyChanged("OrderTypeId");
            }
        }

        private int? _userId;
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

        private int? _customerId;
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

        private int? _customerToExcludeId;
        public int? CustomerToExcludeId
        {
            get
            {
                return _customerToExcludeId;
            }
            set
            {
                _customerToExcludeId = value;
                NotifyPropertyChanged(nameof(CustomerToExcludeId));
            }
        }

        private int? _toolId;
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

        private int? _ordersFilterId;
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

        private bool _onlyZeroVA;
        public bool OnlyZeroVA
        {
            get
            {
                return _onlyZeroVA;
            }
            set
            {
                _onlyZeroVA = value;
                NotifyPropertyChanged(nameof(OnlyZeroVA));
            }
        }

        private DateTime? _startDate;
        /// <summary>
        /// The setter keeps StartDate no later than EndDate: a value after EndDate is stored as
        /// null instead. Example: with EndDate on 10 March, setting 15 March leaves StartDate null.
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                _startDate = value == null || EndDate == null || (value != null && EndDate != null && value <= EndDate)
                    ? value
                    : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _endDate;
        /// <summary>
        /// Mirror of StartDate: a value before StartDate is stored as null, so a stored pair is
        /// never inverted.
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                _endDate = value == null || StartDate == null || (value != null && StartDate != null && value >= StartDate)
                    ? value
                    : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        private string _documentNumber;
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

        private bool _shouldSeeDetails;
        public bool ShouldSeeDetails
        {
            get
            {
                return _shouldSeeDetails;
            }
            set
            {
                _shouldSeeDetails = value;
                NotifyPropertyChanged(nameof(ShouldSeeDetails));
            }
        }

        private DelegateCommand _createReportCommand;
        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    // Runs CreateReport; whether it can run is left to CanCreateReport.
                    _createReportCommand = new DelegateCommand(
                        (param) =>
                            CreateReport(),
                        (param) =>
                            CanCreateReport()
                    );
                }

                return _createReportCommand;
            }
        }

        private DelegateCommand _calculateVACommand;
        public DelegateCommand CalculateVACommand
        {
            get
            {
                if (_calculateVACommand == null)
                {
                    // Enabled as soon as rows are loaded, not only when some are checked; running
                    // it with none checked changes nothing.
                    _calculateVACommand = new DelegateCommand(
                        (param) =>
                            CalculateVa(),
                        (param) =>
                            CanCalculateVA()
                    );
                }

                return _calculateVACommand;
            }
        }

        public SalesOrderRowsEstimatesReportViewModel()
        {
        }

        private ObservableCollection<SalesOrderRowModel> _salesOrderRowModels;
        public ObservableCollection<SalesOrderRowModel> SalesOrderRowModels
        {
            get
            {
                return _salesOrderRowModels;
            }
            set
            {
                _salesOrderRowModels = value;
                NotifyPropertyChanged(nameof(SalesOrderRowModels));
            }
        }

        public override void CreateReport()
        {
            // The list is cleared and the wait cursor is set before the query starts. The cursor
            // is reset in a dispatcher callback when the background task ends or fails.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;
            // Called before the query starts, and StopReport is called again on both the success
            // path and the fault path.
            StartReport();

            // Every report drops deleted rows and rows whose customer is flagged to be ignored in
            // statistics. The lambdas below read the filter properties through this instance, so
            // EF evaluates those values when the query runs on the background task, not when each
            // predicate is added.
            List<Expression<Func<SalesOrderRow, bool>>> expressions = new List<Expression<Func<SalesOrderRow, bool>>>
            {
                x => !x.IsDeleted,
                x => !x.Order.Customer.ShouldIgnoreOnStatistics,
            };

            if (!string.IsNullOrEmpty(DocumentNumber))
            {
                // Substring match on the order document number, so "12" also matches "A-3120".
                Expression<Func<SalesOrderRow, bool>> documentNumberFilter = entity => entity.Order.DocumentNumber.Contains(DocumentNumber);
                expressions.Add(documentNumberFilter);
            }

            // A null or zero product id adds no filter.
            if (!ProductId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductId == ProductId);
            }

            if (!OrderTypeId.IsNullOrZero())
            {
                int FoldingCartonBoxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
                int Boxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:Boxes");

                // Picking either Boxes or FoldingCartonBoxes returns rows of both order types; any
                // other type matches only itself.
                if (OrderTypeId == FoldingCartonBoxes || OrderTypeId == Boxes)
                {
                    // Busca Cojines y Cajas
                    expressions.Add(x => x.Order.TypeId == FoldingCartonBoxes || x.Order.TypeId == Boxes); 
                }
                else
                {
                    expressions.Add(x => x.Order.TypeId == OrderTypeId);
                }
            }

            if (!UserId.IsNullOrZero())
            {
                expressions.Add(x => x.Order.UserId == UserId);
            }

            // Customer include and exclude filters are independent; setting both to the same
            // customer returns no rows.
            if (!CustomerId.IsNullOrZero())
            {
                expressions.Add(x => x.Order.CustomerId == CustomerId);
            }

            if (!CustomerToExcludeId.IsNullOrZero())
            {
                expressions.Add(x => x.Order.CustomerId != CustomerToExcludeId);
            }

            // Each option compares the sales row's closed state with whether any non-deleted
            // production row of the same order and row number is still open. A row with no
            // production rows counts as having no open production. An id matching none of the five
            // options adds no filter.
            if (!OrdersFilterId.IsNullOrZero())
            {
                if (OrdersFilterId == OrderFilterModel.OpenProductionsOrSales)
                {
                    // Example: an open production with a closed sales row passes here, but fails
                    // the AndSales filter below.
                    expressions.Add(x => x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) || !x.IsClosed);
                }
                else if (OrdersFilterId == OrderFilterModel.OpenProductionsAndSales)
                {
                    expressions.Add(x => x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) && !x.IsClosed);
                }
                else if (OrdersFilterId == OrderFilterModel.OpenProductions)
                {
                    // Production still open while the sales row itself is already closed.
                    expressions.Add(x => x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) && x.IsClosed);
                }
                else if (OrdersFilterId == OrderFilterModel.OpenSales)
                {
                    expressions.Add(x => !x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) && !x.IsClosed);
                }
                else if (OrdersFilterId == OrderFilterModel.Closed)
                {
                    // Fully finished: no open production row and the sales row closed.
                    expressions.Add(x => !x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) && x.IsClosed);
                }
            }

            if (!ToolId.IsNullOrZero())
            {
                // Processing is the routing material type that marks a tool; NotCutting is the
                // machine mode to skip.
                var typeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                var cuttingModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                // Keeps rows whose product has a non-deleted bill of materials with a component
                // routed on a machine that cuts and that uses ToolId as a processing material.
                expressions.Add(x => x.Product.Boms.Any() && x.Product.Boms.FirstOrDefault(y => !y.IsDeleted).BomComponents.Where(y => y.BomRouting != null && y.BomRouting.Machine.CuttingModeId != cuttingModeId && y.BomRouting.BomRoutingMaterials.Where(z => z.TypeId == typeId && z.ProductId == ToolId).FirstOrDefault() != null).FirstOrDefault() != null);
            }

            // The setters already keep the dates in order, so these checks repeat that rule; both
            // bounds are inclusive on Order.Date.
            if (StartDate != null && ((EndDate != null && StartDate <= EndDate) || EndDate == null))
            {
                expressions.Add(x => x.Order.Date >= StartDate);
            }

            if (EndDate != null && ((StartDate != null && EndDate >= StartDate) || StartDate == null))
            {
                expressions.Add(x => x.Order.Date <= EndDate);
            }

            // Filled on the background thread and only published through SalesOrderRowModels once
            // loading and filtering are done.
            ObservableCollection<SalesOrderRowModel> salesOrderRowModels = new ObservableCollection<SalesOrderRowModel>();
            Task.Run(() =>
            {
                // The order, product, deliveries with their product transaction rows, and estimate
                // are loaded in the same query as each row.
                List<string> IncludesProperties = new List<string> { nameof(SalesOrderRow.Order), nameof(SalesOrderRow.Product), nameof(SalesOrderRow.Deliveries), nameof(SalesOrderRow.Deliveries) + "." + nameof(Delivery.ProductTransactionRows), nameof(SalesOrderRow.Estimate) };
                IQueryable<SalesOrderRow> salesOrderRows = DbContext.SalesOrderRows;

                foreach (string IncludesProperty in IncludesProperties)
                {
                    salesOrderRows = salesOrderRows.Include(IncludesProperty);
                }

                // Each predicate is a separate Where, so all of them must hold for a row to
                // appear.
                foreach (Expression<Func<SalesOrderRow, bool>> Expression in expressions)
                {
                    salesOrderRows = salesOrderRows.Where(Expression);
                }

                // IsElrorio orders by customer code, then by date ascending; other setups list
                // newest orders first, then by document number descending.
                if (CustomizedCode.IsElrorio())
                {
                    salesOrderRows = salesOrderRows.OrderBy(x => x.Order.Customer.Code).ThenBy(x => x.Order.Date);
                }
                else
                {
                    salesOrderRows = salesOrderRows.OrderByDescending(x => x.Order.Date).ThenByDescending(x => x.Order.DocumentNumber);
                }

                // Enumerating here runs the query, on the background thread, using the shared
                // DbContext.
                foreach (SalesOrderRow salesOrderRow in salesOrderRows)
                {
                    SalesOrderRowModel SalesOrderRowModel = new SalesOrderRowModel(salesOrderRow);
                    salesOrderRowModels.Add(SalesOrderRowModel);
                }

                // The zero filter works in memory on the model's AmountVA after every matching row
                // has been loaded, and keeps the query order.
                if (OnlyZeroVA == true)
                {
                    salesOrderRowModels = new ObservableCollection<SalesOrderRowModel>(from x in salesOrderRowModels
                                                                                where x.AmountVA == 0
                                                                                select x);
                }

                // Assigned from the background thread, so the change notification is raised off
                // the UI thread.
                SalesOrderRowModels = salesOrderRowModels;
                StopReport();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The grid is a UI element, so it is built on the dispatcher thread and bound
                    // to this view model.
                    DynamicList = new SalesOrderRowsEstimatesReportDynamicList() { DataContext = this };
                    // Rows now exist, so CalculateVA can become enabled.
                    CalculateVACommand.RaiseCanExecuteChanged();
                    Mouse.OverrideCursor = null;
                });
            }).ContinueWith(task =>
            {
                // Runs only when the task faulted; GetBaseException shows the innermost error
                // rather than the AggregateException wrapper.
                StopReport();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Mouse.OverrideCursor = null;
                    MessageBox.Show(task.Exception.GetBaseException().Message);
                });
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        private bool CanCalculateVA()
        {
            // True once a report has loaded at least one row; checks on rows are not considered.
            return SalesOrderRowModels != null && SalesOrderRowModels.Count > 0;
        }

        /// <summary>
        /// Each checked row is handled and saved on its own, so an error on one row rolls back only
        /// that row's pending changes and the loop moves on to the next.
        /// </summary>
        private void CalculateVa()
        {
            // Copied to a list first, so the rows handled are the ones checked when the command
            // starts.
            List<SalesOrderRowModel> checkedSalesOrderRows = SalesOrderRowModels.Where(x => x.IsChecked).ToList();
            foreach (SalesOrderRowModel model in checkedSalesOrderRows)
            {
                // Read without tracking, so the order is never part of the SaveChanges below.
                var order = DbContext.Orders.Where(x => x.Id == model.Entity.SalesOrderId).AsNoTracking().First();

                // When the product has no bill of materials that is not deleted this is 0, not
                // null, and that 0 is passed on to the estimate builder as it is.
                var bomId = (from x in DbContext.Boms where x.ProductId == model.Entity.ProductId && !x.IsDeleted select x.Id).FirstOrDefault();

                bool isPurchaseFinishedGood = false;
                try
                {
                    ProductionOrderRow productionOrderRow = null;

                    if (order.IsLocked)
                    {
                        // Only locked orders are searched for a production row, matched on the
                        // same order id and row number.
                        productionOrderRow = DbContext.ProductionOrderRows.Where(x => x.ProductionOrderId == order.Id && x.RowNumber == model.Entity.RowNumber && !x.IsDeleted).FirstOrDefault();
                        // The estimate is built for a purchased finished good only when that
                        // production row uses the purchase-finished-good routing mode.
                        isPurchaseFinishedGood = productionOrderRow != null && productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseFinishedGoodId;
                    }

                    // Destination of the first delivery; with no deliveries, or a destination of
                    // 0, null is passed on.
                    int? destinationId = model.Deliveries.Select(x => x.Entity.DestinationId).FirstOrDefault();
                    destinationId = destinationId == 0 ? null : destinationId;

                    decimal price = model.Entity.Price;

                    if (!CustomizedCode.IsPapelera() && !CustomizedCode.IsEmpacar())
                    {
                        if (!model.Entity.ExchangeRateValue.IsNullOrZero())
                        {
                            // Outside the Papelera and Empacar setups the price is converted with
                            // the row's exchange rate, skipped when that rate is zero or absent.
                            // Example: price 120 at rate 1.2 gives 100.
                            price /= model.Entity.ExchangeRateValue;
                        }
                    }

                    int? estimateId = EstimateModel.BuildEstimateAndGetId(
                        isPurchaseFinishedGood,
                        bomId,
                        model.Entity.Quantity,
                        order.CustomerId,
                        order.Date,
                        price,
                        model.Entity.MeasureUnitId,
                        destinationId
                    );

                    // A returned 0 means no estimate was built and nothing is saved for this row.
                    if (estimateId != 0)
                    {
                        model.Entity.EstimateId = estimateId;

                        if (order.IsLocked && productionOrderRow != null)
                        {
                            // The matched production row gets the same estimate id, so both rows
                            // are saved by one SaveChanges.
                            productionOrderRow.EstimateId = estimateId;
                        }

                        DbContext.SaveChanges();
                    }
                }
                catch (Exception ex)
                {
                    // Undoes every pending change on the shared context: added entries are
                    // detached and modified or deleted ones are reset to their original values, so
                    // the next row's SaveChanges does not resend the failed changes.
                    foreach (var entry in DbContext.ChangeTracker.Entries().Where(e => e.State != EntityState.Unchanged && e.State != EntityState.Detached).ToList())
                    {
                        if (entry.State == EntityState.Added)
                        {
                            entry.State = EntityState.Detached;
                        }
                        else
                        {
                            entry.CurrentValues.SetValues(entry.OriginalValues);
                            entry.State = EntityState.Unchanged;
                        }
                    }

                    // Shown once per failing row; the remaining checked rows are still processed.
                    MessageBox.Show(ex.Message);
                }
            }
        }
    }
}
