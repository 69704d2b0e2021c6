/*
 * Builds the filter screen for the production order row stocks report. Lazily loaded combo lists
 * and search lists supply the choices, and bound nullable properties hold the selections.
 * GetCustomQuery then rewrites fixed "SET @Name = default" lines of the report SQL with those
 * selections. Lookup data is read from the database on the first read of each property and then
 * kept for the instance's life, except the deposit list, which is reloaded whenever the deposit
 * type changes. ExportCrystal passes the same selections to a Crystal viewer, and export is
 * enabled only while the base template file exists and the validator accepts the filter.
 */
using ERP.Core.DynaReports;
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.ProductionOrderRowsStocksReport;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Core.ViewModels.ProductLines;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Core.Models;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Properties;
using ZetaLongPaths;
using ERP.Core.TelleVio.ProductionOrderRowsStocksReport;

namespace ERP.Core.ViewModels.DynaReports.ProductionOrderRowsStocksReport
{
    /// <summary>
    /// Report view model for the stocks report. The constructor passes the report name to
    /// BaseDynaReportViewModel and reads the configured value-type ids that GetCustomQuery and
    /// ExportCrystal compare against ProductionOrderRowsStocksValueTypeId.
    /// </summary>
    internal class ProductionOrderRowsStocksReportViewModel : BaseDynaReportViewModel
    {
        #region Properties

        /// <summary>
        /// Backing field filled on the first read of ProductsSearchListViewModel. Dispose disposes
        /// the instance and sets this field back to null.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;

        /// <summary>
        /// Each search list view model in this region is created with the screen's Window only when
        /// something first reads the property, so no search list is built before it is needed.
        /// </summary>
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
        }

