/*
 * Backs the sales order rows report screen. It holds the filter values a user picks, the lists
 * behind the filter combos and search pickers, and the export actions. GetCustomQuery turns the
 * filters into SQL by replacing fixed placeholder lines in the report query text with literal
 * values, so that text must contain those exact lines. The Crystal export passes the raw filter
 * values to SalesOrderRowsReportCrystalViewerViewModel instead. The PDF export writes out the rows
 * already held in SalesOrderRowModels. Picking a customer reloads that customer's destinations,
 * whose checked flags feed both the SQL and the Crystal viewer, and each combo list is built on
 * first read and then cached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Components;
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.SalesOrderRowsReport;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.Properties;
using Resources = ERP.Core.Properties.Resources;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.DynaReports.SalesOrderRowsReport
{
    /// <summary>
    /// Fills in the hooks of BaseDynaReportViewModel for this report: query rewriting, the Crystal
    /// template list, export checks and the two export actions.
    /// </summary>
    internal class SalesOrderRowsReportViewModel : BaseDynaReportViewModel
    {
        #region ViewModels

        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Created on first read with the current Window, and kept after that. The setter can swap
        /// in another instance, which the next read then returns.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get => _customersSearchListViewModel ??= new CustomersSearchListViewModel(Window);
            set => _customersSearchListViewModel = value;
        }

        private CustomersSearchListViewModel _customersToExcludeSearchListViewModel;
        /// <summary>
        /// This is a separate instance from CustomersSearchListViewModel, so the exclusion picker
        /// keeps its own search text and selection. Its choice ends up in CustomerToExcludeId.
        /// </summary>
        public CustomersSearchListViewModel CustomersToExcludeSearchListViewModel
        {
            get => _customersToExcludeSearchListViewModel ??= new CustomersSearchListViewModel(Window);
            set => _customersToExcludeSearchListViewModel = value;
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get => _productsSearchListViewModel ??= new ProductsSearchListViewModel(Window);
            set => _productsSearchListViewModel = value;
        }

        private ToolsSearchListViewModel _toolsSearchListViewModel;
        public ToolsSearchListViewModel ToolsSearchListViewModel
        {
            get => _toolsSearchListViewModel ??= new ToolsSearchListViewModel(Window);
            set => _toolsSearchListViewModel = value;
        }

        private ProductsSearchListViewModel _cuttersSearchListViewModel;
        /// <summary>
        /// A products picker limited to cutters. The limit is added only once, when the instance is
        /// first built. An instance assigned through the setter gets no limit.
        /// </summary>
        public ProductsSearchListViewModel CuttersSearchListViewModel
        {
            get
            {
                if (_cuttersSearchListViewModel == null)
                {
                    _cuttersSearchListViewModel = new ProductsSearchListViewModel(Window);
                    // The cutter product type id is read from application settings, not
                    // hard-coded. If that key holds a different id, the picker lists a different
                    // product type.
                    var cutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
                    // Adding the condition to DefaultWhereExpressions means every search through
                    // this picker only returns products whose group material has that product
                    // type.
                    _cuttersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == cutterId);
                }
                return _cuttersSearchListViewModel;
            }
            set => _cuttersSearchListViewModel = value;
        }

        #endregion

        #region Properties
        private Dictionary<int, string> _commercialComboItems;

        /// <summary>
        /// Loaded once, on the first read: non-deleted commercials keyed by Id, shown as "Code -
        /// Description". The model is disposed as soon as the dictionary is built.
        /// </summary>
        public Dictionary<int, string> CommercialComboItems
        {
            get
            {
                if (_commercialComboItems == null)
                {
                    using (var model = new CommercialModel())
                    {
                        var query = model.GetEntities(x => !x.IsDeleted);
                        _commercialComboItems = query.ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                    }
                }
                return _commercialComboItems;
            }
        }

        private Dictionary<int, string> _userCostsComboItems;

        public Dictionary<int, string> UserCostsComboItems
        {
            get
            {
                if (_userCostsComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Only non-deleted combo items of the combo named "UsersCosts" are kept.
                        // The "ComboBox" include lets the filter reach the parent's Description.
                        var query = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "UsersCosts", defaultIncludes: new List<string>
                        {
                            "ComboBox"
                        });
                        // Unlike the other combo-item lists here, the shown text is the stored
                        // Name, not a resource lookup.
                        _userCostsComboItems = query.Select(x => new { Key = x.Id, Value = x.Name }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _userCostsComboItems;
            }
        }



        private Dictionary<GroupType, string> _groupTypeComboItems;

        /// <summary>
        /// Built in memory, not from the database. It has six fixed entries in insertion order,
        /// each paired with a localized label. The chosen key goes to GroupType, which is passed to
        /// the Crystal viewer.
        /// </summary>
        public Dictionary<GroupType, string> GroupTypeComboItems
        {
            get
            {
                if (_groupTypeComboItems == null)
                {
                    _groupTypeComboItems = new Dictionary<GroupType, string>();
                    _groupTypeComboItems.Add(GroupType.Customer, Resources.ComboBoxes_GroupInvoices_Items_GroupByCustomer);
                    _groupTypeComboItems.Add(GroupType.SalesAgentCustomer, Resources.ComboBoxes_GroupInvoices_Items_GroupBySalesAgentAndCustomer);
                    _groupTypeComboItems.Add(GroupType.SalesAgent, Resources.EntityTypes_SalesAgent_Label);

                    _groupTypeComboItems.Add(GroupType.Commercial1, Resources.Entities_Customer_Properties_Commercial_Label);

                    _groupTypeComboItems.Add(GroupType.Commercial2, Resources.Entities_Customer_Properties_Commercial2_Label);

                    _groupTypeComboItems.Add(GroupType.CustomerDestinationFirstDelivery, Resources.SalesOrderRowReport_GroupBy_CustomerDestinationFirstShippingDate_Label);
                }

                return _groupTypeComboItems;
            }
        }

        private ObservableCollection<IGenericFormatExporter<SalesOrderRow>> _availableFormatExporters;

        /// <summary>
        /// Holds two exporters, added in order: XLS first, then PDF. SelectedFormatExporter falls
        /// back to the first entry, so XLS is the default choice.
        /// </summary>
        public ObservableCollection<IGenericFormatExporter<SalesOrderRow>> AvailableFormatExporters
        {
            get
            {
                if (_availableFormatExporters == null)
                {
                    _availableFormatExporters = new ObservableCollection<IGenericFormatExporter<SalesOrderRow>>();
                    _availableFormatExporters.Add(new XlsExporter<SalesOrderRow>());
                    _availableFormatExporters.Add(new PdfExporter<SalesOrderRow>());
                }

                return _availableFormatExporters;
            }
        }

        private Dictionary<int, string> _salesAgentsComboItems;

        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                if (_salesAgentsComboItems == null)
                {
                    using (var model = new SalesAgentModel())
                    {
                        var query = model.GetEntities(x => !x.IsDeleted);
                        // Each non-deleted sales agent is keyed by Id and shown as code and
                        // description joined by " - ". The list is cached after the first read.
                        _salesAgentsComboItems = query.Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _salesAgentsComboItems;
            }
        }

        private Dictionary<int, string> _ordersEditableListFilterComboItems;

        public Dictionary<int, string> OrdersEditableListFilterComboItems
        {
            get
            {
                if (_ordersEditableListFilterComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        var query = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrdersEditableListFilters", defaultIncludes: new List<string>
                        {
                            "ComboBox"
                        });
                        // The shown text is found by passing each item's NameResourceKey to
                        // App.Resources.GetByKey, so the label follows the application's
                        // resources.
                        _ordersEditableListFilterComboItems = query.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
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
                    using (var model = new ComboBoxItemModel())
                    {
                        // The order type id taken from this settings key is left out of the list
                        // below. That order type can therefore never be picked as OrderTypeId
                        // here.
                        var FoldingCartonBoxes = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");
                        var query = model.GetEntities(x => !x.IsDeleted  && x.ComboBox.Description == "OrderTypes" && x.Id != FoldingCartonBoxes, defaultIncludes: new List<string>
                        {
                            "ComboBox"
                        });
                        _orderTypeComboItems = query.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _orderTypeComboItems;
            }
        }

        private Dictionary<int, string> _productGroupComboItems;

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (var model = new ProductGroupModel())
                    {
                        var query = model.GetEntities(x => !x.IsDeleted);
                        // Non-deleted product groups, keyed by Id and shown as "Code -
                        // Description". The list is read once and cached.
                        _productGroupComboItems = query.Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productGroupComboItems;
            }
        }

        private Dictionary<int, string> _productCategoryComboItems;

        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    using (var model = new ProductCategoryModel())
                    {
                        var query = model.GetEntities(x => !x.IsDeleted);
                        // Product categories show only their Description, with no code prefix.
                        _productCategoryComboItems = query.Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productCategoryComboItems;
            }
        }

        private Dictionary<int, string> _depositTypeComboItems;

        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (_depositTypeComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        var query = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes", defaultIncludes: new List<string>
                        {
                            "ComboBox"
                        });
                        // Deposit types come from the "DepositTypes" combo. Their labels are
                        // localized through NameResourceKey, like the order filters above.
                        _depositTypeComboItems = query.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositTypeComboItems;
            }
        }

        private Dictionary<int, string> _depositComboItems;

        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                // Non-deleted deposits are keyed by Id and labeled by Description on the first
                // read. Assigning null through the setter makes the next read load them again from
                // the database.
                if (_depositComboItems == null)
                {
                    using (var model = new DepositModel())
                    {
                        var query = model.GetEntities(x => !x.IsDeleted);
                        _depositComboItems = query.Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositComboItems;
            }
            set
            {
                _depositComboItems = value;
                NotifyPropertyChanged();
            }
        }

        private bool _isChecked;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                NotifyPropertyChanged();
            }
        }

        private Dictionary<int, string> _userComboItems;

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var model = new UserModel())
                    {
                        var query = model.GetEntities(x => !x.isDeleted, defaultIncludes: new List<string>
                        {
                            "Role"
                        });
                        // The "Role" navigation is included in the query. A user with a null
                        // Username is shown as an empty string, so the dictionary value is never
                        // null.
                        _userComboItems = query.Select(x => new { Key = x.Id, Value = x.Username ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _userComboItems;
            }
        }

        private int? _commercialId;

        public int? CommercialId
        {
            get => _commercialId;
            set
            {
                _commercialId = value;
                NotifyPropertyChanged();
            }
        }
        private int? _commercial2Id;

        public int? Commercial2Id
        {
            get => _commercial2Id;
            set
            {
                _commercial2Id = value;
                NotifyPropertyChanged();
            }
        }

        private GroupType _groupType;

        public GroupType GroupType
        {
            get => _groupType;
            set
            {
                _groupType = value;
                NotifyPropertyChanged();
            }
        }

        #region Properties

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The picker does not hold the selection itself. The lambdas write each picked
                    // category and product straight into ProductCategoryId and ProductId. The
                    // getters hand back 0 when those are null, because of GetValueOrDefault.
                    _productGroupsProductCategoriesViewModel =
                        new ProductGroupsProductCategoriesViewModel(null, null, value => { ProductCategoryId = value; }, () => ProductCategoryId.GetValueOrDefault(),
                            value => { ProductId = value; }, () => ProductId.GetValueOrDefault(), false, true, true, true);
                    // Adding categories and products from inside these two pickers is turned off
                    // on this report screen.
                    _productGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.CanAddPermission = false;
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }


        private int? _salesAgentId;

        public int? SalesAgentId
        {
            get => _salesAgentId;
            set
            {
                _salesAgentId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _productCategoryId;

        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _productId;

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _orderTypeId;

        public int? OrderTypeId
        {
            get => _orderTypeId;
            set
            {
                _orderTypeId = value;
                NotifyPropertyChanged();
            }
        }

        private IGenericFormatExporter<SalesOrderRow> _selectedFormatExporter;

        public IGenericFormatExporter<SalesOrderRow> SelectedFormatExporter
        {
            get
            {
                if (_selectedFormatExporter == null)
                {
                    // Until a value is set, the first available exporter is returned and cached,
                    // which is XLS given the order in AvailableFormatExporters.
                    _selectedFormatExporter = AvailableFormatExporters.First();
                }
                return _selectedFormatExporter;
            }
            set
            {
                _selectedFormatExporter = value;
                NotifyPropertyChanged();
            }
        }

        private int? _userId;

        public int? UserId
        {
            get => _userId;
            set
            {
                _userId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _customerId;

        /// <summary>
        /// Setting a customer also rebuilds DestinationModels. Every new selection, including
        /// setting the same id again, throws away the previous checked flags.
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;

                #region Select Destinations

                // For a real customer id, that customer's non-deleted destinations are loaded
                // through the base DbContext. Destination and City are included so the wrappers
                // can show them.
                if (!_customerId.IsNullOrZero())
                {
                    // Rows are materialized with ToList before being wrapped, so each
                    // CustomerDestinationModel is built in memory from an entity that is already
                    // loaded.
                    var customerDestinationModels = DbContext.CustomersDestinations.Include("Destination").Include("Destination.City")
                        .Where(x => x.CustomerId == _customerId && !x.IsDeleted)
                        .OrderBy(x => x.Destination.Name1)
                        .OrderBy(x => x.Destination.Name1)
                        .ToList()
                        .Select(x => new CustomerDestinationModel(x));
                    // Every item placed in DestinationModels is a CustomerDestinationModel.
                    // GetCustomQuery relies on this when it casts the items back with "as".
                    DestinationModels = new ObservableCollection<object>(customerDestinationModels);
                }
                else
                {
                    // With no customer, null or 0, the list is emptied, so no destination filter
                    // can survive a cleared customer.
                    DestinationModels = new ObservableCollection<object>();
                }


                #endregion

                NotifyPropertyChanged();
            }
        }

        private ObservableCollection<object> _destinationModels;

        /// <summary>
        /// The getter never returns null. It creates an empty collection on first read, and the
        /// setter turns a null assignment into an empty collection as well.
        /// </summary>
        public ObservableCollection<object> DestinationModels
        {
            get
            {
                if (_destinationModels == null)
                {
                    _destinationModels = new ObservableCollection<object>();
                }
                return _destinationModels;
            }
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
                NotifyPropertyChanged();
            }
        }

        private int? _customerToExcludeId;

        public int? CustomerToExcludeId
        {
            get => _customerToExcludeId;
            set
            {
                _customerToExcludeId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _toolId;

        public int? ToolId
        {
            get => _toolId;
            set
            {
                _toolId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _ordersFilterId;

        public int? OrdersFilterId
        {
            get => _ordersFilterId;
            set
            {
                _ordersFilterId = value;
                NotifyPropertyChanged();
            }
        }

        private DateTime? _startDate;

        /// <summary>
        /// A start date later than EndDate is rejected by storing null instead. For example, with
        /// EndDate set to day 10 of a month, setting StartDate to day 15 of that month leaves
        /// StartDate empty. EndDate itself is never changed here.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // Null compares false with the lifted operator, so assigning null always stores
                // null. Any value is accepted while EndDate is null.
                _startDate = value <= EndDate || EndDate == null
                    ? value
                    : null;
                NotifyPropertyChanged();
            }
        }

        private DateTime? _endDate;

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // This mirrors StartDate. An end date earlier than StartDate becomes null, and any
                // value is kept when StartDate is null.
                _endDate = value >= StartDate || StartDate == null
                    ? value
                    : null;
                NotifyPropertyChanged();
            }
        }

        private string _documentNumber;

        public string DocumentNumber
        {
            get => _documentNumber;
            set
            {
                _documentNumber = value;
                NotifyPropertyChanged();
            }
        }

        private bool _shouldSeeDetails;

        public bool ShouldSeeDetails
        {
            get => _shouldSeeDetails;
            set
            {
                _shouldSeeDetails = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Read fresh from CustomizedCode.IsDalnevan() each time it is bound. It has no backing
        /// field and no setter.
        /// </summary>
        public bool ShouldDALNEVANSee => CustomizedCode.IsDalnevan();
        
        /// <summary>
        /// The starting value comes from CustomizedCode.IsFENLELIO(), so it depends on the
        /// installation. The user can still toggle it afterwards.
        /// </summary>
        private bool _hideOrdersWithoutBom = CustomizedCode.IsFENLELIO();

        public bool HideOrdersWithoutBom
        {
            get => _hideOrdersWithoutBom;
            set
            {
                _hideOrdersWithoutBom = value;
                NotifyPropertyChanged();
            }
        }

        private DateTime? _shippingStartDate;

        public DateTime? ShippingStartDate
        {
            get => _shippingStartDate;
            set
            {
                // The same range rule as StartDate and EndDate, but for the shipping date pair. A
                // start after the current ShippingEndDate is stored as null.
                _shippingStartDate = value <= ShippingEndDate || ShippingEndDate == null
                    ? value
                    : null;
                NotifyPropertyChanged();
            }
        }

        private DateTime? _shippingEndDate;

        public DateTime? ShippingEndDate
        {
            get => _shippingEndDate;
            set
            {
                _shippingEndDate = value >= ShippingStartDate || ShippingStartDate == null
                    ? value
                    : null;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Si es null cojo el coste del usuario
        /// </summary>
        private int? _costId;

        public int? CostId
        {
            get => _costId;
            set
            {
                _costId = value;
                NotifyPropertyChanged();
            }
        }

        private Core.ViewModels.BusinessUnits.BusinessUnitSelectionViewModel _businessUnitSelectionViewModel;

        public Core.ViewModels.BusinessUnits.BusinessUnitSelectionViewModel BusinessUnitSelectionViewModel => _businessUnitSelectionViewModel ??= 
            new Core.ViewModels.BusinessUnits.BusinessUnitSelectionViewModel(Resources.Entities_BomDetail_Properties_BusinessUnit);
        #endregion

        private ObservableCollection<SalesOrderRowModel> _salesOrderRowModels;

        /// <summary>
        /// Has no default value and stays null until something assigns rows. CanExportPdf and
        /// ExportPdf both depend on it.
        /// </summary>
        public ObservableCollection<SalesOrderRowModel> SalesOrderRowModels
        {
            get => _salesOrderRowModels;
            set
            {
                _salesOrderRowModels = value;
                NotifyPropertyChanged();
            }
        }

        #endregion

        #region Constructor

        public SalesOrderRowsReportViewModel(string dynaReportName) : base(dynaReportName)
        {
            // The Crystal options control uses this view model as its DataContext, so the options
            // it shows bind directly to the filter properties above.
            CrystalOptions = new UserControls.DynaReports.SalesOrderRowsReport.SalesOrderRowsReportCrystalOptions()
            {
                DataContext = this
            };
        }

        #endregion

        #region GetQuery

        /// <summary>
        /// Acciones para un query en concreto después de hacerle el reemplazo
        /// </summary>
        public override string GetCustomQuery(string query)
        {
            // The query is copied into a StringBuilder so all the placeholder replacements below
            // can run on one buffer. AppendLine adds a trailing newline.
            StringBuilder stringQuery = new StringBuilder();


            stringQuery.AppendLine(query);

            #region Nulls

            // Each filter follows the same pattern: the exact text "SET @X = NULL" is replaced
            // with the value only when the filter holds a non-zero value. For example, OrderTypeId
            // 7 gives "SET @OrderTypeId = 7". If the query lacks that exact text, Replace changes
            // nothing and the SQL variable stays NULL.
            if (!OrderTypeId.IsNullOrZero())
            {
                stringQuery.Replace("SET @OrderTypeId = NULL",
                    "SET @OrderTypeId = " + OrderTypeId);
            }

            if (!OrdersFilterId.IsNullOrZero())
            {
                stringQuery.Replace("SET @OrdersFilterId = NULL",
                    "SET @OrdersFilterId = " + OrdersFilterId);
            }

            if (!ToolId.IsNullOrZero())
            {
                stringQuery.Replace("SET @ToolId = NULL",
                    "SET @ToolId = " + ToolId);
            }

            #region Customer

            // Destination filtering lives inside the customer branch, so checked destinations
            // count only when a customer is also selected.
            if (!CustomerId.IsNullOrZero())
            {
                stringQuery.Replace("SET @CustomerId = NULL",
                    "SET @CustomerId = " + CustomerId);

                // The cast assumes CustomerDestinationModel items, which is how the CustomerId
                // setter fills the list.
                if (DestinationModels.Any(x => (x as CustomerDestinationModel).IsChecked))
                {
                    List<string> customerDestinations = new List<string>();

                    // The ids come from each wrapper's Entity.DestinationId, not from the
                    // wrapper's own key.
                    var customerDestinationIds = DestinationModels.Where(x => (x as CustomerDestinationModel).IsChecked).Select(x => (x as CustomerDestinationModel).Entity.DestinationId);
                    foreach (var customerDestinationId in customerDestinationIds)
                    {
                        customerDestinations.Add($"({customerDestinationId})");
                    }
                    // The placeholder is a commented-out SQL line. Replacing it turns it into a
                    // live insert, so checked destination ids 3 and 8 give "INSERT
                    // @Destinations(Id) VALUES (3), (8)". With nothing checked, the line stays a
                    // comment.
                    stringQuery.Replace("--INSERT @Destinations(Id) VALUES ()",
                        "INSERT @Destinations(Id) VALUES " + string.Join(", ", customerDestinations));
                }
            }

            #endregion

            if (!SalesAgentId.IsNullOrZero())
            {
                stringQuery.Replace("SET @SalesAgentId = NULL",
                    "SET @SalesAgentId = " + SalesAgentId);
            }

            if (!CommercialId.IsNullOrZero())
            {
                stringQuery.Replace("SET @CommercialId = NULL",
                    "SET @CommercialId = " + CommercialId);
            }

            if (!Commercial2Id.IsNullOrZero())
            {
                stringQuery.Replace("SET @Commercial2Id = NULL",
                    "SET @Commercial2Id = " + Commercial2Id);
            }

            // The excluded customer is written as its own variable, separate from @CustomerId. The
            // SQL is left to decide how the two interact.
            if (!CustomerToExcludeId.IsNullOrZero())
            {
                stringQuery.Replace("SET @CustomerToExcludeId = NULL",
                    "SET @CustomerToExcludeId = " + CustomerToExcludeId);
            }

            #region Dates

            if (StartDate != null)
            {
                // The date is written as day-month-year with dashes, and SQL Server's CONVERT
                // style 105 reads dd-mm-yyyy. The ToString pattern and the style number have to
                // stay matched. The time part is dropped by the format.
                stringQuery.Replace("SET @StartDate = NULL",
                    "SET @StartDate = CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (EndDate != null)
            {
                stringQuery.Replace("SET @EndDate = NULL",
                    "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (ShippingStartDate != null)
            {
                // Shipping dates use the same day-month-year text and style 105 as the order dates
                // above.
                stringQuery.Replace("SET @ShippingStartDate = NULL",
                    "SET @ShippingStartDate = CONVERT(datetime, '" + (ShippingStartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (ShippingEndDate != null)
            {
                stringQuery.Replace("SET @ShippingEndDate = NULL",
                    "SET @ShippingEndDate = CONVERT(datetime, '" + (ShippingEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            #endregion

            if (!ProductId.IsNullOrZero())
            {
                // ProductId and ProductCategoryId are the two values written by
                // ProductGroupsProductCategoriesViewModel through its setter lambdas.
                stringQuery.Replace("SET @ProductId = NULL",
                    "SET @ProductId = " + ProductId);
            }

            if (!ProductCategoryId.IsNullOrZero())
            {
                stringQuery.Replace("SET @ProductCategoryId = NULL",
                    "SET @ProductCategoryId = " + ProductCategoryId);
            }

            if (DocumentNumber != null)
            {
                // The placeholder here is an empty string literal, not NULL. Each single quote in
                // the number is doubled to fit inside a SQL string, so O'B becomes 'O''B'.
                stringQuery.Replace("SET @DocumentNumber = ''",
                                    "SET @DocumentNumber = '" + DocumentNumber.Replace("'", "''") + "'");
            }

            if (!UserId.IsNullOrZero())
            {
                stringQuery.Replace("SET @UserId = NULL",
                    "SET @UserId = " + UserId);
            }

            if (!CostId.IsNullOrZero())
            {
                stringQuery.Replace("SET @CostId = NULL",
                    "SET @CostId = " + CostId);
            }
            else
            {
                // A cost is chosen in this order: SilentCostId first, then MinCostId, then
                // CostModel.CostAId. For example, an employee with SilentCostId 0 and MinCostId 4
                // gets "SET @CostId = 4".
                var user = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity());
                // The session entity is cast to Employee. A user whose personal information is not
                // an Employee falls back to CostModel.CostAId.
                var employee = (user.PersonalInformationsEntity as Employee);
                var costId = employee?.SilentCostId;
                // A null employee makes costId null through the null-conditional operator, so both
                // checks fall through to CostAId.
                if (costId.IsNullOrZero())
                {
                    costId = employee?.MinCostId;
                }
                if (costId.IsNullOrZero())
                {
                    costId = CostModel.CostAId;
                }
                stringQuery.Replace("SET @CostId = NULL",
                    "SET @CostId = " + costId);
            }

            #endregion

            // This is always written, unlike the other filters. Because the placeholder default is
            // 0, a false flag leaves the text unchanged, and a true flag makes it 1.
            stringQuery.Replace("SET @HideOrdersWithoutBom = 0",
                $"SET @HideOrdersWithoutBom = {(HideOrdersWithoutBom ? 1 : 0)}");

            if (BusinessUnitSelectionViewModel.SelectedIds.Any())
            {
                List<string> businessUnitsIds = new List<string>();
                foreach (var businessUnitId in this.BusinessUnitSelectionViewModel.SelectedIds)
                {
                    businessUnitsIds.Add($"({businessUnitId})");
                }
                // Works like the destinations insert. Selected unit ids 2 and 5 turn the commented
                // line into "INSERT @BusinessUnits(Id) VALUES (2), (5)". With no selection, the
                // line stays a comment.
                stringQuery.Replace("--INSERT @BusinessUnits(Id) VALUES ()", "INSERT @BusinessUnits(Id) VALUES " + string.Join(", ", businessUnitsIds));
            }

            // The result is the full query with every applicable placeholder filled in. Filters
            // that were not set keep their NULL, empty or zero defaults.
            return stringQuery.ToString();

        }

        #endregion

        #region Is Sheet Order

        /// <summary>
        /// Obtiene el parámetro IsSheetOrder en función del valor del filtro de tipo de pedido
        /// </summary>
        /// <param name="orderTypeId">Filtro de tipo de pedido</param>
        /// <returns>Valor del parámetro IsSheetOrder</returns>
        private int? _getIsSheetOrderParam(int? orderTypeId)
        {
            // No order type filter means the sheet question has no answer, so null is returned
            // rather than 0.
            if (orderTypeId == null)
            {
                return null;
            }
            // 1 when the order type is the sheets order type from OrderModel.SheetsOrderId, 0 for
            // any other id.
            return orderTypeId == OrderModel.SheetsOrderId ? 1 : 0;
        }

        #endregion

        #region Crystal Templates

        /// <summary>
        /// Holds the template list after its first build. It is never reset in this class.
        /// </summary>
        private List<CrystalTemplate> _crystalTemplates;

        /// <summary>
        /// Lista de plantillas de crystal disponibles
        /// </summary>
        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                // The list is built once, using the OrderTypeId at the moment of the first read.
                // Changing the order type afterwards does not rebuild it.
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();

                    int? isSheetOrderParam = _getIsSheetOrderParam(OrderTypeId);
                    // Only the sheets order type reaches this branch. A null or other order type
                    // uses the standard list in the else branch.
                    if (isSheetOrderParam == 1)
                    {
                        // Se comprueba si existen los archivos de plantillas de pliegos.
                        // En caso de que existan se muestran esas plantillas en el listado,
                        // de lo contrario se muestran las plantillas estándar.
                        if (ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SalesOrderRowsReport\SheetsSalesOrderRowsCrystal.rpt"))
                        {
                            var crystalTemplate1 = new CrystalTemplate(1, "Template 1", Resources.Crystals_SheetsSalesOrderRowsReport_Description, @"SalesOrderRowsReport\SheetsSalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate1);
                        }
                        else
                        {
                            // Without the sheets file, template 1 falls back to the standard
                            // description and file, so id 1 is always present in this branch.
                            var crystalTemplate1 = new CrystalTemplate(1, "Template 1", Resources.Crystals_SalesOrderRowsReport_Description, @"SalesOrderRowsReport\SalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate1);
                        }

                        // Templates 2 to 6 are each added only when their .rpt file exists in the
                        // client templates folder. The list can therefore skip ids, for example 1,
                        // 3, 6.
                        if (ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SalesOrderRowsReport\SalesOrderRowsGroupedByCustomerCrystal.rpt"))
                        {
                            var crystalTemplate2 = new CrystalTemplate(2, "Template 2", Resources.Crystals_SalesOrderRowsGroupedByCustomerCrystal_Description, @"SalesOrderRowsReport\SalesOrderRowsGroupedByCustomerCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate2);
                        }

                        if (ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SalesOrderRowsReport\ValueSalesOrderRowsCrystal.rpt"))
                        {
                            var crystalTemplate3 = new CrystalTemplate(3, "Template 3", Resources.Crystals_ValueSalesOrderRowsReport_Description, @"SalesOrderRowsReport\ValueSalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate3);
                        }

                        if (ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SalesOrderRowsReport\ExternalSalesOrderRowsCrystal.rpt"))
                        {
                            var crystalTemplate4 = new CrystalTemplate(4, "Template 4", Resources.Crystals_ExternalSalesOrderRowsReport_Description, @"SalesOrderRowsReport\ExternalSalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate4);
                        }

                        if (ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SalesOrderRowsReport\SalesOrderRowsBySalesAgentCrystal.rpt"))
                        {
                            var crystalTemplate5 = new CrystalTemplate(5, "Template 5", Resources.Crystals_SalesOrderRowsBySalesAgent_Description, @"SalesOrderRowsReport\SalesOrderRowsBySalesAgentCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate5);
                        }

                        if (ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SalesOrderRowsReport\AvailableSalesOrderRowsCrystal.rpt"))
                        {
                            var crystalTemplate6 = new CrystalTemplate(6, "Template 6", Resources.Crystals_AvailableSalesOrderRows_Description, @"SalesOrderRowsReport\AvailableSalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate6);
                        }
                    }
                    else
                    {
                        // In the standard branch, template 1 is added without checking that its
                        // file exists. CanExportCrystal makes that check before export.
                        var crystalTemplate1 = new CrystalTemplate(1, "Template 1", Resources.Crystals_SalesOrderRowsReport_Description, @"SalesOrderRowsReport\SalesOrderRowsCrystal.rpt");
                        _crystalTemplates.Add(crystalTemplate1);

                        if (ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SalesOrderRowsReport\SalesOrderRowsGroupedByCustomerCrystal.rpt"))
                        {
                            var crystalTemplate2 = new CrystalTemplate(2, "Template 2", Resources.Crystals_SalesOrderRowsGroupedByCustomerCrystal_Description, @"SalesOrderRowsReport\SalesOrderRowsGroupedByCustomerCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate2);
                        }

                        if (ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SalesOrderRowsReport\ValueSalesOrderRowsCrystal.rpt"))
                        {
                            var crystalTemplate3 = new CrystalTemplate(3, "Template 3", Resources.Crystals_ValueSalesOrderRowsReport_Description, @"SalesOrderRowsReport\ValueSalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate3);
                        }

                        if (ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SalesOrderRowsReport\ExternalSalesOrderRowsCrystal.rpt"))
                        {
                            var crystalTemplate4 = new CrystalTemplate(4, "Template 4", Resources.Crystals_ExternalSalesOrderRowsReport_Description, @"SalesOrderRowsReport\ExternalSalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate4);
                        }

                        if (ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SalesOrderRowsReport\SalesOrderRowsBySalesAgentCrystal.rpt"))
                        {
                            var crystalTemplate5 = new CrystalTemplate(5, "Template 5", Resources.Crystals_SalesOrderRowsBySalesAgent_Description, @"SalesOrderRowsReport\SalesOrderRowsBySalesAgentCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate5);
                        }

                        if (ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SalesOrderRowsReport\AvailableSalesOrderRowsCrystal.rpt"))
                        {
                            var crystalTemplate6 = new CrystalTemplate(6, "Template 6", Resources.Crystals_AvailableSalesOrderRows_Description, @"SalesOrderRowsReport\AvailableSalesOrderRowsCrystal.rpt");
                            _crystalTemplates.Add(crystalTemplate6);
                        }
                    }
                }
                // With the paths above, the list always holds template 1, plus any of templates 2
                // to 6 whose files were found when it was built.
                return _crystalTemplates;
            }
        }

        #endregion

        #region Export Crystal

        /// <summary>
        /// Valida si se puede exportar desde Crystal
        /// </summary>
        public override bool CanExportCrystal()
        {
            // Por defecto, comprobamos que exista la plantilla principal
            if (!ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SalesOrderRowsReport\SalesOrderRowsCrystal.rpt"))
            {
                // The Crystal export is offered only when the main SalesOrderRowsCrystal.rpt
                // template is present in the client templates folder.
                return false;
            }
            // Otherwise the answer comes from ValidateFilter, which accepts every filter state in
            // this class.
            return ValidateFilter();
        }

        /// <summary>
        /// Exportación desde Crystal
        /// </summary>
        public override async void ExportCrystal()
        {
            try
            {
                // GetCrystalTemplatePath comes from the base class. A null or empty path means
                // nothing is opened.
                string finalPath = await GetCrystalTemplatePath();

                if (!string.IsNullOrEmpty(finalPath))
                {
                    // Every filter is passed as raw values rather than as SQL. CostId goes in as
                    // stored, without the user-cost fallback that GetCustomQuery applies.
                    // DestinationModels is passed as the whole list with its checked flags.
                    var crystalViewer = new SalesOrderRowsReportCrystalViewerViewModel(finalPath, DocumentNumber, ProductId, OrderTypeId, UserId, CustomerId, CostId, CustomerToExcludeId, SalesAgentId, CommercialId, Commercial2Id, StartDate, EndDate, ShippingStartDate, ShippingEndDate, ToolId, OrdersFilterId, HideOrdersWithoutBom, GroupType, DestinationModels, this.BusinessUnitSelectionViewModel.SelectedIds, ProductCategoryId);
                    // The viewer opens maximized and centered. Its title comes from the resource
                    // key given as the second argument.
                    UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(new CrystalViewerWindow(crystalViewer)
                    {
                        SizeToContent = SizeToContent.Manual,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        WindowState = WindowState.Maximized,
                    }, "Views.MainWindow.Menu.Items.SalesOrderRowsReport.Text");
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Export PDF

        /// <summary>
        /// Valida si se puede exportar a PDF
        /// </summary>
        public override bool CanExportPdf()
        {
            // PDF export needs rows that are already loaded. A null collection or an empty one
            // both disable it.
            return SalesOrderRowModels != null && SalesOrderRowModels.Count > 0;
        }

        /// <summary>
        /// Exportación a PDF
        /// </summary>
        public override async void ExportPdf()
        {
            ProgressDialogController loader = null;
            try
            {
                loader = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, string.Empty, string.Empty);
                // The progress dialog is opened before the database lookup and the export, and
                // closed when the export ends, whether it succeeds or fails.
                loader.SetIndeterminate();

                // The PDF comes from the rows in SalesOrderRowModels, wrapped in a
                // SalesOrderRowReportModel. The report query is not run again.
                var pdfExporter = new PdfExporter<SalesOrderRow>()
                {
                    DataSource = new SalesOrderRowReportModel(SalesOrderRowModels)
                };

                PdfTemplate pdfTemplates;
                // A short-lived context is opened on the selected connection string and disposed
                // right after the template lookup.
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The template is found by the name of its type combo item. AsNoTracking
                    // detaches the result from the context, which is about to be disposed. When no
                    // row matches, FirstOrDefault yields null, and that null is passed on to
                    // PdfTemplateModel.
                    pdfTemplates = db.PdfTemplates.Where(x => x.TypeIdComboBoxItem.Name == "SalesOrderRowsReport").AsNoTracking().FirstOrDefault();
                }
                var pdfTemplateModel = new PdfTemplateModel(pdfTemplates);
                // No file name is given, and a fresh Progress<int> is passed with no handler
                // attached, so progress goes unreported.
                var filePath = await Exporter.ExportTask(pdfExporter, pdfTemplateModel, fileName: null, progress: new Progress<int>());
                // The returned path is opened with Process.Start, which on the .NET Framework
                // hands the file to the application registered for it.
                System.Diagnostics.Process.Start(filePath);
            }
            catch (Exception)
            {
            }
            finally
            {
                // The loader is null when ShowProgressAsync itself failed, so this check stops
                // CloseAsync from being called on a dialog that never opened.
                if (loader != null)
                {
                    await loader.CloseAsync();
                }
            }
        }

        #endregion

        #region  ValidateFilter

        /// <summary>
        /// Valida si son correctos los valores de los filtros
        /// </summary>
        public override bool ValidateFilter()
        {
            // Always true, so every filter combination counts as valid, and CanExportCrystal rests
            // only on the template file check.
            return true;
        }
        #endregion
    }
}
