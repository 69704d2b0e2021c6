/*
 * Collects the filter choices for a production order rows report and turns them into SQL text.
 * Search list view models and combo dictionaries are built on first read and cached, and the
 * user's picks land in nullable id, date and flag properties. GetCustomQuery copies the given
 * query and, for each filter that has a value, replaces the matching default assignment with a
 * literal. The date range setters keep each start from passing its end by clearing the value being
 * set. Crystal export is offered only when its template file exists and ValidateFilter agrees.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.DynaReports
{
    /// <summary>
    /// Production order rows report; GetCustomQuery fills the query's placeholder SET statements
    /// from the filter values.
    /// </summary>
    public class ProductionOrderRowsReportViewModel : BaseDynaReportViewModel
    {
        /// <summary>
        /// These backing fields stay null until their getters first run. The tools and reservation
        /// product ones stay null for as long as ShowAdditionalFilters returns false.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private OrdersSearchListViewModel _ordersSearchListViewModel;
        private Tools.ToolsDynaSearchListViewModel _toolsSearchListViewModel;
        private ProductsDynaSearchListViewModel _reservationsProductSearchListViewModel;
        /// <summary>
        /// Null until the first read of the matching property, then reused for the life of the view
        /// model.
        /// </summary>
        private Dictionary<int, string> _purchaseOrderRowsEditableListFilterComboItems;
        private Dictionary<int, string> _userComboItems;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// For the id filters, GetCustomQuery treats null and 0 alike: either one leaves the
        /// query's default in place.
        /// </summary>
        private int? _productId;
        private int? _userId;
        private int? _customerId;
        private int? _ordersFilterId;
        /// <summary>
        /// These keep whatever time of day the picker supplies. Only the date part reaches the SQL
        /// text.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _endDate;
        private DateTime? _startProductionDate;
        private DateTime? _endProductionDate;
        private int? _orderId;
        private int? _purchaseOrderRowsFilterId;
        private int? _toolId;
        private int? _reservationProductId;
        /// <summary>
        /// Unlike the other filters, this one is written into the query whether it is true or
        /// false.
        /// </summary>
        private bool _showOnlyOverProduced;

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel is null)
                {
                    // Window is read here, at first access, not in the constructor.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
        }
        public OrdersSearchListViewModel OrdersSearchListViewModel
        {
            get
            {
                if (_ordersSearchListViewModel is null)
                {
                    _ordersSearchListViewModel = new OrdersSearchListViewModel(Window);
                }

                return _ordersSearchListViewModel;
            }
        }
        /// <summary>
        /// Null unless ShowAdditionalFilters is true; bindings must allow a null view model.
        /// </summary>
        public Tools.ToolsDynaSearchListViewModel ToolsSearchListViewModel
        {
            get
            {
                // Once created, the instance is kept and returned even if ShowAdditionalFilters
                // later returns false.
                if (_toolsSearchListViewModel is null && ShowAdditionalFilters)
                {
                    _toolsSearchListViewModel = new Tools.ToolsDynaSearchListViewModel(Window);
                }

                return _toolsSearchListViewModel;
            }
        }
        /// <summary>
        /// Null unless ShowAdditionalFilters is true; when created, it only lists products of the
        /// two product types read from settings.
        /// </summary>
        public ProductsDynaSearchListViewModel ReservationProductsSearchListViewModel
        {
            get
            {
                if (_reservationsProductSearchListViewModel is null && ShowAdditionalFilters)
                {
                    _reservationsProductSearchListViewModel = new ProductsDynaSearchListViewModel(Window);

                    // Both type ids are read from settings only once, when the view model is
                    // created. Later changes to those settings do not reach an already-created
                    // list.
                    int foldingCartonId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");
                    int corrugatedSheetId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");

                    _reservationsProductSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == foldingCartonId || x.ProductTypeId == corrugatedSheetId);
                }

                return _reservationsProductSearchListViewModel;
            }
        }
        /// <summary>
        /// Loaded once; keys are combo box item ids, the same ids PurchaseOrderRowsFilterId is
        /// compared against in GetCustomQuery.
        /// </summary>
        public Dictionary<int, string> PurchaseOrderRowsEditableListFilterComboItems
        {
            get
            {
                if (_purchaseOrderRowsEditableListFilterComboItems is null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Deleted items are excluded, and the ComboBox navigation is included so
                        // the filter on its Description can be evaluated.
                        _purchaseOrderRowsEditableListFilterComboItems = comboBoxItemModel.GetEntities
                        (
                            x => x.IsDeleted == false && x.ComboBox.Description == "PurchaseOrderRowsEditableListFilters",
                            new List<string>() { nameof(ERP.Database.ComboBoxItem.ComboBox) }
                        )
                        .Select(x => new
                        {
                            Key = x.Id,
                            Value = App.Resources.GetByKey(x.NameResourceKey)
                        })
                        .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _purchaseOrderRowsEditableListFilterComboItems;
            }
        }
        /// <summary>
        /// Loaded once and not refreshed; usernames that are null are shown as empty text.
        /// </summary>
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems is null)
                {
                    using (UserModel userModel = new UserModel())
                    {
                        // Deleted users are left out, so a deleted user cannot be chosen as a
                        // filter.
                        _userComboItems = userModel.GetEntities
                        (
                            x => x.isDeleted == false,
                            new List<string>() { nameof(ERP.Database.Authentication.User.Role) }
                        )
                        .Select(x => new
                        {
                            Key = x.Id,
                            Value = x.Username ?? string.Empty
                        })
                        .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _userComboItems;
            }
        }
        /// <summary>
        /// The product selector writes the chosen product straight into ProductId through the
        /// setter it is given.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel is null)
                {
                    // The four nulls give the selector no group or category accessors. Only the
                    // product accessors are bound, and this report has no group or category filter
                    // property.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(null, null, null, null, value => ProductId = value, () => ProductId);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                // The change is raised on every assignment, even when the value is the same.
                NotifyPropertyChanged(nameof(ProductId));
            }
        }
        public int? UserId
        {
            get => _userId;
            set
            {
                _userId = value;
                NotifyPropertyChanged(nameof(UserId));
            }
        }
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }
        public int? OrdersFilterId
        {
            get => _ordersFilterId;
            set
            {
                _ordersFilterId = value;
                NotifyPropertyChanged(nameof(OrdersFilterId));
            }
        }
        /// <summary>
        /// A start later than the current end is rejected by clearing the start, not the end;
        /// comparing against a null end yields false, so the null check is needed.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // Example: with EndDate set to 10 March, a StartDate of 10 March is kept because
                // the test is inclusive, while 12 March is stored as null. Assigning null stores
                // null either way.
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
        /// <summary>
        /// An end earlier than the current start clears the end and leaves the start as it is.
        /// </summary>
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Only the new value is checked. An existing start is never revised, so the field
                // that ends up cleared depends on which date the user enters second.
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
        /// <summary>
        /// Same rule as StartDate, applied to the production date range.
        /// </summary>
        public DateTime? StartProductionDate
        {
            get => _startProductionDate;
            set
            {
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
        /// <summary>
        /// Same rule as EndDate, applied to the production date range.
        /// </summary>
        public DateTime? EndProductionDate
        {
            get => _endProductionDate;
            set
            {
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
        public int? OrderId
        {
            get => _orderId;
            set
            {
                _orderId = value;
                NotifyPropertyChanged(nameof(OrderId));
            }
        }
        public int? PurchaseOrderRowsFilterId
        {
            get => _purchaseOrderRowsFilterId;
            set
            {
                _purchaseOrderRowsFilterId = value;
                NotifyPropertyChanged(nameof(PurchaseOrderRowsFilterId));
            }
        }
        public int? ToolId
        {
            get => _toolId;
            set
            {
                _toolId = value;
                NotifyPropertyChanged(nameof(ToolId));
            }
        }
        public int? ReservationProductId
        {
            get => _reservationProductId;
            set
            {
                _reservationProductId = value;
                NotifyPropertyChanged(nameof(ReservationProductId));
            }
        }
        public bool ShowOnlyOverProduced
        {
            get => _showOnlyOverProduced;
            set
            { 
                _showOnlyOverProduced = value;
                NotifyPropertyChanged(nameof(ShowOnlyOverProduced));
            }
        }

        /// <summary>
        /// Evaluated on every read. The lookups that depend on it only check it until they have
        /// been created.
        /// </summary>
        public bool ShowAdditionalFilters
            => InstallationUtils.IsFoldingCartonFactory();

        /// <summary>
        /// No setup happens here. Every child view model and lookup list is created on first access
        /// through its getter.
        /// </summary>
        public ProductionOrderRowsReportViewModel(string dynaReportName) 
            : base(dynaReportName)
        {
        }

        public override string GetCustomQuery(string query)
        {
            // StringBuilder.Replace changes every occurrence of a placeholder. If a placeholder
            // appears more than once, each copy receives the same value.
            var enhancedSql = new StringBuilder();

            // AppendLine adds a trailing line break after the query text.
            enhancedSql.AppendLine(query);

            // A zero id is treated like null and leaves the placeholder, so the query sees no
            // customer filter.
            if (!CustomerId.IsNullOrZero())
            {
                // The search text has no leading SET, so any occurrence of "@CustomerId = NULL" is
                // replaced, not only an assignment line. Example: CustomerId 15 gives "@CustomerId
                // = 15".
                enhancedSql.Replace("@CustomerId = NULL", $"@CustomerId = {CustomerId}");
            }

            // Always applied, so the query receives 1 or 0 even when the option was never touched.
            enhancedSql.Replace("SET @IsOverproduced = 0", $"SET @IsOverproduced = {(ShowOnlyOverProduced ? "1" : "0")}");

            // The filter is skipped entirely when the date is null, so the query keeps its NULL
            // start.
            if (StartDate != null)
            {
                // Style 105 reads dd-mm-yyyy, so the date must be written day first; for example 3
                // March 2024 becomes '03/03/2024'. The time of day is dropped.
                string convertStartDate = "CONVERT(datetime, '" + (StartDate?.ToString("dd/MM/yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)";

                enhancedSql.Replace("SET @StartDate = NULL", "SET @StartDate = " + convertStartDate);
            }

            if (EndDate != null)
            {
                // The literal has no time part, so SQL Server reads it as midnight at the start of
                // that day.
                string convertEndDate = "CONVERT(datetime, '" + (EndDate?.ToString("dd/MM/yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)";

                enhancedSql.Replace("SET @EndDate = NULL", "SET @EndDate = " + convertEndDate);
            }
            
            if (StartProductionDate != null)
            {
                string convertStartProductionDate = "CONVERT(datetime, '" + (StartProductionDate?.ToString("dd/MM/yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)";

                // Uses the same day-first format and style 105 as the order dates above.
                enhancedSql.Replace("SET @StartProductionDate = NULL", "SET @StartProductionDate = " + convertStartProductionDate);
            }

            if (EndProductionDate != null)
            {
                string convertEndProductionDate = "CONVERT(datetime, '" + (EndProductionDate?.ToString("dd/MM/yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)";

                enhancedSql.Replace("SET @EndProductionDate = NULL", "SET @EndProductionDate = " + convertEndProductionDate);
            }

            if (!ProductId.IsNullOrZero())
            {
                // The id is written as bare digits with no quotes. Example: ProductId 42 gives
                // "SET @ProductId = 42".
                enhancedSql.Replace("SET @ProductId = NULL", $"SET @ProductId = {ProductId}");
            }

            if (!OrderId.IsNullOrZero())
            {
                enhancedSql.Replace("SET @OrderId = NULL", $"SET @OrderId = {OrderId}");
            }

            if (!ToolId.IsNullOrZero())
            {
                enhancedSql.Replace("SET @ToolId = NULL", $"SET @ToolId = {ToolId}");
            }

            if (!UserId.IsNullOrZero())
            {
                // The user id comes from the keys of UserComboItems, which exclude deleted users.
                enhancedSql.Replace("SET @UserId = NULL", $"SET @UserId = {UserId}");
            }

            if (!ReservationProductId.IsNullOrZero())
            {
                // The id comes from a product list restricted to the two product types read from
                // settings, and is set only when additional filters are shown.
                enhancedSql.Replace("SET @ReservationProductId = NULL", $"SET @ReservationProductId = {ReservationProductId}");
            }

            // Only the open and closed options change the query; any other selected id leaves
            // @IsClosed as NULL.
            if (!PurchaseOrderRowsFilterId.IsNullOrZero())
            {
                // The ids compared here are the keys of
                // PurchaseOrderRowsEditableListFilterComboItems. OnlyOpen maps to @IsClosed = 0
                // and OnlyClosed to 1.
                if (PurchaseOrderRowsFilterId == PurchaseOrderRowFilterModel.OnlyOpen)
                {
                    enhancedSql.Replace("SET @IsClosed = NULL", $"SET @IsClosed = 0");                
                }
                else if (PurchaseOrderRowsFilterId == PurchaseOrderRowFilterModel.OnlyClosed)
                {
                    enhancedSql.Replace("SET @IsClosed = NULL", $"SET @IsClosed = 1");                
                }
            }

            // Placeholders whose filter is unset come back exactly as they were in the input
            // query.
            return enhancedSql.ToString();
        }

        /// <summary>
        /// Crystal export needs the layout file in the client templates folder; without it the
        /// export is unavailable whatever the filter says.
        /// </summary>
        public override bool CanExportCrystal()
        {
            // The path is the client templates folder plus a fixed subfolder and file name joined
            // with backslashes. The file is checked on every call, so a file added or removed
            // while the screen is open changes the result.
            if
            (
                !ZlpIOHelper.FileExists($@"{DynaAssetsManager.GetClientCrystalTemplatesPath()}\ProductionOrderRowsReport\ProductionOrderRowsReportCrystal.rpt")
            )
            {
                return false;
            }

            // ValidateFilter returns true, so once the file exists the export is always allowed.
            return ValidateFilter();
        }

        public override async void ExportCrystal()
        {
        }

        public override bool ValidateFilter()
        {
            // Every combination is accepted, including no filters at all, in which case
            // GetCustomQuery leaves every optional filter at its default.
            return true;
        }
    }
}