        /// <summary>
        /// Backing field for the customer search list. Dispose disposes it and clears it, like the
        /// product search list.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;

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
        }

        /// <summary>
        /// Backing field for the production order row search list, created lazily with the screen's
        /// Window.
        /// </summary>
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;

        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }
                return _productionOrderRowsSearchListViewModel;
            }
        }

        /// <summary>
        /// Backing field for the FEFCO box search list, created lazily in the same way as the other
        /// search lists.
        /// </summary>
        private FefcoBoxesSearchListViewModel _fefcoBoxesSearchListViewModel;

        public FefcoBoxesSearchListViewModel FefcoBoxesSearchListViewModel
        {
            get
            {
                if (_fefcoBoxesSearchListViewModel == null)
                {
                    _fefcoBoxesSearchListViewModel = new FefcoBoxesSearchListViewModel(Window);
                }
                return _fefcoBoxesSearchListViewModel;
            }
        }

        /// <summary>
        /// Backing field for the product line search list. The getter sets CanAddPermission to
        /// false right after construction, before any caller receives the instance.
        /// </summary>
        private ProductLinesDynaSearchListViewModel _productLinesDynaSearchList;

        public ProductLinesDynaSearchListViewModel ProductLinesDynaSearchList
        {
            get
            {
                if (_productLinesDynaSearchList == null)
                {
                    _productLinesDynaSearchList = new ProductLinesDynaSearchListViewModel(Window);
                    // Adding new product lines from this search is turned off.
                    _productLinesDynaSearchList.CanAddPermission = false;
                }
                return _productLinesDynaSearchList;
            }
        }

        /// <summary>
        /// Cached id-to-label map of deposit types. It stays null until first read, and after that
        /// it is never reloaded.
        /// </summary>
        private Dictionary<int, string> _depositTypeComboItems;

        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (_depositTypeComboItems == null)
                {
                    // The model is disposed when the using block ends. ToDictionary has already
                    // materialised the query by then, so the cached dictionary does not depend on
                    // the model.
                    using (var depositTypeModel = new ERP.Core.Models.ComboBoxItemModel())
                    {
                        // Deposit types are combo box items grouped under "DepositTypes", with
                        // labels resolved from resource keys. ToDictionary relies on ids being
                        // unique.
                        _depositTypeComboItems = depositTypeModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes", new List<string> { "ComboBox" }).Select(x => new { x.Id, Resource = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Resource);
                    }
                }
                return _depositTypeComboItems;
            }
        }

        /// <summary>
        /// Starts as every non-deleted deposit on first read. The DepositTypeId setter later
        /// replaces it with a list filtered by type.
        /// </summary>
        private Dictionary<int, string> _depositComboItems;
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                    {
                        // Labels are the deposit descriptions as stored. ToDictionary throws if
                        // two deposits share an id.
                        _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _depositComboItems;
            }
            // The setter swaps in a whole new dictionary and then notifies. Dictionary raises no
            // change events itself, so the notification is the only signal a bound combo gets.
            set
            {
                _depositComboItems = value;
                NotifyPropertyChanged("DepositComboItems");
            }
        }

        /// <summary>
        /// Cached product category labels, built once on first read.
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
                        // Each label joins code and description. For example, code "A1" with
                        // description "Boxes" shows as "A1 - Boxes".
                        _productCategoryComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Description = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _productCategoryComboItems;
            }
        }

        /// <summary>
        /// Cached product group labels, built once on first read.
        /// </summary>
        private Dictionary<int, string> _productGroupComboItems;

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (ProductGroupModel productGroupModel = new ProductGroupModel())
                    {
                        // Unlike categories, product groups are labelled by description alone,
                        // without the code.
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _productGroupComboItems;
            }
        }

        /// <summary>
        /// Cached order type labels, built once on first read.
        /// </summary>
        private Dictionary<int, string> _orderTypeComboItems;

        public Dictionary<int, string> OrderTypeComboItems
        {
            get
            {
                if (_orderTypeComboItems == null)
                {
                    using (var orderTypeModel = new ERP.Core.Models.ComboBoxItemModel())
                    {
                        //SAT.034.056 - Make the excluding of folding carton boxes company configurable
                        int foldingCartonBoxesId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.OrderTypes:FoldingCartonBoxes");

                        // Only non-deleted items of the "OrderTypes" combo box are kept. Labels
                        // are looked up by resource key, so they follow the application's
                        // resources rather than a stored description.
                        _orderTypeComboItems = orderTypeModel
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "OrderTypes" && x.Id != foldingCartonBoxesId, new List<string> { "ComboBox" })
                            .Select(x => new { x.Id, Resource = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Resource);
                    }                        
                }
                return _orderTypeComboItems;
            }
        }

        /// <summary>
        /// Cached value-type labels, built once on first read.
        /// </summary>
        private Dictionary<int, string> _productionOrderRowsStocksValueTypeComboItems;

        public Dictionary<int, string> ProductionOrderRowsStocksValueTypeComboItems
        {
            get
            {
                if (_productionOrderRowsStocksValueTypeComboItems == null)
                {
                    using (var productionOrderRowsStocksValueTypeModel = new ERP.Core.Models.ComboBoxItemModel())
                    {
                        // Value types come from the "ProductionOrderRowsStocksValueTypes" combo
                        // box. Their ids are compared against the configured ids read in the
                        // constructor.
                        _productionOrderRowsStocksValueTypeComboItems = productionOrderRowsStocksValueTypeModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProductionOrderRowsStocksValueTypes", new List<string> { "ComboBox" }).Select(x => new { x.Id, Resource = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Resource);
                    }                        
                }
                return _productionOrderRowsStocksValueTypeComboItems;
            }
        }
        
        /// <summary>
        /// Configured id of the sales order row price value type. GetCustomQuery and ExportCrystal
        /// both turn a match with ProductionOrderRowsStocksValueTypeId into the use-sales-price
        /// flag.
        /// </summary>
        public int ValueTypeSalesOrderRowPrice;
        /// <summary>
        /// Configured id of the average or last purchase price value type, read in the constructor.
        /// </summary>
        public int ValueTypeAveragePurchasePriceOrLastPurchasePrice;

        /// <summary>
        /// Backing field for the shared group, category and product picker, built once on first
        /// read.
        /// </summary>
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The delegates let the picker read and write this view model's
                    // ProductGroupId, ProductCategoryId and ProductId directly, so choices made in
                    // it reach GetCustomQuery and raise these properties' notifications. The read
                    // delegates turn a null id into 0 before handing it over.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        new Action<int?>(value => ProductGroupId = value),
                        new Func<int?>(() => ProductGroupId ?? 0),
                        new Action<int?>(value => ProductCategoryId = value),
                        new Func<int?>(() => ProductCategoryId ?? 0),
                        new Action<int?>(value => ProductId = value),
                        new Func<int?>(() => ProductId ?? 0),
                        false, true, true, true);

                    // Groups are limited to finished goods. BuildList runs after the filter is
                    // added so the first list already respects it.
                    int finishedGoodId = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                    // The finished-good id is held in a local that the lambda captures, so the
                    // added where expression compares every product group's ProductTypeId with
                    // that single value.
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == finishedGoodId);
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.BuildList();
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Backing field for the checkable category list used for multi-category filtering.
        /// </summary>
        private ObservableCollection<ProductCategoryModel> _productCategoryModels;
        public ObservableCollection<ProductCategoryModel> ProductCategoryModels
        {
            get
            {
                if (_productCategoryModels == null)
                {
                    // Categories are read through a new ErpDatabaseContainer on the selected
                    // connection string. The using block disposes that container once the list is
                    // built.
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // ToList runs the query before the projection, because the
                        // ProductCategoryModel constructor cannot be translated to SQL by Entity
                        // Framework. Categories come sorted by code.
                        ObservableCollection<ProductCategoryModel> productCategoryModels = new ObservableCollection<ProductCategoryModel>(context.ProductCategories.Where(x => !x.IsDeleted).OrderBy(x=>x.Code).ToList().Select(x => new ProductCategoryModel(x)));
                        // Each ProductCategoryModel wraps one category entity and carries the
                        // IsChecked flag that SelectAll sets, GetCustomQuery reads, and
                        // ExportCrystal passes on with the collection.
                        _productCategoryModels = productCategoryModels;
                    }
                }
                return _productCategoryModels;
            }
            set
            {
                _productCategoryModels = value;
                NotifyPropertyChanged("ProductCategoryModels");
            }
        }

        bool _isMultipleProductCategorySelected;
        public bool IsMultipleProductCategorySelected
        {
            get
            {
                return _isMultipleProductCategorySelected;
            }
            set
            {
                _isMultipleProductCategorySelected = value;
                NotifyPropertyChanged("IsMultipleProductCategorySelected");
            }
        }

        bool _selectAll;
        /// <summary>
        /// Setting SelectAll to false unchecks every category, including ones that were checked one
        /// by one before.
        /// </summary>
        public bool SelectAll
        {
            get { return _selectAll; }
            set
            {
                _selectAll = value;

                if (value)
                {
                    // ToList copies the collection before setting the flags, so the loop does not
                    // enumerate the ObservableCollection directly.
                    ProductCategoryModels.ToList().ForEach(s => s.IsChecked = true);
                }
                else
                {
                    ProductCategoryModels.ToList().ForEach(s => s.IsChecked = false);
                }
                NotifyPropertyChanged("SelectAll");
            }
        }

        /// <summary>
        /// The order type is not written into the SQL as an id. GetCustomQuery maps it through
        /// _getIsSheetOrderParam to a sheet flag, while ExportCrystal passes the raw id.
        /// </summary>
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

        /// <summary>
        /// Like the other nullable ids below, a null customer means no filter, and GetCustomQuery
        /// writes it into the query as NULL.
        /// </summary>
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
                NotifyPropertyChanged("CustomerId");
            }
        }

        private bool _isFinished;
        public bool IsFinished
        {
            get
            {
                return _isFinished;
            }
            set
            {
                _isFinished = value;
                NotifyPropertyChanged("IsFinished");
            }
        }

        /// <summary>
        /// ProductId is also written by the picker's delegates, so a product chosen there raises
        /// this notification too.
        /// </summary>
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
                NotifyPropertyChanged("ProductId");
            }
        }

        /// <summary>
        /// Product line filter, written into the query as its id or NULL.
        /// </summary>
        private int? _productLineId;
        public int? ProductLineId
        {
            get
            {
                return _productLineId;
            }
            set
            {
                _productLineId = value;
                NotifyPropertyChanged("ProductLineId");
            }
        }

        /// <summary>
        /// Single-category filter, separate from the multiple selection held in
        /// ProductCategoryModels. Both are sent to the query.
        /// </summary>
        private int? _productCategoryId;
        public int? ProductCategoryId
        {
            get
            {
                return _productCategoryId;
            }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        /// <summary>
        /// ProductGroupId is written by the picker's delegates as well as by direct bindings.
        /// </summary>
        private int? _productGroupId;
        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }

        private int? _depositTypeId;
        public int? DepositTypeId
        {
            get
            {
                return _depositTypeId;
            }
            // Changing the deposit type reloads the deposit list. A null type shows all
            // non-deleted deposits, while a set type shows only deposits of that type. Assigning
            // through DepositComboItems raises its change notification.
            set
            {
                _depositTypeId = value;

                // A new model is opened and the deposit list is queried on every assignment, even
                // when the value is unchanged.
                using (var depositModel = new DepositModel())
                {
                    // Each branch builds a new dictionary, so the combo receives a new instance
                    // and rebinds.
                    if (!value.HasValue)
                    {
                        DepositComboItems = depositModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                    else
                    {
                        // The comparison with the nullable value keeps only deposits whose
                        // DepositTypeId equals the chosen type.
                        DepositComboItems = depositModel.GetEntities(x => !x.IsDeleted && x.DepositTypeId == value)
                            .Select(x => new { x.Id, x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                // DepositTypeId is notified after DepositComboItems, so listeners see the new
                // deposit list before they see the new type.
                NotifyPropertyChanged("DepositTypeId");
            }
        }

        /// <summary>
        /// Deposit filter, chosen from DepositComboItems and written into the query as its id or
        /// NULL.
        /// </summary>
        private int? _depositId;
        public int? DepositId
        {
            get
            {
                return _depositId;
            }
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        /// <summary>
        /// FEFCO box filter, written into the query as its id or NULL.
        /// </summary>
        private int? _fefcoBoxId;
        public int? FefcoBoxId
        {
            get
            {
                return _fefcoBoxId;
            }
            set
            {
                _fefcoBoxId = value;
                NotifyPropertyChanged("FefcoBoxId");
            }
        }

        /// <summary>
        /// A null date here does not mean no filter. GetCustomQuery substitutes today's date for
        /// it.
        /// </summary>
        private DateTime? _situationAtDate;
        public DateTime? SituationAtDate
        {
            get
            {
                return _situationAtDate;
            }
            set
            {
                _situationAtDate = value;
                NotifyPropertyChanged("SituationAtDate");
            }
        }
        
        /// <summary>
        /// Days-in-stock filter. Null is sent to the query as NULL, and any number is sent as
        /// written.
        /// </summary>
        private int? _daysInStock;
        public int? DaysInStock
        {
            get
            {
                return _daysInStock;
            }
            set
            {
                _daysInStock = value;
                NotifyPropertyChanged("DaysInStock");
            }
        }


        /// <summary>
        /// Percentage decrease sent to the query. The constructor starts it at 0, and null is
        /// accepted and sent as NULL.
        /// </summary>
        private decimal? _decreasePercentage;
        public decimal? DecreasePercentage
        {
            get
            {
                return _decreasePercentage;
            }
            set
            {
                // For example, typing 150 first stores 150. The nested call then stores 100 and
                // notifies, and the outer call notifies again, so the bound box shows 100. A value
                // of -5 ends as 0 in the same way. Null fails both comparisons and is kept.
                int maxPercentage = 100;

                _decreasePercentage = value;

                // Values are clamped to the range 0 to 100. The clamped value is assigned back
                // through the setter, so bindings are notified of the corrected value and not the
                // typed one.
                if (value < 0)
                {
                    _decreasePercentage = 0;
                    DecreasePercentage = _decreasePercentage;
                }
                else if (value > maxPercentage)
                {
                    DecreasePercentage = maxPercentage;
                }

                NotifyPropertyChanged(nameof(DecreasePercentage));
            }
        }

        /// <summary>
        /// Production order row filter, written into the query as its id or NULL.
        /// </summary>
        private int? _productionOrderRowId;

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { _productionOrderRowId = value; NotifyPropertyChanged("ProductionOrderRowId"); }
        }

        /// <summary>
        /// IsFiscal and IsManagement are set as a pair by ChangeRadioButtonSelectedIndex. Both
        /// start false, so the query receives 0 for each until a radio button is chosen.
        /// </summary>
        private bool _isFiscal;

        public bool IsFiscal
        {
            get { return _isFiscal; }
            set { _isFiscal = value; NotifyPropertyChanged("IsFiscal"); }
        }

        private bool _isManagement;

        public bool IsManagement
        {
            get { return _isManagement; }
            set { _isManagement = value; NotifyPropertyChanged("IsManagement"); }
        }

        /// <summary>
        /// Cached sales agent labels in "Code - Description" form, built once on first read.
        /// </summary>
        private Dictionary<int, string> _salesAgentsComboItems;
        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                if (_salesAgentsComboItems == null)
                {
                    using (var salesAgentsModel = new SalesAgentModel())
                    {
                        _salesAgentsComboItems = salesAgentsModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Description = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _salesAgentsComboItems;
            }
        }

        /// <summary>
        /// Cached commercial labels, built once on first read.
        /// </summary>
        private Dictionary<int, string> _commercialComboItems;
        public Dictionary<int, string> CommercialComboItems
        {
            get
            {
                if (_commercialComboItems == null)
                {
                    using (var commercialModel = new CommercialModel())
                    {
                        // The entities are turned into the dictionary directly, without a Select
                        // projection. The labels use the same code-and-description form as sales
                        // agents.
                        _commercialComboItems = commercialModel.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _commercialComboItems;
            }
        }

        /// <summary>
        /// Starts at the configured sales order row price id, which the constructor sets on the
        /// field without raising a notification.
        /// </summary>
        private int? _productionOrderRowsStocksValueTypeId;
        public int? ProductionOrderRowsStocksValueTypeId
        {
            get
            {
                return _productionOrderRowsStocksValueTypeId;
            }
            set
            {
                _productionOrderRowsStocksValueTypeId = value;
                NotifyPropertyChanged("ProductionOrderRowsStocksValueTypeId");
            }
        }
        
        /// <summary>
        /// Commercial filter, written into the query as its id or NULL.
        /// </summary>
        private int? _commercialId;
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

        /// <summary>
        /// Sales agent filter, written into the query as its id or NULL.
        /// </summary>
        private int? _salesAgentId;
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
        
        private DelegateCommand _openOrderCommand;
        public DelegateCommand OpenOrderCommand
        {
            get
            {
                if (_openOrderCommand == null)
                {
                    // The command parameter is cast to ProductionOrderRowModel, so a parameter of
                    // any other type throws InvalidCastException. A null parameter reaches
                    // OpenOrder as null.
                    _openOrderCommand = new DelegateCommand(param => OpenOrder((ProductionOrderRowModel)param));
                }
                return _openOrderCommand;
            }
        }

        private DelegateCommand _changeRadioButtonSelectedIndexCommand;
        public DelegateCommand ChangeRadioButtonSelectedIndexCommand
        {
            get
            {
                if (_changeRadioButtonSelectedIndexCommand == null)
                {
                    // The can-execute delegate always returns true, so the command is never
                    // disabled.
                    _changeRadioButtonSelectedIndexCommand = new DelegateCommand(param => ChangeRadioButtonSelectedIndex(param), param => CanChangeRadioButtonSelectedIndex());
                }
                return _changeRadioButtonSelectedIndexCommand;
            }
        }

        /// <summary>
        /// Cache of the Crystal templates, filled on the first read of CrystalTemplates.
        /// </summary>
        private List<CrystalTemplate> _crystalTemplates;

        /// <summary>
        /// Set once Dispose(bool) has run, so later calls skip the release step.
        /// </summary>
        private bool disposedValue;

        #endregion Properties

        #region Contructors

        /// <summary>
        /// Both value-type ids are read from configuration. The initial value type is the sales
        /// order row price, so UseSalesOrderRowPrice starts at 1.
        /// </summary>
        public ProductionOrderRowsStocksReportViewModel(string dynaReportName) : base(dynaReportName)
        {
            // The same configuration key is read again for the initial value type, so the two
            // values start equal and @UseSalesOrderRowPrice starts at 1.
            ValueTypeSalesOrderRowPrice = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice");
            ValueTypeAveragePurchasePriceOrLastPurchasePrice = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:AveragePurchasePriceOrLastPurchasePrice");

            // new decimal() is 0, so the decrease starts at 0 rather than null and is sent to the
            // query as 0.
            _decreasePercentage = new decimal();
            // Assigning the field instead of the property raises no change notification during
            // construction.
            _productionOrderRowsStocksValueTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice");
        }

        #endregion Constructors

        #region Methods

        public override string GetCustomQuery(string query)
        {
            StringBuilder newQuery = new StringBuilder();
            // The incoming query is copied into the builder once, and every Replace below then
            // works on that one copy in order.
            newQuery.AppendLine(query);

            // The date is written as dd-MM-yyyy to match CONVERT style 105, so the database parses
            // it the same way whatever the client culture is. With no date chosen, today's date is
            // used rather than NULL, so the report always has a reference date.
            newQuery.Replace("SET @AtDate = NULL",
                string.Format("SET @AtDate = CONVERT(datetime, '{0}', 105)",
                    SituationAtDate != null ? SituationAtDate.Value.ToString("dd-MM-yyyy") : DateTime.Today.ToString("dd-MM-yyyy")));

            // Ints are written with ToString, and nullable ints without a value are written as the
            // NULL keyword.
            newQuery.Replace("SET @DaysInStock = NULL",
                string.Format("SET @DaysInStock = {0}",
                    DaysInStock != null ? DaysInStock.ToString() : "NULL"));

            newQuery.Replace("SET @ProductCategoryId = NULL",
                string.Format("SET @ProductCategoryId = {0}",
                    ProductCategoryId != null ? ProductCategoryId.ToString() : "NULL"));

            newQuery.Replace("SET @ProductGroupId = NULL",
                string.Format("SET @ProductGroupId = {0}",
                    ProductGroupId != null ? ProductGroupId.ToString() : "NULL"));

            newQuery.Replace("SET @ProductId = NULL",
                string.Format("SET @ProductId = {0}",
                    ProductId != null ? ProductId.ToString() : "NULL"));

            // Booleans become the literals 1 or 0. The SQL default for the fiscal flag is 0 and
            // the default for the management flag is 1, so each search string keeps its own
            // default.
            newQuery.Replace("SET @IsFiscal = 0", string.Format("SET @IsFiscal = {0}", IsFiscal ? "1" : "0"));

            newQuery.Replace("SET @IsManagement = 1", string.Format("SET @IsManagement = {0}", IsManagement ? "1" : "0"));

            newQuery.Replace("SET @ProductionOrderRowId = NULL",
                string.Format("SET @ProductionOrderRowId = {0}",
                    ProductionOrderRowId != null ? ProductionOrderRowId.ToString() : "NULL"));

            // This is 1 only when the selected value type equals the configured SalesOrderRowPrice
            // id. Any other choice, including null, gives 0.
            newQuery.Replace("SET @UseSalesOrderRowPrice = 1",
                string.Format("SET @UseSalesOrderRowPrice = {0}", (ProductionOrderRowsStocksValueTypeId == ValueTypeSalesOrderRowPrice) ? 1 : 0));

            newQuery.Replace("SET @CustomerId = NULL",
                string.Format("SET @CustomerId = {0}",
                    CustomerId != null ? CustomerId.ToString() : "NULL"));
            
            newQuery.Replace("SET @DepositTypeId = NULL",
                string.Format("SET @DepositTypeId = {0}",
                    DepositTypeId != null ? DepositTypeId.ToString() : "NULL"));

            // decimal.ToString follows the current culture, so a comma separator is swapped for a
            // dot to form a valid SQL literal. For example, "12,5" becomes "12.5".
            newQuery.Replace("SET @DecreasePercentage = 0",
                string.Format("SET @DecreasePercentage = {0}",
                    DecreasePercentage != null ? DecreasePercentage.ToString().Replace(',', '.') : "NULL"));

            // Deposit and deposit type are sent separately, so the query receives both even when
            // the deposit already belongs to the chosen type.
            newQuery.Replace("SET @DepositId = NULL",
                string.Format("SET @DepositId = {0}",
                    DepositId != null ? DepositId.ToString() : "NULL"));

            newQuery.Replace("SET @FefcoBoxId = NULL",
                string.Format("SET @FefcoBoxId = {0}",
                    FefcoBoxId != null ? FefcoBoxId.ToString() : "NULL"));

            // This maps the order type to a sheet flag: null gives NULL, the sheets order id gives
            // 1, and any other type gives 0.
            newQuery.Replace("SET @IsSheetOrder = NULL",
                string.Format("SET @IsSheetOrder = {0}",
                    _getIsSheetOrderParam(OrderTypeId) != null ? _getIsSheetOrderParam(OrderTypeId).ToString() : "NULL"));

            // Commercial, sales agent and product line follow the same id-or-NULL pattern as the
            // earlier filters.
            newQuery.Replace("SET @CommercialId = NULL",
                string.Format("SET @CommercialId = {0}",
                    CommercialId != null ? CommercialId.ToString() : "NULL"));

            newQuery.Replace("SET @SalesAgentId = NULL",
                string.Format("SET @SalesAgentId = {0}",
                    SalesAgentId != null ? SalesAgentId.ToString() : "NULL"));

            newQuery.Replace("SET @ProductLineId = NULL",
                string.Format("SET @ProductLineId = {0}",
                    ProductLineId != null ? ProductLineId.ToString() : "NULL"));

            // Each checked category becomes one VALUES tuple, so ids 3 and 7 give "(3), (7)". If
            // none are checked, the commented-out INSERT line is left untouched and the table
            // variable stays empty.
            List<string> productCategories = new List<string>();
            // Only categories whose IsChecked is true add a tuple. Their ids come from the wrapped
            // entity, not from the model.
            if (ProductCategoryModels.Any(x => x.IsChecked))
            {
                var exportProductCategories = ProductCategoryModels.Where(x => x.IsChecked).Select(x => x.Entity.Id);
                foreach (int productCategoryId in exportProductCategories)
                {
                    productCategories.Add("(" + productCategoryId.ToString() + ")");
                }
            }
            string joinProductionCategories = string.Join(", ", productCategories);
            // This check covers the case where nothing is checked, in which the join gives an
            // empty string and no INSERT is written.
            if (joinProductionCategories != string.Empty)
            {
                newQuery.Replace("--INSERT @ProductCategories(Id) VALUES ()", "INSERT @ProductCategories(Id) VALUES " + joinProductionCategories);
            }

            // The result is the original query with every matched default line replaced by the
            // current filter values.
            return newQuery.ToString();
        }

        /// <summary>
        /// This returns null when no order type is chosen, 1 for OrderModel.SheetsOrderId, and 0
        /// for every other type.
        /// </summary>
        int? _getIsSheetOrderParam(int? orderTypeId)
        {
            // A missing order type becomes NULL in the query, so order type does not filter the
            // rows.
            if (!orderTypeId.HasValue)
                return null;
            else if (orderTypeId == OrderModel.SheetsOrderId)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Can-execute check for the radio button command. It always allows the change.
        /// </summary>
        private bool CanChangeRadioButtonSelectedIndex()
        {
            return true;
        }

        /// <summary>
        /// Parameter "0" selects management and "1" selects fiscal, and each setting turns the
        /// other off. Any other value leaves both flags unchanged.
        /// </summary>
        private void ChangeRadioButtonSelectedIndex(object param)
        {
            // param.ToString() throws NullReferenceException on a null parameter. The two separate
            // checks can never both match, since "0" and "1" differ.
            if (param.ToString() == "0")
            {
                IsManagement = true;
                IsFiscal = false;
            }
            if (param.ToString() == "1")
            {
                IsManagement = false;
                IsFiscal = true;
            }

        }

        /// <summary>
        /// Re-evaluates the export command on each validation tick so the button follows filter
        /// validity and template presence.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            ExportCrystalCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #region Crystal
        /// <summary>
        /// The list is built once per instance, so template files added or removed afterwards are
        /// not seen until the screen is reopened. Template 2 switches between a valued version and
        /// a no-prices version depending on which file exists.
        /// </summary>
        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();
                    // Template 1 is always listed, and CanExportCrystal requires its file.
                    // Template paths are relative to the client templates folder.
                    CrystalTemplate crystalTemplate1 = new CrystalTemplate(1, "Template 1", ERP.Core.Properties.Resources.Crystals_ProductionOrderRowsReport_Description, "ProductionOrderRowsStocksReport\\ProductionOrderRowsStocksCrystal.rpt");

                    CrystalTemplate crystalTemplate2 = null;
                    // The existence check joins the client templates folder and the relative path
                    // with a backslash. This relative path is the one stored in the valued
                    // template.
                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\ProductionOrderRowsStocksReport\\ValueProductionOrderRowsStocksCrystal.rpt"))
                        crystalTemplate2 = new CrystalTemplate(2, "Template 2", ERP.Core.Properties.Resources.Crystals_ValueProductionOrderRowsReport_Description, "ProductionOrderRowsStocksReport\\ValueProductionOrderRowsStocksCrystal.rpt");
                    else
                        crystalTemplate2 = new CrystalTemplate(2, "Template 2", ERP.Core.Properties.Resources.Crystals_ProductionOrderRowsNoPricesReport_Description, "ProductionOrderRowsStocksReport\\ProductionOrderRowsStocksNoPricesCrystal.rpt");
                    // Templates are added in id order, 1 and 2 first, followed by 3 and 4 when
                    // they are present.
                    _crystalTemplates.Add(crystalTemplate1);
                    _crystalTemplates.Add(crystalTemplate2);

                    // The SSCC detail and by-province templates appear only when their files are
                    // present in the client templates folder.
                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\ProductionOrderRowsStocksReport\\ProductionOrderRowsStocksWithSsccDetailCrystal.rpt"))
                    {
                        // Template 3 reuses template 1's description resource, so the two are told
                        // apart only by name.
                        CrystalTemplate crystalTemplate3 = new CrystalTemplate(3, "Template 3", ERP.Core.Properties.Resources.Crystals_ProductionOrderRowsReport_Description, "ProductionOrderRowsStocksReport\\ProductionOrderRowsStocksWithSsccDetailCrystal.rpt");
                        _crystalTemplates.Add(crystalTemplate3);
                    }

                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\ProductionOrderRowsStocksReport\\ProductionOrderRowsStocksByProvinceCrystal.rpt"))
                    {
                        CrystalTemplate crystalTemplate = new CrystalTemplate(4, "Template 4", ERP.Core.Properties.Resources.Crystals_ProductionOrderRowsStocksByProvince_Description, "ProductionOrderRowsStocksReport\\ProductionOrderRowsStocksByProvinceCrystal.rpt");
                        _crystalTemplates.Add(crystalTemplate);
                    }
                }

                // Later reads return the same cached list without checking the files again.
                return _crystalTemplates;
            }
        }

        /// <summary>
        /// Export is disabled until the base template file exists and the filter passes validation.
        /// </summary>
        public override bool CanExportCrystal()
        {
            // Only the base template file is checked here. The filter validation decides the rest.
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\ProductionOrderRowsStocksReport\\ProductionOrderRowsStocksCrystal.rpt"))
            {
                return false;
            }

            // Returns the validator's verdict, so the export button follows the same rules as the
            // filter.
            return ValidateFilter();
        }

        /// <summary>
        /// The viewer opens only when a non-empty template path comes back. It receives the same
        /// filter values that GetCustomQuery writes into the SQL. Exceptions are caught here
        /// because an async void method would otherwise raise them on the UI thread.
        /// </summary>
        public override async void ExportCrystal()
        {
            try
            {
                // GetCrystalTemplatePath comes from the base class. A null or empty result ends
                // the method without opening anything.
                string template = await GetCrystalTemplatePath();
                if (!string.IsNullOrEmpty(template))
                {
                    // The value type is passed as a bool, using the same comparison GetCustomQuery
                    // uses for @UseSalesOrderRowPrice. The ProductCategoryModels collection itself
                    // is passed, so the viewer gets the same IsChecked flags.
                    ProductionOrderRowsStocksReportCrystalViewerViewModel productionOrderRowsStocksReportCrystalViewer = new ProductionOrderRowsStocksReportCrystalViewerViewModel(template, SituationAtDate, DaysInStock, ProductCategoryId, OrderTypeId,
                        ProductGroupId, ProductId, IsFiscal, IsManagement, ProductionOrderRowId, ProductionOrderRowsStocksValueTypeId == ValueTypeSalesOrderRowPrice, CustomerId, DepositId, DepositTypeId, ProductCategoryModels, DecreasePercentage, FefcoBoxId, SalesAgentId, CommercialId, ProductLineId);
                    // The viewer window opens maximised and centred, and the menu item's resource
                    // key is passed to WindowsManager.
                    WindowsManager.OpenWindow(new CrystalViewerWindow(productionOrderRowsStocksReportCrystalViewer)
                    {
                        SizeToContent = SizeToContent.Manual,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        WindowState = WindowState.Maximized
                    }, "Views.MainWindow.Menu.Items.ProductionOrderRowsStocks.Text");
                }
            }
            catch (Exception) { }
        }
        #endregion

        /// <summary>
        /// Opens the edit window of the production order that owns the row.
        /// </summary>
        public void OpenOrder(ProductionOrderRowModel model)
        {
            // Reads the production order id from the row's entity, so both model and model.Entity
            // must be non-null.
            OrderRowsViewListViewModel.OpenEditWindow(model.Entity.ProductionOrderId);
        }

        /// <summary>
        /// The validator is created on first use and then reused.
        /// </summary>
        public override bool ValidateFilter()
        {
            // The validator is created on first use here, and later calls reuse it.
            if (Validator == null)
            {
                Validator = new ProductionOrderRowsStocksReportValidator();
            }

            // base.Validate runs the validator that was just assigned and returns its result.
            return base.Validate();
        }

        #endregion Methods

        #region Dispose

        /// <summary>
        /// The base class is disposed first. The disposedValue flag makes repeated calls do
        /// nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed before the flag check, so it is disposed on every call,
            // including repeated ones.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Each search list is disposed, and its backing field is then cleared, so a
                    // later read of the property would build a new instance.
                    CustomersSearchListViewModel.Dispose();
                    _customersSearchListViewModel = null;

                    // The shared group, category and product picker is released in the same way,
                    // after the customer list.
                    ProductGroupsProductCategoriesViewModel.Dispose();
                    _productGroupsProductCategoriesViewModel = null;

                    ProductsSearchListViewModel.Dispose();
                    _productsSearchListViewModel = null;

                    ProductionOrderRowsSearchListViewModel.Dispose();
                    _productionOrderRowsSearchListViewModel = null;
                }

                // The flag is set even when disposing is false, so a later call with true does not
                // release the search lists.
                disposedValue = true;
            }
        }

        #endregion Dispose
    }
}
