/*
 * Holds the filters for a sales order rows report, turns them into an Entity Framework query, and
 * feeds the result to an on-screen grid and to Excel, PDF and Crystal exports. Most filter
 * properties are plain fields that notify on change. The exceptions are the two date pairs, which
 * refuse an inverted range, and CustomerId, which reloads the destination list. CreateReport runs
 * _getQuery on a worker thread with its own database container and stores the rows in
 * SalesOrderRowModels. It then rebuilds the grid and re-evaluates the export commands on the
 * dispatcher, and PDF and Excel availability depends on those rows. The static
 * _getWhereExpressions and _getQuery take every filter as a parameter, so the screen list and the
 * Excel export filter the same way. Combo-box dictionaries and searchers are built lazily on first
 * read and kept for the life of the view model.
 */
using ERP.Core.Components;
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.SalesOrderRowsReport;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.UserControls.SalesOrderRowsReports.DynamicLists;
using ERP.Core.ViewModels.BusinessUnits;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using ERP.Core.ViewModels.SalesOrderRows;
using ZetaLongPaths;
using ERP.Domain;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Window, DbContext, DynamicList, StartReport, StopReport, GetCrystalTemplatePath and the
	/// Export commands are used here but not declared in this class, so they come from
	/// BaseReportViewModel, which is typed on the row model and the SalesOrderRow entity.
	/// </summary>
	public class SalesOrderRowsReportViewModel : BaseReportViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        #region Searchers propierties

        /// <summary>
        /// Backing field for the customer searcher. It stays null until the getter first runs, so
        /// the searcher is created only when the UI asks for it.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            // The searcher is seeded with CustomerId, or 0 when no customer is chosen, at the
            // moment it is first created. A later CustomerId change does not rebuild it.
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(CustomerId ?? 0, Window);
                }

                return _customersSearchListViewModel;
            }
            // Assigning a searcher replaces the cached one and raises no change notification, so
            // bindings pick it up only on their next read.
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        private CustomersSearchListViewModel _customersToExcludeSearchListViewModel;
        public CustomersSearchListViewModel CustomersToExcludeSearchListViewModel
        {
            // Unlike the include searcher, this one is built without a starting customer, so
            // CustomerToExcludeId is not passed to it.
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
            // Created on first read with the view model's Window, and then reused for every later
            // read.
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

        private ToolsSearchListViewModel _toolsSearchListViewModel;
        public ToolsSearchListViewModel ToolsSearchListViewModel
        {
            // Created on first read and cached. The tool filter itself works from ToolId inside
            // _getWhereExpressions, not from this searcher.
            get
            {
                if (_toolsSearchListViewModel == null)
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

        private ProductsSearchListViewModel _cuttersSearchListViewModel;
        /// <summary>
        /// A product searcher restricted to products whose material has the configured Cutter
        /// product type.
        /// </summary>
        public ProductsSearchListViewModel CuttersSearchListViewModel
        {
            get
            {
                if (_cuttersSearchListViewModel == null)
                {
                    _cuttersSearchListViewModel = new ProductsSearchListViewModel(Window);

                    // The id comes from configuration, and the restriction is added once when the
                    // searcher is first created.
                    int cutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");

                    // The restriction is added only inside the null branch, so repeated reads do
                    // not stack the same where expression. A searcher assigned through the setter
                    // gets no restriction from this class.
                    _cuttersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == cutterId);
                }

                return _cuttersSearchListViewModel;
            }
            set
            {
                _cuttersSearchListViewModel = value;
            }
        }
        #endregion

        #region ComboBoxes
        /// <summary>
        /// Cached dictionary of non-deleted commercials keyed by id, with values shaped "Code -
        /// Description". For example, code C1 with description North shows as "C1 - North".
        /// </summary>
        private Dictionary<int, string> _commercialComboItems;
        public Dictionary<int, string> CommercialComboItems
        {
            get
            {
                if (_commercialComboItems == null)
                {
                    // ToDictionary runs inside the using block, so the query is materialised
                    // before the model is disposed. The dictionary is built once and never
                    // refreshed.
                    using (CommercialModel commercialModel = new CommercialModel())
                    {
                        _commercialComboItems = commercialModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _commercialComboItems;
            }
        }

        /// <summary>
        /// Only two grouping options are offered. The chosen GroupType reaches only the Crystal
        /// viewer in ExportCrystal, so it does not affect the grid or the Excel query.
        /// </summary>
        private Dictionary<Core.DynaReports.SalesOrderRowsReport.GroupType, string> _groupTypeComboItems;
        public Dictionary<Core.DynaReports.SalesOrderRowsReport.GroupType, string> GroupTypeComboItems
        {
            get
            {
                if (_groupTypeComboItems == null)
                {
                    _groupTypeComboItems = new Dictionary<Core.DynaReports.SalesOrderRowsReport.GroupType, string>();
                    _groupTypeComboItems.Add(Core.DynaReports.SalesOrderRowsReport.GroupType.Customer, Resources.ComboBoxes_GroupInvoices_Items_GroupByCustomer);
                    _groupTypeComboItems.Add(Core.DynaReports.SalesOrderRowsReport.GroupType.SalesAgentCustomer, Resources.ComboBoxes_GroupInvoices_Items_GroupBySalesAgentAndCustomer);
                }

                return _groupTypeComboItems;
            }
        }

        private ObservableCollection<IGenericFormatExporter<SalesOrderRow>> _availableFormatExporters;
        public ObservableCollection<IGenericFormatExporter<SalesOrderRow>> AvailableFormatExporters
        {
            get
            {
                if (_availableFormatExporters == null)
                {
                    // Insertion order matters: Xls is added first, and SelectedFormatExporter
                    // defaults to First(), so Excel is the default choice.
                    _availableFormatExporters = new ObservableCollection<IGenericFormatExporter<SalesOrderRow>>();
                    _availableFormatExporters.Add(new XlsExporter<SalesOrderRow>());
                    _availableFormatExporters.Add(new PdfExporter<SalesOrderRow>());
                }

                return _availableFormatExporters;
            }
        }

        private Dictionary<int, string> _salesAgentsComboItems;
        /// <summary>
        /// Sales agents are listed as "Code - Description". A row is matched on its own
        /// SalesAgentId, not on the customer's agent.
        /// </summary>
        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                if (_salesAgentsComboItems == null)
                {
                    using (var salesAgentModel = new SalesAgentModel())
                    {
                        // The projection to an anonymous type happens before ToDictionary, so only
                        // Id, Code and Description are needed to build each entry.
                        _salesAgentsComboItems = salesAgentModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _salesAgentsComboItems;
            }
        }

        private Dictionary<int, string> _ordersEditableListFilterComboItems;
        /// <summary>
        /// Items of the combo box described as "OrdersEditableListFilters". Display names are
        /// resolved through App.Resources from each item's NameResourceKey, not from a stored name.
        /// </summary>
        public Dictionary<int, string> OrdersEditableListFilterComboItems
        {
            get
            {
                if (_ordersEditableListFilterComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // "ComboBox" is passed in the include list alongside the predicate that
                        // reads x.ComboBox.Description. The resource lookup runs per item after
                        // the query returns.
                        _ordersEditableListFilterComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrdersEditableListFilters", new List<string>() { "ComboBox" }).Select(x => new { Id = x.Id, Name = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _ordersEditableListFilterComboItems;
            }
        }

        private Dictionary<int, string> _userCostsComboItems;
        /// <summary>
        /// Cost options come from the "UsersCosts" combo box. Unlike the other combo-box lists,
        /// they use the stored Name directly rather than a resource key.
        /// </summary>
        public Dictionary<int, string> UserCostsComboItems
        {
            get
            {
                if (_userCostsComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _userCostsComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "UsersCosts", new List<string>() { "ComboBox" }).Select(x => new { Id = x.Id, Name = x.Name })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _userCostsComboItems;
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
                        // Folding-carton boxes are hidden from the combo, because the filter
                        // treats them the same as Boxes.
                        var FoldingCartonBoxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
                        // Because the FoldingCartonBoxes id is excluded here, the user reaches
                        // those orders by picking Boxes, which _getWhereExpressions expands to
                        // match both ids.
                        _orderTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrderTypes" && x.Id != FoldingCartonBoxes, new List<string>() { "ComboBox" }).Select(x => new { Id = x.Id, Name = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _orderTypeComboItems;
            }
        }

        private Dictionary<int, string> _productGroupComboItems;
        /// <summary>
        /// Non-deleted product groups, shown as "Code - Description" and keyed by id. The list is
        /// loaded once per view model.
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (ProductGroupModel productGroupModel = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _productGroupComboItems;
            }
        }

        private Dictionary<int, string> _productCategoryComboItems;
        /// <summary>
        /// Non-deleted product categories keyed by id, using the description alone as the display
        /// text.
        /// </summary>
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    using (ProductCategoryModel productCategoryModel = new ProductCategoryModel())
                    {
                        _productCategoryComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Description = x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _productCategoryComboItems;
            }
        }

        private Dictionary<int, string> _depositTypeComboItems;
        /// <summary>
        /// Deposit types from the "DepositTypes" combo box. Their names are resolved through
        /// App.Resources by resource key.
        /// </summary>
        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (_depositTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _depositTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes", new List<string>() { "ComboBox" }).Select(x => new { Id = x.Id, Name = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _depositTypeComboItems;
            }
        }

        private Dictionary<int, string> _depositComboItems;
        /// <summary>
        /// This is the only combo list with a setter. Assigning raises DepositComboItems, and
        /// assigning null makes the next read reload the non-deleted deposits from the database.
        /// </summary>
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Description = x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _depositComboItems;
            }
            set
            {
                _depositComboItems = value;
                NotifyPropertyChanged("DepositComboItems");
            }
        }
        #endregion
        
        private bool _isChecked;
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }
        private Dictionary<int, string> _userComboItems;
        /// <summary>
        /// Usernames that are null become an empty string, so every dictionary value is non-null.
        /// This entity exposes its deleted flag as isDeleted in lower case.
        /// </summary>
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var userModel = new UserModel())
                    {
                        // "Role" is passed in the include list, though only Id and Username are
                        // projected into the dictionary.
                        _userComboItems = userModel.GetEntities(x => !x.isDeleted, new List<string>() { "Role" }).Select(x => new { Id = x.Id, Username = x.Username ?? "" }).ToDictionary(x => x.Id, x => x.Username);
                    }
                }

                return _userComboItems;
            }
        }

        #region Reports propierties

        private Core.DynaReports.SalesOrderRowsReport.GroupType _groupType;
        /// <summary>
        /// GroupType is passed only to the Crystal viewer in ExportCrystal; neither _getQuery nor
        /// _getWhereExpressions reads it.
        /// </summary>
        public Core.DynaReports.SalesOrderRowsReport.GroupType GroupType
        {
            get
            {
                return _groupType;
            }
            set
            {
                _groupType = value;
                NotifyPropertyChanged("GroupType");
            }
        }

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// Created on first read and cached. The four leading nulls and the trailing flags are
        /// passed through unchanged to its constructor.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // Product selection in this control writes straight to ProductId and reads
                    // from it, with 0 meaning none selected.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(null, null, null, null, (value) =>
                    {
                        // Setting through the property raises the ProductId notification, so
                        // anything bound to ProductId sees a pick made in this control.
                        ProductId = value;
                    }, () =>
                    {
                        // ?? 0 turns no selection into 0, which _getWhereExpressions treats the
                        // same as null through IsNullOrZero, so no product filter is added.
                        return ProductId ?? 0;
                    }, false, true, true, true);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        private int? _salesAgentId;
        /// <summary>
        /// Filters on the sales row's own SalesAgentId. Null or 0 adds no filter.
        /// </summary>
        public int? SalesAgentId
        {
            get
            {
                return _salesAgentId;
            }
            set
            {
                _salesAgentId = value;
                NotifyPropertyChanged("SalesAgentId");
            }
        }

        private int? _commercialId;

        /// <summary>
        /// Matches the order customer's CommercialId. Null or 0 adds no filter.
        /// </summary>
        public int? CommercialId
        {
            get
            {
                return _commercialId;
            }
            set
            {
                _commercialId = value;
                NotifyPropertyChanged("CommercialId");
            }
        }

        private int? _commercial2Id;

        /// <summary>
        /// Matches the order customer's Commercial2Id, independently of CommercialId. When both are
        /// set, a row must satisfy both.
        /// </summary>
        public int? Commercial2Id
        {
            get
            {
                return _commercial2Id;
            }
            set
            {
                _commercial2Id = value;
                NotifyPropertyChanged("Commercial2Id");
            }
        }

        private int? _productId;
        /// <summary>
        /// Product filter on the sales row's ProductId. It is also written by
        /// ProductGroupsProductCategoriesViewModel through its setter callback.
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
                NotifyPropertyChanged("ProductId");
            }
        }

        private int? _orderTypeId;
        /// <summary>
        /// Order type filter. Unlike the other ids it is checked only against null, so 0 would
        /// filter on TypeId 0.
        /// </summary>
        public int? OrderTypeId
        {
            get
            {
                return _orderTypeId;
            }
            // The Crystal template list depends on the order type, so the cache is cleared to be
            // rebuilt on next access.
            set
            {
                _orderTypeId = value;
                // Nulling the cache, rather than rebuilding it here, defers the disk checks in
                // CrystalTemplates until the list is next read.
                _crystalTemplates = null;
                NotifyPropertyChanged("OrderTypeId");
            }
        }

        private IGenericFormatExporter<SalesOrderRow> _selectedFormatExporter;
        public IGenericFormatExporter<SalesOrderRow> SelectedFormatExporter
        {
            // Defaults to the first exporter, Excel.
            get
            {
                if (_selectedFormatExporter == null)
                {
                    _selectedFormatExporter = AvailableFormatExporters.First();
                }

                return _selectedFormatExporter;
            }
            set
            {
                _selectedFormatExporter = value;
                NotifyPropertyChanged("SelectedFormatExporter");
            }
        }

        private int? _userId;
        /// <summary>
        /// Matches Order.UserId. Null or 0 adds no filter.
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
                NotifyPropertyChanged("UserId");
            }
        }

        private int? _customerId;
        /// <summary>
        /// The customer filter. Its setter also drives which destinations can be checked in
        /// DestinationModels.
        /// </summary>
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            // Changing the customer reloads its non-deleted destinations sorted by name. A null or
            // zero customer empties the list, which also turns off destination filtering.
            set
            {
                _customerId = value;

                if (!_customerId.IsNullOrZero())
                {
                    // Reads through the inherited DbContext on the calling thread, not through the
                    // per-report container. Destination and Destination.City are loaded eagerly
                    // with each customer destination.
                    IEnumerable<CustomerDestinationModel> entities = DbContext.CustomersDestinations.Include("Destination").Include("Destination.City")
                        .Where(x => x.CustomerId == _customerId && !x.IsDeleted)
                        .OrderBy(x => x.Destination.Name1)
                        .OrderBy(x => x.Destination.Name1)
                        .ToList().Select(x => new CustomerDestinationModel(x));

                    // Replacing the collection drops any destination checks made for the previous
                    // customer, so a customer change always starts with no destination narrowing.
                    DestinationModels = new ObservableCollection<object>(entities);
                }
                else
                {
                    DestinationModels = new ObservableCollection<object>();
                }

                // Raised after DestinationModels has already notified, so by the time listeners
                // see the new customer its destination list is in place.
                NotifyPropertyChanged("CustomerId");
            }
        }

        private ObservableCollection<object> _destinationModels;
        public ObservableCollection<object> DestinationModels
        {
            // The getter never returns null, which lets _getWhereExpressions call Any on the
            // collection directly.
            get
            {
                if (_destinationModels == null)
                {
                    _destinationModels = new ObservableCollection<object>();
                }

                return _destinationModels;
            }
            // A null value is replaced with an empty collection, so the query filters can call Any
            // on it without a null check.
            set
            {
                if (value == null)
                {
                    _destinationModels = new ObservableCollection<object>();
                }
                else
                {
                    _destinationModels = value;
                }

                NotifyPropertyChanged("DestinationModels");
            }
        }

        private int? _customerToExcludeId;
        /// <summary>
        /// Adds a "customer is not this one" filter. If it equals CustomerId, for example both are
        /// 5, the query needs CustomerId == 5 and != 5 at once, so no rows match.
        /// </summary>
        public int? CustomerToExcludeId
        {
            get
            {
                return _customerToExcludeId;
            }
            set
            {
                _customerToExcludeId = value;
                NotifyPropertyChanged("CustomerToExcludeId");
            }
        }


        private int? _toolId;
        /// <summary>
        /// Tool id used by the BOM-routing filter in _getWhereExpressions. Null or 0 skips that
        /// filter.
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
                NotifyPropertyChanged("ToolId");
            }
        }

        private int? _ordersFilterId;
        /// <summary>
        /// Selected order-state option, compared with the OrderFilterModel values in
        /// _getWhereExpressions.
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
                NotifyPropertyChanged("OrdersFilterId");
            }
        }

        private DateTime? _startDate;
        /// <summary>
        /// Setting a start date later than EndDate clears it to null instead of storing an inverted
        /// range.
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // Example: with EndDate set, a value one day later fails value <= EndDate, so
                // StartDate becomes null rather than keeping the earlier start. Equal dates are
                // accepted.
                if (EndDate == null || value == null || value <= EndDate)
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }

                NotifyPropertyChanged("StartDate");
            }
        }

        private DateTime? _endDate;
        /// <summary>
        /// Setting an end date earlier than StartDate clears it to null.
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // Example: with StartDate set, a value one day earlier fails value >= StartDate,
                // so EndDate is cleared. A null value is always stored.
                if (StartDate == null || value == null || value >= StartDate)
                {
                    _endDate = value;
                }
                else
                {
                    _endDate = null;
                }

                NotifyPropertyChanged("EndDate");
            }
        }


        private string _documentNumber;
        /// <summary>
        /// Matched with Contains, so it is a substring match on the order's document number. An
        /// empty or null value adds no filter.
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
                NotifyPropertyChanged("DocumentNumber");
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
                NotifyPropertyChanged("ShouldSeeDetails");
            }
        }

        public bool ShouldDALNEVANSee
        {
            get
            {
                return CustomizedCode.IsDalnevan();
            }
        }

        private bool _hideOrdersWithoutBom;
        /// <summary>
        /// When true, only rows whose product has at least one non-deleted BOM are returned. The
        /// constructor sets its default from CustomizedCode.
        /// </summary>
        public bool HideOrdersWithoutBom
        {
            get
            {
                return _hideOrdersWithoutBom;
            }
            set
            {
                _hideOrdersWithoutBom = value;
                NotifyPropertyChanged("HideOrdersWithoutBom");
            }
        }

        private DateTime? _shippingStartDate;
        /// <summary>
        /// Same guard as StartDate: a start later than ShippingEndDate becomes null.
        /// </summary>
        public DateTime? ShippingStartDate
        {
            get
            {
                return _shippingStartDate;
            }
            set
            {
                // Same rule as StartDate, applied to the row's ShippingDate rather than the order
                // date. A value after ShippingEndDate is stored as null.
                if (ShippingEndDate == null || value == null || value <= ShippingEndDate)
                {
                    _shippingStartDate = value;
                }
                else
                {
                    _shippingStartDate = null;
                }

                NotifyPropertyChanged("ShippingStartDate");
            }
        }

        private DateTime? _shippingEndDate;
        /// <summary>
        /// Same guard as EndDate: an end earlier than ShippingStartDate becomes null.
        /// </summary>
        public DateTime? ShippingEndDate
        {
            get
            {
                return _shippingEndDate;
            }
            set
            {
                // Equal start and end values are accepted, which gives a single-value shipping
                // window once both bounds reach the query.
                if (ShippingStartDate == null || value == null || value >= ShippingStartDate)
                {
                    _shippingEndDate = value;
                }
                else
                {
                    _shippingEndDate = null;
                }

                NotifyPropertyChanged("ShippingEndDate");
            }
        }

        private int? _costId;
        /// <summary>
        /// Passed only to the Crystal viewer in ExportCrystal. The grid and Excel query do not
        /// filter on it.
        /// </summary>
        public int? CostId
        {
            get
            {
                return _costId;
            }
            set
            {
                _costId = value;
                NotifyPropertyChanged("CostId");
            }
        }

        private BusinessUnitSelectionViewModel _businessUnitSelectionViewModel;
        /// <summary>
        /// Created on first read with a business-unit label resource. Its SelectedIds list feeds
        /// the grid query, the Excel query and the Crystal viewer.
        /// </summary>
        public BusinessUnitSelectionViewModel BusinessUnitSelectionViewModel
        {
            get
            {
                if (_businessUnitSelectionViewModel == null)
                    _businessUnitSelectionViewModel = new BusinessUnitSelectionViewModel(Resources.Entities_BomDetail_Properties_BusinessUnit);

                return _businessUnitSelectionViewModel;
            }
        }
        #endregion

        #region Open Order properties

        private DelegateCommand _openOrderCommand;
        /// <summary>
        /// The command parameter is cast to SalesOrderRowModel. Another type fails with
        /// InvalidCastException, and a null parameter reaches OpenOrder as null.
        /// </summary>
        public DelegateCommand OpenOrderCommand
        {
            get
            {
                if (_openOrderCommand == null)
                {
                    _openOrderCommand = new DelegateCommand(param => OpenOrder((SalesOrderRowModel)param));
                }

                return _openOrderCommand;
            }
        }

        private DelegateCommand _openPurchaseOrderCommand;
        /// <summary>
        /// Same cast as OpenOrderCommand, routed to OpenPurchaseOrder for the row's linked purchase
        /// order.
        /// </summary>
        public DelegateCommand OpenPurchaseOrderCommand
        {
            get
            {
                if (_openPurchaseOrderCommand == null)
                {
                    _openPurchaseOrderCommand = new DelegateCommand(param => OpenPurchaseOrder((SalesOrderRowModel)param));
                }

                return _openPurchaseOrderCommand;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Only sets the BOM default. All other filters start null, false or empty.
        /// </summary>
        public SalesOrderRowsReportViewModel()
        {
            HideOrdersWithoutBom = CustomizedCode.IsZALVIFEN(); // hack para pedir q se oculte por defecto para este cliente
        }

        /// <summary>
        /// The Crystal command is re-evaluated on every validation tick, because template files can
        /// appear or vanish on disk.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            ExportCrystalCommand.RaiseCanExecuteChanged();
            await base.OnValidationTickElapsed();
        }
        #endregion

        private ObservableCollection<SalesOrderRowModel> _salesOrderRowModels;
        /// <summary>
        /// Stays null until the first report finishes. CanExportPdf and CanExportExcel check it for
        /// null and for zero rows before enabling.
        /// </summary>
        public ObservableCollection<SalesOrderRowModel> SalesOrderRowModels
        {
            get
            {
                return _salesOrderRowModels;
            }
            set
            {
                _salesOrderRowModels = value;
                NotifyPropertyChanged("SalesOrderRowModels");
            }
        }

        /// <summary>
        /// Runs the query on a worker thread with values read from the properties there.
        /// SalesOrderRowModels is assigned from that thread, but the list view and command states
        /// are rebuilt on the dispatcher.
        /// </summary>
        public override void CreateReport()
        {
            // Clearing the list first drops the old grid while the new data loads.
            DynamicList = null;
            // The wait cursor is set here on the calling thread and reset only inside the
            // dispatcher callback at the end, so it stays on through a failed query too.
            Mouse.OverrideCursor = Cursors.Wait;
            // StartReport runs before the worker starts, and StopReport is called from the worker
            // once the rows are assigned.
            StartReport();

            // The collection is created here but filled on the worker thread. Nothing is bound to
            // it until it is assigned to SalesOrderRowModels.
            ObservableCollection<SalesOrderRowModel> salesOrderRowModels = new ObservableCollection<SalesOrderRowModel>();
            Task.Run(() =>
            {
                try
                {
                // Each run opens its own container on the selected connection string, so the
                // worker does not share the UI's inherited DbContext.
                using (ErpDatabaseContainer erpDb = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Enumerating inside the using block matters, because the query runs against
                    // erpDb and would fail once it is disposed.
                    var entities = _getQuery(erpDb, DocumentNumber, ProductId, OrderTypeId, UserId, CustomerId, CustomerToExcludeId, StartDate, EndDate, ToolId, OrdersFilterId, DestinationModels, SalesAgentId, CommercialId, Commercial2Id, HideOrdersWithoutBom, ShippingStartDate, ShippingEndDate,BusinessUnitSelectionViewModel.SelectedIds);

                    // The foreach enumerates the IQueryable, and that enumeration is what sends
                    // the SQL. Each entity is wrapped in a SalesOrderRowModel as it is read.
                    foreach (var entity in entities)
                    {
                        var model = new SalesOrderRowModel(entity);
                        salesOrderRowModels.Add(model);
                    }
                }
                }
                catch (Exception)
                {
                    // A failed query shows an empty list instead of leaving the report running.
                    salesOrderRowModels.Clear();
                }


                // Assigned from the worker thread, so the SalesOrderRowModels change notification
                // is raised off the UI thread.
                SalesOrderRowModels = salesOrderRowModels;

                // StopReport is called before the grid is rebuilt, while the worker still owns the
                // flow.
                StopReport();

                // Invoke blocks the worker until the UI work is done, so the new grid, the command
                // states and the cursor reset happen on the UI thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // A new list control is built each time, with this view model as its
                    // DataContext, so it binds to the freshly assigned SalesOrderRowModels.
                    DynamicList = new SalesOrderRowsReportDynamicList
                    {
                        DataContext = this
                    };

                    // The export commands are re-evaluated only after rows exist, because the PDF
                    // and Excel checks read SalesOrderRowModels.Count.
                    ExportPdfCommand.RaiseCanExecuteChanged();
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    ExportCrystalCommand.RaiseCanExecuteChanged();

                    Mouse.OverrideCursor = null;
                });
            });
        }

        public void OpenOrder(SalesOrderRowModel model)
        {
            // Opens by the SalesOrderId of the row's entity. A null model throws before any window
            // opens.
            OrderRowsViewListViewModel.OpenEditWindow(model.Entity.SalesOrderId);
        }

        /// <summary>
        /// Assumes the row has a production order row linked to a purchase order.
        /// </summary>
        public void OpenPurchaseOrder(SalesOrderRowModel model)
        {
            // The purchase order id is read through model.ProductionOrderRowModel, so that model
            // must be non-null for the edit window to open.
            var window = new EditWindow(new PurchaseOrderEdit(null, model.ProductionOrderRowModel.PurchaseOrderId, false))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            // The window opens maximised with manual sizing, titled from the purchase-order edit
            // resource.
            WindowsManager.OpenWindow(window, Resources.PurchaseOrders_PurchaseOrderEdit_Title_Label);
        }

        /// <summary>
        /// Maps an order type to 1 for sheet orders, 0 for any other type, and null when no type is
        /// chosen.
        /// </summary>
        int? _getIsSheetOrderParam(int? orderTypeId)
        {
            if (!orderTypeId.HasValue)
            {
                return null;
            }

            // Example: an id equal to OrderModel.SheetsOrderId gives 1. Any other non-null id,
            // including 0, gives 0.
            if (orderTypeId == OrderModel.SheetsOrderId)
            {
                return 1;
            }

            return 0;
        }

        #region PDF, Excel and Report methods

        List<CrystalTemplate> _crystalTemplates;
        /// <summary>
        /// The template list is cached, and OrderTypeId's setter clears the cache because the sheet
        /// order type changes which template 1 is used. Ids 2 to 6 are added only when their .rpt
        /// file exists in the client folder.
        /// </summary>
        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();

                    // Read only when the cache is rebuilt. Because OrderTypeId's setter clears the
                    // cache, this always reflects the order type at rebuild time.
                    var whereParams = _getIsSheetOrderParam(OrderTypeId);

                    CrystalTemplate crystalTemplate1;
                    // For sheet orders, template 1 prefers the sheets layout and falls back to the
                    // default one.
                    if (whereParams == 1)
                    {
                        // The file checks run only while the cache is built. A template file added
                        // later appears only after an OrderTypeId change clears the cache.
                        if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\SheetsSalesOrderRowsCrystal.rpt"))
                        {
                            crystalTemplate1 = new CrystalTemplate(1, "Template 1", Resources.Crystals_SheetsSalesOrderRowsReport_Description, "SalesOrderRowsReport\\SheetsSalesOrderRowsCrystal.rpt");
                        }
                        else
                        {
                            crystalTemplate1 = new CrystalTemplate(1, "Template 1", Resources.Crystals_SalesOrderRowsReport_Description, "SalesOrderRowsReport\\SalesOrderRowsCrystal.rpt");
                        }
                        // Template 1 is always added in this branch, whether the sheets file was
                        // found or the default path was chosen.
                        _crystalTemplates.Add(crystalTemplate1);

                        // From here the sheet branch adds the same optional templates 2 to 6 as
                        // the other branch. Only template 1 differs between the two branches.
                        if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\SalesOrderRowsGroupedByCustomerCrystal.rpt"))
                        {
                            var crystalTemplate2 = new CrystalTemplate(2, "Template 2", Resources.Crystals_SalesOrderRowsGroupedByCustomerCrystal_Description, "SalesOrderRowsReport\\SalesOrderRowsGroupedByCustomerCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate2);
                        }

                        if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\ValueSalesOrderRowsCrystal.rpt"))
                        {
                            var crystalTemplate3 = new CrystalTemplate(3, "Template 3", Resources.Crystals_ValueSalesOrderRowsReport_Description, "SalesOrderRowsReport\\ValueSalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate3);
                        }

                        if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\ExternalSalesOrderRowsCrystal.rpt"))
                        {
                            var crystalTemplate4 = new CrystalTemplate(4, "Template 4", Resources.Crystals_ExternalSalesOrderRowsReport_Description, "SalesOrderRowsReport\\ExternalSalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate4);
                        }

                        if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\SalesOrderRowsBySalesAgentCrystal.rpt"))
                        {
                            var crystalTemplate5 = new CrystalTemplate(5, "Template 5", Resources.Crystals_SalesOrderRowsBySalesAgent_Description, "SalesOrderRowsReport\\SalesOrderRowsBySalesAgentCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate5);
                        }

                        if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\AvailableSalesOrderRowsCrystal.rpt"))
                        {
                            var crystalTemplate6 = new CrystalTemplate(6, "Template 6", Resources.Crystals_AvailableSalesOrderRows_Description, "SalesOrderRowsReport\\AvailableSalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate6);
                        }
                    }
                    else
                    {
                        // For non-sheet types, template 1 always uses the default layout and is
                        // added with no file check.
                        crystalTemplate1 = new CrystalTemplate(1, "Template 1", Resources.Crystals_SalesOrderRowsReport_Description, "SalesOrderRowsReport\\SalesOrderRowsCrystal.rpt");
                        _crystalTemplates.Add(crystalTemplate1);

                        // Ids keep their fixed numbers even when files are missing. If only the
                        // Available file exists, the list holds ids 1 and 6.
                        if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\SalesOrderRowsGroupedByCustomerCrystal.rpt"))
                        {
                            var crystalTemplate2 = new CrystalTemplate(2, "Template 2", Resources.Crystals_SalesOrderRowsGroupedByCustomerCrystal_Description, "SalesOrderRowsReport\\SalesOrderRowsGroupedByCustomerCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate2);
                        }

                        if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\ValueSalesOrderRowsCrystal.rpt"))
                        {
                            var crystalTemplate3 = new CrystalTemplate(3, "Template 3", Resources.Crystals_ValueSalesOrderRowsReport_Description, "SalesOrderRowsReport\\ValueSalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate3);
                        }

                        if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\ExternalSalesOrderRowsCrystal.rpt"))
                        {
                            var crystalTemplate4 = new CrystalTemplate(4, "Template 4", Resources.Crystals_ExternalSalesOrderRowsReport_Description, "SalesOrderRowsReport\\ExternalSalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate4);
                        }

                        if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\SalesOrderRowsBySalesAgentCrystal.rpt"))
                        {
                            var crystalTemplate5 = new CrystalTemplate(5, "Template 5", Resources.Crystals_SalesOrderRowsBySalesAgent_Description, "SalesOrderRowsReport\\SalesOrderRowsBySalesAgentCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate5);
                        }

                        if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\AvailableSalesOrderRowsCrystal.rpt"))
                        {
                            var crystalTemplate6 = new CrystalTemplate(6, "Template 6", Resources.Crystals_AvailableSalesOrderRows_Description, "SalesOrderRowsReport\\AvailableSalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate6);
                        }
                    }
                }

                // Later reads return the cached list until OrderTypeId is set again.
                return _crystalTemplates;
            }
        }


        /// <summary>
        /// Crystal export is offered when either the default template or the Available template
        /// exists. It does not depend on whether a report has been run.
        /// </summary>
        public override bool CanExportCrystal()
        {
            // Example: with only the Available file present, the first negated check is true and
            // the second is false, so the && is false and the method returns true.
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\SalesOrderRowsCrystal.rpt")
                && !ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SalesOrderRowsReport\\AvailableSalesOrderRowsCrystal.rpt"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Errors while opening the viewer are swallowed, so a failed export shows nothing to the
        /// user. An empty template path means the user cancelled.
        /// </summary>
        public override async void ExportCrystal()
        {
            try
            {
                // The template path comes from the base class's selection flow. A null or empty
                // result skips the viewer entirely.
                String crystalPath = await GetCrystalTemplatePath();

                if (!String.IsNullOrEmpty(crystalPath))
                {
                    // The viewer receives the filter values rather than rows or a query, and it
                    // also gets CostId and GroupType, which the grid and Excel query do not take.
                    var viewModel = new SalesOrderRowsReportCrystalViewerViewModel(crystalPath, DocumentNumber, ProductId, OrderTypeId, UserId, CustomerId, CostId, CustomerToExcludeId, SalesAgentId, CommercialId, Commercial2Id, StartDate, EndDate, ShippingStartDate, ShippingEndDate, ToolId, OrdersFilterId, HideOrdersWithoutBom, GroupType, DestinationModels, BusinessUnitSelectionViewModel.SelectedIds);
                    var window = new CrystalViewerWindow(viewModel)
                    {
                        SizeToContent = SizeToContent.Manual,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        WindowState = WindowState.Maximized
                    };

                    // The window title is passed as the menu resource key string, not as a
                    // resolved Resources value.
                    WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.SalesOrderRowsReport.Text");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike CanExportCrystal, this depends on both loaded rows and a template file on disk.
        /// </summary>
        public override bool CanExportPdf()
        {
            // PDF export needs rows loaded and a Body.xml model in the client's PDF templates
            // folder.
            return SalesOrderRowModels != null && ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + "\\SalesOrderRowsReport\\Model\\Body.xml") && SalesOrderRowModels.Count > 0;
        }

        /// <summary>
        /// Errors are swallowed; the progress dialog is closed either way. If no PdfTemplate row
        /// matches, a null is passed to PdfTemplateModel.
        /// </summary>
        public override async void ExportPdf()
        {
            ProgressDialogController loader = null;
            try
            {
                // The progress dialog is shown on the main window cast to MetroWindow, with an
                // empty title and message.
                loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
                // Indeterminate mode is used because the Progress<int> passed to ExportTask has no
                // handler that updates the dialog.
                loader.SetIndeterminate();

                // The PDF is built from the rows already loaded in SalesOrderRowModels, not from a
                // new query, so it matches the last report run.
                var exporter = new PdfExporter<SalesOrderRow>
                {
                    DataSource = new SalesOrderRowReportModel(SalesOrderRowModels)
                };

                PdfTemplate pdfTemplate;
                // A short-lived container is opened only to read the template. AsNoTracking fits
                // because the entity is never saved back.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Takes the first PdfTemplate whose type combo item is named
                    // "SalesOrderRowsReport". With no match, FirstOrDefault yields null.
                    pdfTemplate = dbContext.PdfTemplates.AsNoTracking().Where(x => x.TypeIdComboBoxItem.Name == "SalesOrderRowsReport").FirstOrDefault();
                }

                var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);

                // ExportTask returns the path of the generated file, which is then handed to
                // Process.Start to open it.
                string pdfFileName = await ERP.Domain.Components.Exporter.Exporter.ExportTask(exporter, pdfTemplateModel, progress: new Progress<int>());
                Process.Start(pdfFileName);
            }
            catch (Exception)
            {
            }
            finally
            {
                // loader stays null if ShowProgressAsync itself throws, so the null check keeps
                // the finally block from failing in that case.
                if (loader != null)
                {
                    await loader.CloseAsync();
                }
            }
        }

        public override bool CanExportExcel()
        {
            // Only loaded rows are required, even though ExportExcel builds a fresh query rather
            // than reusing these rows.
            return SalesOrderRowModels != null && SalesOrderRowModels.Count > 0;
        }

        /// <summary>
        /// This builds the query with the same filters as the on-screen list, business units
        /// included. The query is handed over while erpDb is still open.
        /// </summary>
        public override async void ExportExcel()
        {
            using (ErpDatabaseContainer erpDb = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The arguments are the same ones CreateReport passes, so the export applies the
                // same filters as the grid, read at the time of the click.
                var query = _getQuery(erpDb,
                    DocumentNumber,
                    ProductId,
                    OrderTypeId,
                    UserId,
                    CustomerId,
                    CustomerToExcludeId,
                    StartDate,
                    EndDate,
                    ToolId,
                    OrdersFilterId,
                    DestinationModels,
                    SalesAgentId,
                    CommercialId,
                    Commercial2Id,
                    HideOrdersWithoutBom,
                    ShippingStartDate,
                    ShippingEndDate,
                    BusinessUnitSelectionViewModel.SelectedIds
                    );

                // The export view model receives the unexecuted IQueryable, which is still bound
                // to erpDb.
                DynaExportWindow window = new DynaExportWindow(new SalesOrderRowsReportExportViewModel(query));
                // The using block ends right after this call returns, so the query can only be run
                // against erpDb up to that point.
                WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
            }
        }
        #endregion


        /// <summary>
        /// Wheres the de reporte
        /// </summary>
        /// <returns></returns>
        public static List<Expression<Func<SalesOrderRow, bool>>> _getWhereExpressions(string documentNumber, int? productId, int? orderTypeId, int? userId, int? customerId, int? customerToExcludeId, DateTime? startDate, DateTime? endDate, int? toolId, int? ordersFilterId, ObservableCollection<object> destinationModels, int? salesAgentId, int? commercialId, int? commercial2Id, bool hideOrdersWithoutBom, DateTime? shippingStartDate, DateTime? shippingEndDate, List<int> selectedBusinessUnits = null)
        {
            // Each expression is later applied as a separate Where, so all of them combine with
            // AND.
            List<Expression<Func<SalesOrderRow, bool>>> whereExpressions = new List<Expression<Func<SalesOrderRow, bool>>>();

            // Deleted rows, and customers flagged to be ignored on statistics, are always excluded
            // no matter which filters are set.
            whereExpressions.Add(x => !x.IsDeleted);
            whereExpressions.Add(x => !x.Order.Customer.ShouldIgnoreOnStatistics);

            if (!String.IsNullOrEmpty(documentNumber))
            {
                // Contains becomes a substring match. For example, "123" matches document numbers
                // "123" and "A-1234".
                whereExpressions.Add(x => x.Order.DocumentNumber.Contains(documentNumber));
            }

            // IsNullOrZero treats both null and 0 as "no filter". The same rule holds for every id
            // below except orderTypeId.
            if (!productId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.ProductId == productId);
            }

            if (!salesAgentId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.SalesAgentId == salesAgentId);
            }

            if (!commercialId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.Order.Customer.CommercialId == commercialId);
            }

            if (!commercial2Id.IsNullOrZero())
            {
                whereExpressions.Add(x => x.Order.Customer.Commercial2Id == commercial2Id);
            }

            // The order type is checked against null only, unlike the other ids, so an order type
            // id of 0 still filters on TypeId == 0.
            if (orderTypeId != null)
            {
                // Both setting ids are read on every call, so a configuration change takes effect
                // on the next query.
                int FoldingCartonBoxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
                int Boxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:Boxes");

                // Folding-carton boxes and plain boxes are the same order type for filtering, so
                // picking either one matches orders of both types.
                if (orderTypeId == FoldingCartonBoxes || orderTypeId == Boxes) // cajas plegables es igual a cajas
                {
                    // Example: if FoldingCartonBoxes is id 7 and Boxes is id 8, choosing either 7
                    // or 8 adds TypeId == 7 || TypeId == 8.
                    whereExpressions.Add(x => x.Order.TypeId == FoldingCartonBoxes || x.Order.TypeId == Boxes);
                }
                else
                {
                    whereExpressions.Add(x => x.Order.TypeId == orderTypeId);
                }

            }

            if (!userId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.Order.UserId == userId);
            }

            if (!customerId.IsNullOrZero())
            {
                // Filters on the order's customer. The destination narrowing below is nested
                // inside this block, so it runs only when a customer is set.
                whereExpressions.Add(x => x.Order.CustomerId == customerId);

                // Destination narrowing applies only with a customer filter, because
                // DestinationModels is filled only when CustomerId is set. Every item is assumed
                // to be a CustomerDestinationModel.
                if (destinationModels.Any(x => (x as CustomerDestinationModel).IsChecked))
                {
                    IEnumerable<int> destinationIds = destinationModels.Where(x => (x as CustomerDestinationModel).IsChecked).Select(x => (x as CustomerDestinationModel).Entity.DestinationId);

                    // A row matches if any of its deliveries goes to one of the checked
                    // destinations. The id list is read when the query runs, not when this
                    // expression is built.
                    whereExpressions.Add(x => x.Deliveries.Any(y => destinationIds.Any(z => z == y.DestinationId.Value)));
                }
            }

            if (!customerToExcludeId.IsNullOrZero())
            {
                // Applied even when a customer filter is also set, so the two combine with AND.
                whereExpressions.Add(x => x.Order.CustomerId != customerToExcludeId);
            }

            // A start date counts only when there is no end date or it is not after the end date.
            // If the range is reversed, both date bounds are dropped.
            if (startDate != null && (endDate != null && startDate <= endDate || endDate == null))
            {
                // Both date bounds are inclusive. With equal start and end, both bounds are added
                // and only Order.Date equal to that value matches.
                whereExpressions.Add(x => x.Order.Date >= startDate);
            }

            // This mirrors the start-date check, so an end date earlier than the start date adds
            // no upper bound either.
            if (endDate != null && (startDate != null && endDate >= startDate || startDate == null))
            {
                whereExpressions.Add(x => x.Order.Date <= endDate);
            }

            if (!toolId.IsNullOrZero())
            {
                // Setting ids for the Processing material type and the NotCutting cutting mode,
                // used to match tool usage in routings.
                int typeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                int cuttingModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");

                // The tool filter looks only at the first non-deleted BOM of the product. A row
                // matches if any of that BOM's components has a routing on a machine whose cutting
                // mode is not NotCutting, and that routing uses the tool as a Processing material.
                whereExpressions.Add(
                    x => x.Product.Boms.Any() && x.Product.Boms.FirstOrDefault(y => !y.IsDeleted).BomComponents
                    .Where(y => y.BomRouting != null && y.BomRouting.Machine.CuttingModeId != cuttingModeId && y.BomRouting.BomRoutingMaterials.FirstOrDefault(z => z.TypeId == typeId && z.ProductId == toolId) != null)
                    .FirstOrDefault() != null
                    );
            }

            // Each option combines two facts: whether the row has an unclosed, non-deleted
            // production row with the same RowNumber in the order, and whether the sales row
            // itself is closed. An id matching none of the five options adds no filter.
            if (!ordersFilterId.IsNullOrZero())
            {
                // Either side is still open.
                if (ordersFilterId == OrderFilterModel.OpenProductionsOrSales)
                    whereExpressions.Add(x => x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) || !x.IsClosed);
                else if (ordersFilterId == OrderFilterModel.OpenProductionsAndSales)
                    whereExpressions.Add(x => x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) && !x.IsClosed);
                else if (ordersFilterId == OrderFilterModel.OpenProductions)
                    whereExpressions.Add(x => x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) && x.IsClosed);
                else if (ordersFilterId == OrderFilterModel.OpenSales)
                    whereExpressions.Add(x => !x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) && !x.IsClosed);
                else if (ordersFilterId == OrderFilterModel.Closed)
                    whereExpressions.Add(x => !x.Order.ProductionOrderRows.Where(e => !e.IsDeleted && e.RowNumber == x.RowNumber).Any(y => !y.IsClosed) && x.IsClosed);
            }

            if (hideOrdersWithoutBom)
            {
                // Only non-deleted BOMs count, so a product whose BOMs are all deleted is hidden
                // like one with none.
                whereExpressions.Add(x => x.Product.Boms.Any(x => !x.IsDeleted));
            }

            // The shipping-date bounds follow the same rule as the order dates: a reversed range
            // drops both bounds.
            if (shippingStartDate != null && (shippingEndDate != null && shippingStartDate <= shippingEndDate || shippingEndDate == null))
            {
                // Filters on the sales row's own ShippingDate, unlike the order-date bounds above,
                // which read Order.Date.
                whereExpressions.Add(x => x.ShippingDate >= shippingStartDate);
            }

            if (shippingEndDate != null && (shippingStartDate != null && shippingEndDate >= shippingStartDate || shippingStartDate == null))
            {
                // Mirrors the shipping start check, so a reversed shipping range adds neither
                // bound.
                whereExpressions.Add(x => x.ShippingDate <= shippingEndDate);
            }
            // A product with no business unit is compared as 0, so it matches only if 0 is among
            // the selected ids. A null or empty selection applies no filter.
            if (selectedBusinessUnits != null && selectedBusinessUnits.Any())
                whereExpressions.Add(x => selectedBusinessUnits.Contains(x.Product.BusinessUnitId ?? 0));

            // An all-empty filter set still returns the two fixed expressions, deleted rows and
            // statistics-ignored customers.
            return whereExpressions;
        }
        /// <summary>
        /// Builds the report query from the filters without running it. Callers own dbContext and
        /// must enumerate the query before disposing the context.
        /// </summary>
        public static IQueryable<SalesOrderRow> _getQuery(ErpDatabaseContainer dbContext, string documentNumber, int? productId, int? orderTypeId, int? userId, int? customerId, int? customerToExcludeId, DateTime? startDate, DateTime? endDate, int? toolId, int? ordersFilterId, ObservableCollection<object> destinationModels, int? salesAgentId, int? commercialId, int? commercial2Id, bool hideOrdersWithoutBom, DateTime? shippingStartDate, DateTime? shippingEndDate, List<int> selectedBusinessUnits = null)
        {
            // The query starts from the whole SalesOrderRows set. Nothing runs against the
            // database until the caller enumerates the result.
            IQueryable<SalesOrderRow> query = dbContext.SalesOrderRows;

            // These navigations are eager-loaded with each row, covering the order, its customer
            // and commercials, the product and group, the deliveries with their transaction rows,
            // and the estimate.
            List<string> includes = new List<string>()
            {
                "Order", "Order.Customer","Order.Customer.Commercial","Order.Customer.Commercial2", "Product","Product.ProductGroup","Deliveries", "Deliveries.ProductTransactionRows", "Estimate"
            };

            List<Expression<Func<SalesOrderRow, bool>>> whereExpressions = _getWhereExpressions(documentNumber, productId, orderTypeId, userId, customerId, customerToExcludeId, startDate, endDate, toolId, ordersFilterId, destinationModels, salesAgentId, commercialId, commercial2Id, hideOrdersWithoutBom, shippingStartDate, shippingEndDate, selectedBusinessUnits);

            foreach (string include in includes)
            {
                // The string Include comes from System.Data.Entity, and each call returns a new
                // query that is reassigned to query.
                query = query.Include(include);
            }

            foreach (Expression<Func<SalesOrderRow, bool>> whereExpression in whereExpressions)
            {
                // The Where calls are chained, so every expression from _getWhereExpressions must
                // hold for a row to be returned.
                query = query.Where(whereExpression);
            }

            // One customised install sorts by customer name, then order; all others sort newest
            // order first.
            if (CustomizedCode.IsElrorio())
            {
                // Sorts by customer name, then order id, then order date.
                query = query.OrderBy(x => x.Order.Customer.Name1).ThenBy(x => x.Order.Id).ThenBy(x => x.Order.Date);
            }
            else
            {
                // Newest orders come first. Rows with the same order date are sorted by document
                // number, descending.
                query = query.OrderByDescending(x => x.Order.Date).ThenByDescending(x => x.Order.DocumentNumber);
            }

            return query;
        }
    }
}
