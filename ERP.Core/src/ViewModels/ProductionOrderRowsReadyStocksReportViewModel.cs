/*
 * Builds a report of production order rows that still hold ready stock, filtered by the criteria a
 * user sets on this view model. CreateReport turns each filled-in criterion into a LINQ predicate
 * and runs all of them as one query on a background task. Each matching row is wrapped in a
 * ProductionOrderRowModel and filtered again in memory on stock, sales order and produced
 * quantity. The rows are then sorted, StockMQ is summed per order type, and the list is handed to
 * a dynamic list control on the UI thread. Lookup dictionaries and search view models are built
 * lazily on first get and then cached, and the finished list feeds the Excel export.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductionOrderRowsReports.DynamicLists;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Report view model over ProductionOrderRow entities. Each filter property raises change
    /// notification so the filter controls can bind to it.
    /// </summary>
    internal class ProductionOrderRowsReadyStocksReportViewModel : BaseReportViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Created on first read and passed the current Window. The setter can replace it
                // later.
                if (_customersSearchListViewModel is null)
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

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // Built lazily with the current Window, like the customers search list. An
                // assigned value replaces the cached instance.
                if (_productsSearchListViewModel is null)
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

        private ToolsSearchListViewModel _toolsSearchListViewModel;
        public ToolsSearchListViewModel ToolsSearchListViewModel
        {
            get
            {
                // Built lazily with the current Window. An assigned value replaces the cached
                // instance.
                if (_toolsSearchListViewModel is null)
                {
                    _toolsSearchListViewModel = new ToolsSearchListViewModel(Window);
                }
                return _toolsSearchListViewModel;

            }
            set
            {
                _toolsSearchListViewModel = value;
            }
        }

        private ProductsDynaSearchListViewModel _cuttersSearchListViewModel;
        public ProductsDynaSearchListViewModel CuttersSearchListViewModel
        {
            get
            {
                // Has no setter, so the instance built on first read is kept for the life of the
                // view model.
                if (_cuttersSearchListViewModel is null)
                {
                    _cuttersSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    // The product type id for cutters comes from application settings and is read
                    // only once, when the list is first built.
                    var cutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
                    // Added as a default condition so this search list only offers products whose
                    // ProductTypeId equals the configured cutter type.
                    _cuttersSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == cutterId);
                }
                return _cuttersSearchListViewModel;

            }
        }

        private Dictionary<int, string> _orderTypeComboItems;
        public Dictionary<int, string> OrderTypeComboItems
        {
            get
            {
                // Queried only on first read. Later reads return the cached dictionary, so combo
                // box items added afterwards are not picked up.
                if (_orderTypeComboItems is null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The folding carton boxes order type is left out of the choices.
                        // CreateReport treats a Boxes selection as covering both box types, so one
                        // entry is enough.
                        var FoldingCartonBoxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
                        // Keeps non-deleted items of the OrderTypes combo box, keyed by Id, with
                        // display names resolved from resource keys. ToDictionary would throw if
                        // two items shared an Id.
                        _orderTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted &&
                                                                                 x.ComboBox.Description == "OrderTypes" && x.Id != FoldingCartonBoxes,
                                                                                 new List<string>
                                                                                 {
                                                                                     "ComboBox",
                                                                                 })
                                                                                            .Select(x => new { x.Id, Name = App.Resources.GetByKey(x.NameResourceKey) })
                                                                                             .ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _orderTypeComboItems;

            }
        }

        private Dictionary<int, string> _productionOrderRowsEditableListFilterComboItems;
        public Dictionary<int, string> ProductionOrderRowsEditableListFilterComboItems
        {
            get
            {
                if (_productionOrderRowsEditableListFilterComboItems is null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Reads the PurchaseOrderRowsEditableListFilters combo box. CreateReport
                        // compares the chosen id against that box's OnlyOpen and OnlyClosed ids
                        // from settings.
                        _productionOrderRowsEditableListFilterComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted &&
                                                                                 x.ComboBox.Description == "PurchaseOrderRowsEditableListFilters",
                                                                                 new List<string>
                                                                                 {
                                                                                     "ComboBox",
                                                                                 })
                                                                                            .Select(x => new { x.Id, Name = App.Resources.GetByKey(x.NameResourceKey) })
                                                                                             .ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _productionOrderRowsEditableListFilterComboItems;

            }
        }

        private Dictionary<int, string> _salesOrderRowsEditableListFilterComboItems;
        public Dictionary<int, string> SalesOrderRowsEditableListFilterComboItems
        {
            get
            {
                if (_salesOrderRowsEditableListFilterComboItems is null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Runs the same query as the production order rows filter list but caches
                        // a separate dictionary. The chosen id is matched against the same
                        // OnlyOpen and OnlyClosed settings, applied to sales order rows.
                        _salesOrderRowsEditableListFilterComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted &&
                                                                                 x.ComboBox.Description == "PurchaseOrderRowsEditableListFilters",
                                                                                 new List<string>
                                                                                 {
                                                                                     "ComboBox",
                                                                                 })
                                                                                            .Select(x => new { x.Id, Name = App.Resources.GetByKey(x.NameResourceKey) })
                                                                                             .ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _salesOrderRowsEditableListFilterComboItems;

            }
        }

        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems is null)
                {
                    using (UserModel userModel = new UserModel())
                    {
                        // Lists every non-deleted user by Id. A null Username becomes an empty
                        // string so each entry has a display name.
                        _userComboItems = userModel.GetEntities(x => !x.isDeleted,
                                                                                 new List<string>
                                                                                 {
                                                                                     "Role",
                                                                                 })
                                                                                            .Select(x => new { x.Id, Name = x.Username ?? "" })
                                                                                             .ToDictionary(x => x.Id, x => x.Name);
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
                if (_productGroupsProductCategoriesViewModel is null)
                {
                    // The two delegates tie the product group and category picker to ProductId: a
                    // selection writes ProductId, and the picker reads it back, getting 0 while it
                    // is null.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(null,
                                                                                                           null,
                                                                                                           null,
                                                                                                           null,
                                                                                                           (value) => ProductId = value,
                                                                                                           () => ProductId ?? 0,
                                                                                                           false,
                                                                                                           true,
                                                                                                           true,
                                                                                                           true);
                }
                return _productGroupsProductCategoriesViewModel;

            }
        }

        private int? _orderTypeId;
        public int? OrderTypeId
        {
            get
            {
                // Compared with the configured Boxes, FoldingCartonBoxes and Sheets ids in
                // CreateReport.
                return _orderTypeId;
            }
            set
            {
                _orderTypeId = value;
                NotifyPropertyChanged(nameof(OrderTypeId));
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

        private decimal _weightKG;
        public decimal WeightKG
        {
            get
            {
                return _weightKG;
            }
            set
            {
                _weightKG = value;
                NotifyPropertyChanged(nameof(WeightKG));
            }
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // Keeps StartDate no later than EndDate. A comparison with null is false, so the
                // explicit null check lets any value through while EndDate is empty. For example,
                // with EndDate on 10 March, setting 12 March stores null instead.
                if (value <= EndDate || EndDate is null)
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }
                NotifyPropertyChanged(nameof(StartDate));

            }
        }

        private DateTime? _endDate;

        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // Mirror of the StartDate rule: a value earlier than StartDate is stored as null,
                // and any value is accepted while StartDate is empty.
                if (value >= StartDate || StartDate is null)
                {
                    _endDate = value;
                }
                else
                {
                    _endDate = null;
                }
                NotifyPropertyChanged(nameof(EndDate));

            }
        }

        private DateTime? _startProductionDate;
        public DateTime? StartProductionDate
        {
            get
            {
                return _startProductionDate;
            }
            set
            {
                // Same ordering rule as StartDate, applied to the production date range used by
                // the transformation transaction filters.
                if (value <= EndProductionDate || EndProductionDate is null)
                {
                    _startProductionDate = value;
                }
                else
                {
                    _startProductionDate = null;
                }
                NotifyPropertyChanged(nameof(StartProductionDate));

            }
        }

        private DateTime? _endProductionDate;

        public DateTime? EndProductionDate
        {
            get
            {
                return _endProductionDate;
            }
            set
            {
                // A value earlier than StartProductionDate is stored as null, so the production
                // range can never be inverted.
                if (value >= StartProductionDate || StartProductionDate is null)
                {
                    _endProductionDate = value;
                }
                else
                {
                    _endProductionDate = null;
                }
                NotifyPropertyChanged(nameof(EndProductionDate));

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

        private int? _productionOrderRowsFilterId;
        public int? ProductionOrderRowsFilterId
        {
            get
            {
                return _productionOrderRowsFilterId;
            }
            set
            {
                _productionOrderRowsFilterId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowsFilterId));
            }
        }

        private int? _salesOrderRowsFilterId;
        public int? SalesOrderRowsFilterId
        {
            get
            {
                return _salesOrderRowsFilterId;
            }
            set
            {
                _salesOrderRowsFilterId = value;
                NotifyPropertyChanged(nameof(SalesOrderRowsFilterId));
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

        /// <summary>
        /// These three order type ids are read from settings when the view model is created. They
        /// drive both the order type filter and the BoxesMQ and SheetsMQ totals.
        /// </summary>
        public int FoldingCartonBoxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
        public int Boxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:Boxes");
        public int Sheets = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:Sheets");

        private decimal _sheetsMQ;
        public decimal SheetsMQ
        {
            get
            {
                return _sheetsMQ;
            }
            set
            {
                _sheetsMQ = value;
                NotifyPropertyChanged(nameof(SheetsMQ));
            }
        }

        private decimal _boxesMQ;
        public decimal BoxesMQ
        {
            get
            {
                return _boxesMQ;
            }
            set
            {
                _boxesMQ = value;
                NotifyPropertyChanged(nameof(BoxesMQ));
            }
        }

        private DelegateCommand _createReportCommand;

        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand is null)
                {
                    // Created once. Executing it runs CreateReport, and CanCreateReport decides
                    // whether it is enabled.
                    _createReportCommand = new DelegateCommand(param => CreateReport(), param => CanCreateReport());
                }
                return _createReportCommand;
            }
        }

        public ProductionOrderRowsReadyStocksReportViewModel() : base()
        {
            // Defaults the production range to start today. Because EndProductionDate is still
            // null, the setter accepts it, so a report run without changing it only keeps rows
            // whose earliest transformation date is today or later.
            StartProductionDate = DateTime.Today;
            using (ErpDatabaseContainer entities = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Looks up the functionality record by the filter control's full type name.
                // FirstOrDefault leaves it null if no record matches.
                CustomTableApplicationFunctionality = entities.TablesApplicationFunctionalities.Where(x => x.UserControlFullName == "ERP.Core.UserControls.ProductionOrderRowsReports.Filters.ProductionOrderRowsReadyStocksReportFilter").FirstOrDefault();
            }
        }

        private ObservableCollection<ProductionOrderRowModel> _productionOrderRowModels;
        public ObservableCollection<ProductionOrderRowModel> ProductionOrderRowModels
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

        public override void CreateReport()
        {
            // Clears the previous list before the new run and shows a wait cursor. The cursor is
            // reset only from the dispatcher callbacks at the end of the task.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;
            StartReport();
            // Every predicate in this list is applied with Where, so a row must satisfy all of
            // them. The lambdas capture this view model, so the filter values are read when the
            // query is translated inside the background task.
            var expressions = new List<Expression<Func<ProductionOrderRow, bool>>>();
            expressions.Add(x => !x.IsDeleted);
            if (!string.IsNullOrEmpty(DocumentNumber))
            {
                // Contains matches any document number that includes the typed text, not only
                // exact matches.
                Expression<Func<ProductionOrderRow, bool>> expression = entity => entity.Order.DocumentNumber.Contains(DocumentNumber);
                expressions.Add(expression);
            }

            // IsNullOrZero makes both null and 0 mean that no product filter applies.
            if (!ProductId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductId == ProductId);
            }

            // Picking either box type matches orders of both types. For example, with OrderTypeId
            // equal to Boxes, orders typed Boxes or FoldingCartonBoxes are kept. Any other
            // non-null id must match exactly.
            if (OrderTypeId == FoldingCartonBoxes || OrderTypeId == Boxes)
            {
                expressions.Add(x => x.Order.TypeId == FoldingCartonBoxes || x.Order.TypeId == Boxes);
            }
            else if (OrderTypeId is not null)
            {
                expressions.Add(x => x.Order.TypeId == OrderTypeId);
            }

            if (!UserId.IsNullOrZero())
            {
                expressions.Add(x => x.Order.UserId == UserId);
            }

            // The filter ids are read from settings on each run. OnlyOpen keeps rows that are not
            // closed, OnlyClosed keeps closed rows, and any other id or null adds no condition.
            if (ProductionOrderRowsFilterId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PurchaseOrderRowsEditableListFilters:OnlyOpen"))
            {
                expressions.Add(x => !x.IsClosed);
            }

            if (ProductionOrderRowsFilterId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PurchaseOrderRowsEditableListFilters:OnlyClosed"))
            {
                expressions.Add(x => x.IsClosed);
            }

            if (SalesOrderRowsFilterId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PurchaseOrderRowsEditableListFilters:OnlyOpen"))
            {
                // Sales order rows are paired with this production row by RowNumber within the
                // same order, ignoring deleted ones. OnlyOpen drops the row if any paired sales
                // row is closed, so a row with no paired sales row still passes.
                expressions.Add(x => !x.Order.SalesOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => y.IsClosed == true));
            }

            if (SalesOrderRowsFilterId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PurchaseOrderRowsEditableListFilters:OnlyClosed"))
            {
                // OnlyClosed drops the row if any paired sales row is still open. A row with no
                // paired sales row passes here too, because Any over an empty set is false.
                expressions.Add(x => !x.Order.SalesOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => y.IsClosed == false));
            }

            if (!ToolId.IsNullOrZero())
            {
                // Restricts the rows to the chosen tool.
                expressions.Add(x => x.ToolId == ToolId && !x.IsDeleted);
            }

            if (!CustomerId.IsNullOrZero())
            {
                expressions.Add(x => x.Order.CustomerId == CustomerId);
            }
            // Order date range. The setters keep the dates ordered, and a comparison with a null
            // date is false, so each bound is added only when its own date is set. For example,
            // StartDate on 1 January with no EndDate adds only the lower bound.
            if (StartDate is not null ||
               EndDate is not null)
            {
                if (
                        StartDate <= EndDate ||
                        StartDate is not null && EndDate is null
                    )
                {
                    expressions.Add(x => x.Order.Date >= StartDate);
                }

                if (
                        EndDate >= StartDate ||
                        EndDate is not null && StartDate is null
                    )
                {
                    expressions.Add(x => x.Order.Date <= EndDate);
                }
            }

            // Rows are limited by the signed-in person. A sales agent sees only customers where
            // they are the first or second agent, and a commercial only customers where they fill
            // any of the three commercial slots. Other kinds of person get no extra condition.
            AuthenticationEntityModel authenticationEntityModel = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity());

            SalesAgent agent = authenticationEntityModel.PersonalInformationsEntity as SalesAgent;
            if (agent is not null)
            {
                expressions.Add(x => x.Order.Customer.SalesAgentId == agent.Id || x.Order.Customer.SalesAgent2Id == agent.Id);
            }

            Commercial commercial = authenticationEntityModel.PersonalInformationsEntity as Commercial;
            if (commercial is not null)
            {
                expressions.Add(x => x.Order.Customer.CommercialId == commercial.Id || x.Order.Customer.Commercial2Id == commercial.Id || x.Order.Customer.Commercial3Id == commercial.Id);
            }


            if (StartProductionDate is not null ||
              EndProductionDate is not null)
            {
                // Conditions before date
                #region
                if (StartProductionDate <= EndProductionDate ||
                       StartProductionDate is not null && EndProductionDate is null)
                {
                    // Production date lower bound. The row needs at least one live transformation
                    // transaction row for its own product with non-negative MainQuantity, and the
                    // earliest DocumentDate among them must be on or after StartProductionDate.
                    // For example, entries on 3 May and 7 May with a start of 5 May give 3 May, so
                    // the row is dropped. The Any check keeps rows without such entries out.
                    expressions.Add(x =>
                    x.ProductTransactionRows.Any(y => !y.IsDeleted &&
                    y.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId &&
                    y.MainQuantity >= 0 && y.ProductId == x.ProductId &&
                    !y.ProductTransaction.IsDeleted) &&
                    x.ProductTransactionRows.Where(y => !y.IsDeleted &&
                    y.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId &&
                    y.MainQuantity >= 0 && y.ProductId == x.ProductId &&
                    !y.ProductTransaction.IsDeleted)
                    .OrderBy(x => x.ProductTransaction.DocumentDate).Select(x => x.ProductTransaction.DocumentDate).FirstOrDefault() >= StartProductionDate);
                }

                // Conditions after date
                if (EndProductionDate >= StartProductionDate ||
                       EndProductionDate is not null && StartProductionDate is null)
                {
                    // Upper bound on the same earliest transformation date. For example, an
                    // earliest date of 3 May with EndProductionDate on 4 May keeps the row. Rows
                    // without a matching transformation entry are excluded by the Any check.
                    expressions.Add(x =>
                    x.ProductTransactionRows.Any(y => !y.IsDeleted &&
                    y.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId &&
                    y.MainQuantity >= 0 && y.ProductId == x.ProductId &&
                    !y.ProductTransaction.IsDeleted) &&
                    x.ProductTransactionRows.Where(y => !y.IsDeleted &&
                    y.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId &&
                    y.MainQuantity >= 0 && y.ProductId == x.ProductId &&
                    !y.ProductTransaction.IsDeleted)
                    .OrderBy(x => x.ProductTransaction.DocumentDate).Select(x => x.ProductTransaction.DocumentDate).FirstOrDefault() <= EndProductionDate);
                }
                #endregion
            }

            // Filled inside the background task and then replaced by filtered and sorted copies
            // before it is published.
            ObservableCollection<ProductionOrderRowModel> productionOrderRowModels = new ObservableCollection<ProductionOrderRowModel>();

            // The task is not awaited, so CreateReport returns at once. The results reach the UI
            // only through the dispatcher calls at the end of the task.
            Task.Run(() =>
            {
                try
                {
                // A separate context is opened for the background query and disposed once all rows
                // have been wrapped in models.
                using (ErpDatabaseContainer entities = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Order, Product and its ProductGroup are eager-loaded because the sorting and
                    // totals below read Entity.Order after the context is gone.
                    List<string> navigationProperties = new List<string> { "Order", "Product", "Product.ProductGroup" };

                    IQueryable<ProductionOrderRow> productionOrderRows = entities.ProductionOrderRows;
                    foreach (string navigationProperty in navigationProperties)
                    {
                        productionOrderRows = productionOrderRows.Include(navigationProperty);
                    }
                    foreach (Expression<Func<ProductionOrderRow, bool>> queryExpression in expressions)
                    {
                        // Chaining Where on the same query makes all collected predicates one AND
                        // condition in a single database query.
                        productionOrderRows = productionOrderRows.Where(queryExpression);
                    }


                    // Enumerating here runs the query and wraps every returned row in a model.
                    foreach (ProductionOrderRow productionOrder in productionOrderRows)
                    {
                        ProductionOrderRowModel productionOrderRowModel = new ProductionOrderRowModel(productionOrder);
                        productionOrderRowModels.Add(productionOrderRowModel);
                    }
                }

                // This second filter runs in memory on values the models compute. It keeps only
                // rows with non-zero internal deposits stock, a sales order row model and a
                // positive produced quantity.
                productionOrderRowModels = new ObservableCollection<ProductionOrderRowModel>(productionOrderRowModels.Where(x => x.StocksReportInternalDepositsStock != 0 && x.SalesOrderRowModelAsync is not null && x.StocksReportProducedQuantity > 0));

                // When CustomizedCode.IsElrorio returns true, rows are sorted oldest first by
                // production date, then order date and document number. Otherwise the newest
                // orders come first.
                if (CustomizedCode.IsElrorio())
                {
                    productionOrderRowModels = new ObservableCollection<ProductionOrderRowModel>(productionOrderRowModels.OrderBy(x => x.ProductionDate)
                        .ThenBy(x => x.Entity.Order.Date)
                        .ThenBy(x => x.Entity.Order.DocumentNumber));

                }
                else
                {
                    productionOrderRowModels = new ObservableCollection<ProductionOrderRowModel>(productionOrderRowModels.OrderByDescending(x => x.Entity.Order.Date)
                       .ThenByDescending(x => x.Entity.Order.DocumentNumber));
                }

                // Both box order types count toward BoxesMQ and only Sheets toward SheetsMQ. Rows
                // of any other order type appear in the list but in neither total.
                BoxesMQ = productionOrderRowModels.Where(x => (x.Entity.Order.TypeId == FoldingCartonBoxes || x.Entity.Order.TypeId == Boxes)).Sum(x => x.StockMQ);
                SheetsMQ = productionOrderRowModels.Where(x => x.Entity.Order.TypeId == Sheets).Sum(x => x.StockMQ);

                // Published from the background thread before the export commands are refreshed,
                // so CanExportExcel already sees the new rows.
                ProductionOrderRowModels = productionOrderRowModels;
                StopReport();

                // The dynamic list is a WPF control, so it is created on the UI thread with the
                // final collection as its data context, and the export commands re-evaluate
                // whether they can run.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DynamicList = new ProductionOrderRowsReadyStocksReportDynamicList { DataContext = productionOrderRowModels };
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    ExportCrystalCommand.RaiseCanExecuteChanged();
                    Mouse.OverrideCursor = null;
                }));
                }
                catch (Exception ex)
                {
                    // On failure the report is stopped and the error message is shown. DynamicList
                    // stays null and ProductionOrderRowModels keeps its previous value.
                    StopReport();
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Mouse.OverrideCursor = null;
                        MessageBox.Show(ex.Message);
                    }));
                }
            });

        }

        public override bool CanExportExcel()
        {
            // Excel export is enabled only after a run has produced at least one row.
            return ProductionOrderRowModels != null && ProductionOrderRowModels.Count > 0;
        }

        public async override void ExportExcel()
        {
            using (ErpDatabaseContainer entities = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Opens a modal export dialog owned by this view model's Window and built from the
                // current report rows.
                DynaExportWindow dynaExportWindow = new DynaExportWindow(new ProductionOrderRowsReadyStockReportExportViewModel(ProductionOrderRowModels));
                WindowsManager.OpenWindowDialog(dynaExportWindow, Window, "EXPORT EXCEL");
            }
        }

        public override bool CanExportCrystal()
        {
            // Crystal export is always disabled.
            return false;
        }

        /// <summary>
        /// Does nothing; CanExportCrystal returning false keeps the command from running.
        /// </summary>
        public async override void ExportCrystal()
        {

        }
    }
}
