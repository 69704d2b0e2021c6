/*
 * Backs an inventory movement report. Filter properties feed CreateReport: product group, category
 * or checked categories, product, warehouse type, warehouse, cost centers, an issue date range and
 * a fiscal or management mode. CreateReport builds Entity Framework filter expressions on the UI
 * thread, then runs the query and the stock arithmetic in a background task. For each product it
 * signs quantities up to the end date to get a final balance, sums loads and unloads inside the
 * date window, and derives the initial balance as final plus unloaded minus loaded. The rows land
 * in ProductTransactionRowModels, which gates PDF and Excel export; Crystal export passes the raw
 * filters to a viewer window instead.
 */
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.ProductTransactionRowsReport;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists;
using ERP.Core.ViewModels.CostCenters;
using ERP.Core.ViewModels.ProductTransactions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Domain.Components;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.Components;
using ERP.Core.Components.ProductsValues;
using ERP.Core.UserControls.ProductTransactionRowsReports;
using ERP.Domain.Components.Exporter;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Report view model whose generic arguments pair the row wrapper ProductTransactionRowModel
    /// with its entity ProductTransactionRow. StartReport, StopReport, DynamicList, Window and the
    /// Excel, PDF and Crystal export commands are used here without being declared in this class.
    /// Several methods below override virtual members that control command availability and
    /// exporting.
    /// </summary>
    public class ProductTransactionRowsReportViewModel : BaseReportViewModel<ProductTransactionRowModel,
        ProductTransactionRow>
    {
        #region Properties

        /// <summary>
        /// Backing field for the product search list, built on first read so it is bound to the
        /// same Window the report uses.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;

        /// <summary>
        /// Lazily created on first read. The ProductGroupId and ProductCategoryId setters reach
        /// into its paginator, so setting either of them also forces its creation.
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

            // Replacing the instance drops any default filters the group and category setters
            // added to the previous one.
            set { _productsSearchListViewModel = value; }
        }


        /// <summary>
        /// Cache of the product group choices. It is null until the getter first runs, and after
        /// that it is never reloaded for the life of this view model.
        /// </summary>
        private Dictionary<int, string> _productGroupComboItems;

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    // The model is disposed right after the dictionary is built, so ToDictionary
                    // must run the whole query inside the using block.
                    using (var productGroupModel = new ProductGroupModel())
                    {
                        // Keys are group ids. Values join code and description with a spaced
                        // hyphen: code A1 with description Sheets gives "A1 - Sheets". Deleted
                        // groups and groups excluded from inventory are left out, matching the
                        // inventory exclusions CreateReport applies to rows.
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted && !x.ExcludeFromInventory).OrderBy(x => x.Code)
                            .Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(
                                t => t.Id,
                                t => t.Description);
                    }
                }

                return _productGroupComboItems;
            }
        }
        

        /// <summary>
        /// Cache of the product category choices, filled once on first read and never refreshed.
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
                        // Same rules as the group list, but the label is the description alone,
                        // without the code.
                        _productCategoryComboItems = productCategoryModel
                            .GetEntities(x => !x.IsDeleted && !x.ExcludeFromInventory).OrderBy(x => x.Code).Select(
                                x => new { x.Id, x.Description }).ToDictionary(
                                t => t.Id,
                                t => t.Description);
                    }
                }

                return _productCategoryComboItems;
            }
        }

        /// <summary>
        /// Cache of the warehouse type choices, filled once on first read.
        /// </summary>
        private Dictionary<int, string> _depositTypeComboItems;

        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (_depositTypeComboItems == null)
                {
                    using (var dbContext = new ComboBoxItemModel())
                    {
                        // Warehouse types are generic combo box items. Only non-deleted items
                        // whose owning ComboBox has the description "DepositTypes" are taken, and
                        // the ComboBox navigation is passed in the include list.
                        var depositTypes = dbContext.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes",
                            new List<string>() { "ComboBox" });

                        // The display text comes from the resource lookup on each item's
                        // NameResourceKey, not from a stored description column.
                        _depositTypeComboItems = depositTypes.Select(x => new
                        {
                            x.Id,
                            Description = App.Resources.GetByKey(x.NameResourceKey)
                        }).ToDictionary(
                            t => t.Id,
                            t => t.Description);
                    }
                }

                return _depositTypeComboItems;
            }
        }

        /// <summary>
        /// Holds the warehouse choices. It starts with every non-deleted warehouse and is replaced
        /// by the DepositTypeId setter whenever the type filter changes.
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
                        _depositComboItems = depositModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, x.Description }).ToDictionary(
                                t => t.Id,
                                t => t.Description);
                    }
                }

                return _depositComboItems;
            }

            // The setter notifies so that a bound combo box picks up the list that DepositTypeId
            // rebuilds.
            set
            {
                _depositComboItems = value;
                NotifyPropertyChanged(nameof(DepositComboItems));
            }
        }

        /// <summary>
        /// Chosen export format. It is null until first read.
        /// </summary>
        private IGenericFormatExporter<ProductTransactionRow> _selectedFormatExporter;

        public IGenericFormatExporter<ProductTransactionRow> SelectedFormatExporter
        {
            get
            {
                if (_selectedFormatExporter == null)
                {
                    // Falls back to the first available exporter, which is the XLS exporter given
                    // the order AvailableFormatExporters adds them in.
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

        private ObservableCollection<IGenericFormatExporter<ProductTransactionRow>> _availableFormatExporters;

        public ObservableCollection<IGenericFormatExporter<ProductTransactionRow>> AvailableFormatExporters
        {
            get
            {
                // Built once, with the XLS exporter first and the PDF exporter second. That order
                // decides the default SelectedFormatExporter.
                if (_availableFormatExporters == null)
                {
                    _availableFormatExporters = new ObservableCollection<IGenericFormatExporter<ProductTransactionRow>>();
                    _availableFormatExporters.Add(new XlsExporter<ProductTransactionRow>());
                    _availableFormatExporters.Add(new PdfExporter<ProductTransactionRow>());
                }

                return _availableFormatExporters;
            }
        }

        /// <summary>
        /// Group, category and product picker, created on first read.
        /// </summary>
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The picker gets setter and getter delegates instead of direct references.
                    // Its choices therefore write straight into ProductGroupId, ProductCategoryId
                    // and ProductId and run their side effects. It reads an unset choice back as 0
                    // rather than null.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => { ProductGroupId = value; },
                        () => ProductGroupId ?? 0,
                        value => { ProductCategoryId = value; },
                        () => ProductCategoryId ?? 0,
                        value => { ProductId = value; },
                        () => ProductId ?? 0,
                        false
                        ,true
                        ,true
                        ,true
                        );
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Category list used for multi-selection, where each model carries its own IsChecked
        /// state.
        /// </summary>
        private ObservableCollection<ProductCategoryModel> _productCategoryModels;
        public ObservableCollection<ProductCategoryModel> ProductCategoryModels
        {
            get
            {
                if (_productCategoryModels == null)
                {
                    // Opens its own ErpDatabaseContainer on the selected connection string instead
                    // of a model class. The context is disposed once the collection is built.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // ToList runs the query before the Select, so each ProductCategoryModel is
                        // constructed in memory, because LINQ to Entities cannot translate a
                        // constructor call with arguments. Categories are sorted by code, and
                        // deleted ones and ones excluded from inventory are skipped.
                        _productCategoryModels =
                            new ObservableCollection<ProductCategoryModel>(dbContext.ProductCategories
                                    .Where(x => !x.IsDeleted && !x.ExcludeFromInventory).OrderBy(x => x.Code).ToList()
                                    .Select(x => new ProductCategoryModel(x)));
                    }
                }

                return _productCategoryModels;
            }
            set
            {
                _productCategoryModels = value;
                NotifyPropertyChanged(nameof(ProductCategoryModels));
            }
        }

        private CostCenterSelectionViewModel _costCenterSelectionViewModel;
        /// <summary>
        /// Created on first access with the cost center label resource. CostCenterSelectedIds,
        /// CreateReport and ExportCrystal all read its SelectedIds.
        /// </summary>
        public CostCenterSelectionViewModel CostCenterSelectionViewModel =>
            _costCenterSelectionViewModel ?? (_costCenterSelectionViewModel = new CostCenterSelectionViewModel(Resources.Entities_CostCenter_CostCenter_Label));


        private bool _selectAll;
        /// <summary>
        /// Ticks or unticks every category model at once. If this is the first access, the category
        /// list is loaded from the database.
        /// </summary>
        public bool SelectAll
        {
            get { return _selectAll; }

            set
            {
                _selectAll = value;

                // ToList takes a copy so that ForEach can be used. The checked set is what
                // CreateReport reads when IsMultipleProductCategorySelected is on.
                if (value)
                {
                    ProductCategoryModels.ToList().ForEach(s => s.IsChecked = true);
                }
                else
                {
                    ProductCategoryModels.ToList().ForEach(s => s.IsChecked = false);
                }

                NotifyPropertyChanged("SelectAll");
            }
        }

        private bool _isMultipleProductCategorySelected;

        /// <summary>
        /// When true, CreateReport narrows the product list to the categories ticked in
        /// ProductCategoryModels, on top of any single ProductCategoryId. With none ticked the
        /// switch has no effect.
        /// </summary>
        public bool IsMultipleProductCategorySelected
        {
            get { return _isMultipleProductCategorySelected; }
            set
            {
                _isMultipleProductCategorySelected = value;

                NotifyPropertyChanged(nameof(IsMultipleProductCategorySelected));
            }
        }

        private int? _productCategoryId;

        /// <summary>
        /// Category filter for both the report's product list and the product search list.
        /// </summary>
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;

                // Clearing removes every default filter of the search list, including one added by
                // the ProductGroupId setter. The search ends up filtered by whichever of group or
                // category was set last, and null leaves it unfiltered.
                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                if (value.HasValue)
                {
                    // The lambda captures value, so the search filter keeps the id given to this
                    // call even if the field changes later.
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                        x => x.ProductCategoryId == value);
                }

                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        private int? _productGroupId;
        /// <summary>
        /// Group filter. It is required by CanCreateReport when the user has a product group
        /// restriction.
        /// </summary>
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;

                // Mirrors ProductCategoryId: it clears all default search filters and then filters
                // the product search by group when a value is given.
                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                if (value.HasValue)
                {
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                        x => x.ProductGroupId == value);
                }

                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        private int? _productId;
        /// <summary>
        /// When set, CreateReport reports only this product and ignores the group and category
        /// filters that otherwise build the product list.
        /// </summary>
        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        private int? _depositTypeId;
        /// <summary>
        /// Warehouse type filter. It matches a transaction's header or holder warehouse and changes
        /// the sign rules used for the final balance.
        /// </summary>
        public int? DepositTypeId
        {
            get { return _depositTypeId; }
            set
            {
                _depositTypeId = value;
                // Each set rebuilds DepositComboItems. Null lists every non-deleted warehouse; any
                // other value lists only the warehouses of that type. The assignment goes through
                // the DepositComboItems setter, so the view is told about the new list before
                // DepositTypeId itself is announced.
                using (var depositModel = new DepositModel())
                {
                    if (value == null)
                    {
                        DepositComboItems = depositModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, x.Description }).ToDictionary(
                                t => t.Id,
                                t => t.Description);
                    }
                    else
                    {
                        DepositComboItems = depositModel
                            .GetEntities(x => !x.IsDeleted && x.DepositTypeId == value)
                            .Select(x => new { x.Id, x.Description }).ToDictionary(
                                t => t.Id,
                                t => t.Description);
                    }
                }

                NotifyPropertyChanged(nameof(DepositTypeId));
            }
        }

        private int? _depositId;
        /// <summary>
        /// Warehouse filter. Null or 0 means no warehouse. A set value also switches to the simple
        /// per-row sign rule and forces the management transaction filter in CreateReport.
        /// </summary>
        public int? DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        /// <summary>
        /// Read on the background thread by CreateReport and passed to the Crystal viewer. An empty
        /// list means no cost center filter.
        /// </summary>
        public List<int> CostCenterSelectedIds => CostCenterSelectionViewModel.SelectedIds;

        private bool _shouldSeeDetails;
        /// <summary>
        /// Chooses the layout. True gives, per product, an initial stock row, each movement with a
        /// running balance, and a final stock row. False gives one summary row per product.
        /// </summary>
        public bool ShouldSeeDetails
        {
            get { return _shouldSeeDetails; }
            set
            {
                _shouldSeeDetails = value;
                NotifyPropertyChanged(nameof(ShouldSeeDetails));
            }
        }

        private DateTime? _issueStartDate;

        /// <summary>
        /// Start of the issue date window. CreateReport applies it only to the rows shown, not to
        /// the final balance.
        /// </summary>
        public DateTime? IssueStartDate
        {
            get { return _issueStartDate; }

            set
            {
                // The value is accepted only when it is not after the end date, or when no end
                // date is set; otherwise the start is cleared. With the end on day 10 of a month,
                // a start of day 12 stores null and day 8 is kept. Null also stores null.
                if (IssueEndDate >= value || IssueEndDate == null)
                {
                    _issueStartDate = value;
                }
                else
                {
                    _issueStartDate = null;
                }

                NotifyPropertyChanged("IssueStartDate");
            }
        }

        private DateTime? _issueEndDate;

        /// <summary>
        /// End of the issue date window. It bounds every row used, including those counted in the
        /// final balance.
        /// </summary>
        public DateTime? IssueEndDate
        {
            get { return _issueEndDate; }
            set
            {
                // Symmetric to IssueStartDate: an end earlier than the current start is stored as
                // null. Through these two setters the pair never holds an end earlier than the
                // start.
                if (IssueStartDate <= value || IssueStartDate == null)
                {
                    _issueEndDate = value;
                }
                else
                {
                    _issueEndDate = null;
                }

                NotifyPropertyChanged("IssueEndDate");
            }
        }

        private bool _isFiscal;

        /// <summary>
        /// Fiscal mode adds the fiscal transaction type filter in CreateReport, but only when no
        /// warehouse is chosen.
        /// </summary>
        public bool IsFiscal
        {
            get { return _isFiscal; }
            set
            {
                _isFiscal = value;
                NotifyPropertyChanged(nameof(IsFiscal));
            }
        }

        /// <summary>
        /// Management starts on, so a fresh view model already satisfies the mode part of
        /// CanCreateReport. ChangeRadioButtonSelectedIndex keeps the two modes exclusive.
        /// </summary>
        private bool _isManagement = true;

        public bool IsManagement
        {
            get { return _isManagement; }
            set
            {
                _isManagement = value;
                NotifyPropertyChanged(nameof(IsManagement));
            }
        }

        /// <summary>
        /// Read-only flags that pass through CustomizedCode checks and are evaluated on each read.
        /// The last one is true when either of the two checks it combines holds.
        /// </summary>
        public bool ShouldFENLELIOSee => CustomizedCode.IsFENLELIO();

        public bool ShouldELRORIOSee => CustomizedCode.IsElrorio();

        public bool ShouldPapeleraSee => CustomizedCode.IsPapelera();

        public bool ShouldFENLELIOOrPapeleraSee => CustomizedCode.IsPapelera() || CustomizedCode.IsFENLELIO();

        /// <summary>
        /// Product groups returned by AuthenticationHelper for the user, read once in the
        /// constructor. A non-empty list makes CanCreateReport demand a ProductGroupId.
        /// </summary>
        private readonly List<int> _userProductGroups;

        private bool _shouldSeeOnlyProductsWithProductTransactionsOrStock = true;

        /// <summary>
        /// On by default. When on, a product is reported only if it has loads or unloads in the
        /// window or its derived initial balance is positive. Turning it off also keeps products
        /// whose rows up to the end date all fall before the start.
        /// </summary>
        public bool ShouldSeeOnlyProductsWithProductTransactionsOrStock
        {
            get => _shouldSeeOnlyProductsWithProductTransactionsOrStock;
            set
            {
                _shouldSeeOnlyProductsWithProductTransactionsOrStock = value;
                NotifyPropertyChanged(nameof(ShouldSeeOnlyProductsWithProductTransactionsOrStock));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Only loads the user's product group restriction; the other objects are built lazily on
        /// first access.
        /// </summary>
        public ProductTransactionRowsReportViewModel()
        {
            _userProductGroups = AuthenticationHelper.GetUserProductGroups();
        }

        #endregion

        #region Commands

        private DelegateCommand _changeRadioButtonSelectedIndexCommand;

        /// <summary>
        /// Bound to the mode radio buttons. Its command parameter is compared as text, so "0" and
        /// "1" are the values that change anything.
        /// </summary>
        public DelegateCommand ChangeRadioButtonSelectedIndexCommand
        {
            get
            {
                if (_changeRadioButtonSelectedIndexCommand == null)
                {
                    _changeRadioButtonSelectedIndexCommand = new DelegateCommand(param => ChangeRadioButtonSelectedIndex(param),
                        param => CanChangeRadioButtonSelectedIndex());
                }

                return _changeRadioButtonSelectedIndexCommand;
            }
        }

        private DelegateCommand _createReportCommand;
        /// <summary>
        /// Runs CreateReport when CanCreateReport allows it. Its availability is refreshed by the
        /// mode switch and by OnValidationTickElapsed.
        /// </summary>
        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    _createReportCommand = new DelegateCommand(param => CreateReport(), param => CanCreateReport());
                }

                return _createReportCommand;
            }
        }

        #endregion

        #region Methods

        private ObservableCollection<ProductTransactionRowModel> _productTransactionRowModels;

        /// <summary>
        /// Result of the last CreateReport run. It is replaced as a whole rather than edited, is
        /// assigned from the background task, and must hold at least one row for PDF and Excel
        /// export.
        /// </summary>
        public ObservableCollection<ProductTransactionRowModel> ProductTransactionRowModels
        {
            get { return _productTransactionRowModels; }

            set
            {
                _productTransactionRowModels = value;
                NotifyPropertyChanged("ProductTransactionRowModels");
            }
        }

        /// <summary>
        /// Switching modes is never blocked.
        /// </summary>
        private bool CanChangeRadioButtonSelectedIndex()
        {
            return true;
        }

        private void ChangeRadioButtonSelectedIndex(object param)
        {
            // "0" selects management only and "1" fiscal only; any other value leaves both flags
            // unchanged. param.ToString() is called directly, so the binding has to supply a
            // parameter.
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

            // A mode change can flip CanCreateReport, so the create command is asked to query its
            // availability again.
            CreateReportCommand.RaiseCanExecuteChanged();
        }

        public override bool CanCreateReport()
        {

            // With a product group restriction the report also needs a group chosen. Example:
            // restriction [3], base check passes, management on, no group gives false; choosing a
            // group gives true. Without a restriction, only the base check and at least one mode
            // matter.
            if (_userProductGroups.Any())
            {

                if (base.CanCreateReport())
                {
                    if (IsFiscal || IsManagement)
                    {
                        return ProductGroupId != null;
                    }

                    return false;
                }

                return false;
            }
            
            return base.CanCreateReport() && (IsFiscal || IsManagement);
        }

        public override void CreateReport()
        {
            try
            {
                // Dropping the current dynamic list hides the old result while the new one is
                // built. The wait cursor stays until the background task's success or failure path
                // resets it.
                DynamicList = null;
                Mouse.OverrideCursor = Cursors.Wait;
                StartReport();

                // Filters are collected as expression trees rather than delegates so that Entity
                // Framework can translate them to SQL. Each one is later applied with its own
                // Where, and the Where calls combine with AND.
                var expressions = new List<Expression<Func<ProductTransactionRow, bool>>>();

                // Unless App.IsF1 is set, rows whose transaction document number begins with an
                // asterisk are left out.
                if (!App.IsF1)
                {
                    expressions.Add(x => !x.ProductTransaction.DocumentNumber.StartsWith("*"));
                }

                expressions.Add(x => !x.IsDeleted);
                // Rows of products whose group is excluded from inventory are dropped, and so are
                // rows whose own category is excluded. A row with no category passes the category
                // part.
                expressions.Add(x => !x.Product.ProductGroup.ExcludeFromInventory &&
                                     (x.ProductCategoryId == null ||
                                      (x.ProductCategoryId != null && !x.ProductCategory.ExcludeFromInventory)));

                // endDate is the effective end: the chosen end when it is not before the start or
                // no start is set, otherwise null. It also gates the monthly value lookup in both
                // layouts.
                DateTime? endDate = null;
                if (IssueEndDate >= IssueStartDate || IssueStartDate == null)
                {
                    endDate = IssueEndDate;
                }

                if (endDate != null)
                {
                    // Only an upper bound is applied in SQL. Rows are kept up to the end date with
                    // no start bound, so the final balance counts every earlier movement; the
                    // start date is applied later, in memory, to the displayed rows. IssueDate is
                    // compared on its date part and the DocumentDate fallback as stored.
                    expressions.Add(x => (x.ProductTransaction.IssueDate != null &&
                                          DbFunctions.TruncateTime(x.ProductTransaction.IssueDate) <= IssueEndDate) ||
                                         (x.ProductTransaction.IssueDate == null &&
                                          x.ProductTransaction.DocumentDate <= IssueEndDate ));
                }

                // Fiscal mode excludes non-fiscal transaction types, but only when no warehouse is
                // chosen.
                if (IsFiscal && DepositId.IsNullOrZero())
                {
                    expressions.Add(
                        x => x.ProductTransaction.TransactionType.IsFiscalId !=
                             DynaTransactionTypeModel.NotFiscalIsFiscalId);
                }

                // Management mode, or any chosen warehouse, excludes non-managed transaction
                // types. Example: fiscal on with DepositId 5 adds only this management filter and
                // not the fiscal one.
                if (IsManagement || !DepositId.IsNullOrZero())
                {
                    expressions.Add(
                        x => x.ProductTransaction.TransactionType.IsManagementId !=
                             DynaTransactionTypeModel.NotManagedIsManagementId);
                }

                if (!DepositTypeId.IsNullOrZero())
                {
                    // A warehouse type matches either the transaction's header warehouse or, when
                    // one is set, its holder warehouse.
                    expressions.Add(x => x.ProductTransaction.Deposit.DepositTypeId == DepositTypeId ||
                    (x.ProductTransaction.HolderDepositId != null &&
                      x.ProductTransaction.HolderDeposit.DepositTypeId == DepositTypeId));
                }

                if (!DepositId.IsNullOrZero())
                {
                    // A warehouse likewise matches the header warehouse id or the holder warehouse
                    // id.
                    expressions.Add(x => x.ProductTransaction.DepositId == DepositId ||
                                         x.ProductTransaction.HolderDepositId == DepositId);
                }

                if (CostCenterSelectedIds.Any())
                {
                    // Keeps rows whose product has at least one non-deleted cost center link among
                    // the selected ids. Contains on the captured list becomes an IN test in SQL.
                    expressions.Add(x => x.Product.ProductCostCenters.Any(y => !y.IsDeleted && CostCenterSelectedIds.Contains(y.CostCenterId)));
                }

                
                // Filled by the background task and published in one assignment at the end, so the
                // bound collection is never seen half built.
                var newProductTransactionRowModels = new ObservableCollection<ProductTransactionRowModel>();

                // The query and calculations run off the UI thread. The surrounding try only
                // covers scheduling the task; errors raised inside it are shown by the
                // continuation below.
                Task.Run(() =>
                {
                    // A fresh context lives for the whole background task. Every query below,
                    // including the per-row sign lookups, runs on it.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {

                        // Eager loading brings in the navigation properties that the row models
                        // and the balance code read from the materialized rows, such as
                        // TransactionType.AccountTypeId in the final balance sums. The two string
                        // includes load the row's own measure units.
                        var productTransactionRows = dbContext.ProductTransactionRows
                            .Include(x => x.ProductTransaction.Deposit)
                            .Include(x => x.ProductTransaction.TransactionType)
                            .Include(x => x.ProductTransaction.Customer)
                            .Include(x => x.ProductTransaction.Supplier)
                            .Include(x => x.ProductTransaction.Machine)
                            .Include(x => x.ProductTransaction.HolderDeposit)
                            .Include(x => x.ProductionOrderRow.Order)
                            .Include(x => x.Vat)
                            .Include(x => x.Product.MainMeasureUnit)
                            .Include(x => x.Product.AlternativeMeasureUnit)
                            .Include(x => x.Product.ProductGroup.Material)
                            .Include(x => x.Product.ProductCostCenters)
                            .Include("MainMeasureUnit").Include("AlternativeMeasureUnit");

                        foreach (var expression in expressions)
                        {
                            // Each Where narrows the query further. Nothing runs against the
                            // database until a list or an Any result is requested.
                            productTransactionRows = productTransactionRows.Where(expression);
                        }

                        List<int> productIds;

                        // With no single product chosen, the product list comes from the group,
                        // category and checked-category filters plus the same inventory exclusions
                        // used on the rows.
                        if (ProductId == null)
                        {
                            IQueryable<Product> products = dbContext.Products;
                            // Null and 0 both mean no group filter, which matches the picker
                            // reading an unset choice as 0.
                            if (!ProductGroupId.IsNullOrZero())
                            {
                                products = products.Where(x => x.ProductGroupId == ProductGroupId);
                            }

                            if (!ProductCategoryId.IsNullOrZero())
                            {
                                products = products.Where(x => x.ProductCategoryId == ProductCategoryId);
                            }

                            if (IsMultipleProductCategorySelected)
                            {
                                // The checked ids are read from the in-memory category models.
                                // When none are ticked, the product list is not narrowed by them.
                                var productCategoryIds = ProductCategoryModels.Where(x => x.IsChecked)
                                    .Select(y => y.Entity.Id).ToList();
                                if (productCategoryIds.Count > 0)
                                {
                                    products = products.Where(x => productCategoryIds.Contains(x.ProductCategoryId.Value));
                                }
                            }

                            // Deleted products are excluded here too, and a product whose category
                            // is excluded from inventory is dropped even when its group is
                            // allowed.
                            products = products.Where(x => !x.IsDeleted &&
                                                           !x.ProductGroup.ExcludeFromInventory &&
                                                           (x.ProductCategoryId == null ||
                                                            (x.ProductCategoryId != null &&
                                                             !x.ProductCategory.ExcludeFromInventory)));

                            // Each id is then handled with its own queries in the loop below, so
                            // the number of database round trips grows with the number of
                            // products.
                            productIds = products.Select(x => x.Id).ToList();
                        }
                        else
                        {
                            productIds = new List<int>();
                            // ProductId is known to be set in this branch, so its Value is taken
                            // directly.
                            productIds.Add(ProductId!.Value);
                        }

                        // Three settings drive the arithmetic. The outbound treatment id decides
                        // the sign of a row, the deposit account type id marks transfer
                        // transactions, and the price management value multiplies every per-unit
                        // figure.
                        var outboundId =
                            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
                        var transferAccountTypeId =
                            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");
                        var priceManagementValue =
                            AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                        // A missing or zero setting is treated as 1, so per-unit figures are not
                        // all multiplied to zero. Example: 0 becomes 1, while a setting of 1000
                        // scales a per-unit price of 2.5 to 2500.
                        priceManagementValue = priceManagementValue == 0 ? 1 : priceManagementValue;
                        foreach (var productId in productIds)
                        {
                            // Products with no rows left after the filters are skipped entirely.
                            // Clearing ShouldSeeOnlyProductsWithProductTransactionsOrStock
                            // therefore cannot add a product that has no movements up to the end
                            // date.
                            if (productTransactionRows.Any(x => x.ProductId == productId))
                            {

                                // Every filtered row of the product up to the end date, paired
                                // with a sign placeholder. The later projections use the same
                                // property names and types, so they produce the same anonymous
                                // type and can be assigned back to this variable.
                                var finalStockList = productTransactionRows.Where(x => x.ProductId == productId)
                                    .ToList().Select(productTransactionRow =>
                                        new { productTransactionRow, Sign = 0 }).ToList();
                                if (DepositId == null)
                                {
                                    if (DepositTypeId == null)
                                    {
                                        // With neither a warehouse nor a warehouse type, each
                                        // row's sign is looked up with its own query: -1 for an
                                        // outbound treatment and +1 for anything else.
                                        finalStockList = finalStockList.Select(finalStockListItem => new
                                        {
                                            finalStockListItem.productTransactionRow,
                                            Sign = dbContext.ProductTransactionRows.Where(x =>
                                                x.Id == finalStockListItem.productTransactionRow.Id).Select(xx =>
                                                xx.ProductTransaction.TransactionType.TreatmentId ==
                                                outboundId
                                                    ? -1
                                                    : 1).FirstOrDefault()
                                        }).ToList();
                                    }
                                    else //Łaczny stan magazynowy zależny od tego który magazyn jest w nagłówku dokumtnu
                                    {
                                        // With only a warehouse type chosen, the sign follows
                                        // these rules. An outbound transfer whose header warehouse
                                        // equals DepositId ?? 0 counts -1; DepositId is always
                                        // null in this branch, so the compared value is 0. A row
                                        // whose account type is not a transfer, or a transfer
                                        // whose header warehouse has the chosen type, counts -1
                                        // when outbound and +1 otherwise. Any other row counts 0.
                                        finalStockList = finalStockList.Select(finalStockListItem => new
                                        {
                                            finalStockListItem.productTransactionRow,
                                            Sign = dbContext.ProductTransactionRows.Where(x =>
                                                x.Id == finalStockListItem.productTransactionRow.Id).Select(xx =>
                                                xx.ProductTransaction.TransactionType.TreatmentId ==
                                                outboundId
                                                && xx.ProductTransaction.TransactionType.AccountTypeId ==
                                                transferAccountTypeId
                                                && xx.ProductTransaction.DepositId ==
                                                (DepositId ?? 0)
                                                    ? -1
                                                    : (xx.ProductTransaction.TransactionType.AccountTypeId !=
                                                       transferAccountTypeId
                                                       || (xx.ProductTransaction.TransactionType.AccountTypeId ==
                                                           transferAccountTypeId
                                                           && xx.ProductTransaction.Deposit.DepositTypeId ==
                                                           (DepositTypeId ?? 0))
                                                        ? (xx.ProductTransaction.TransactionType.TreatmentId == outboundId ? -1 : 1)
                                                        : 0)).FirstOrDefault()
                                        }).ToList();
                                    }
                                }
                                else //Magazyn wybrany
                                {
                                    // With a warehouse chosen, the plain outbound/inbound rule is
                                    // used, because the row filter already limits rows to that
                                    // warehouse as header or holder.
                                    finalStockList = finalStockList.Select(finalStockListItem => new
                                    {
                                        finalStockListItem.productTransactionRow,
                                        Sign = dbContext.ProductTransactionRows.Where(x =>
                                            x.Id == finalStockListItem.productTransactionRow.Id).Select(xx =>
                                            xx.ProductTransaction.TransactionType.TreatmentId ==
                                            outboundId
                                                ? -1
                                                : 1).FirstOrDefault()
                                    }).ToList();
                                }

                                // Final main-quantity balance at the end date, as the signed sum
                                // of MainQuantity. With only a warehouse type chosen, transfer
                                // transactions add 0 whatever their sign. Example: inbound 10,
                                // outbound 4 and a transfer of 3 in that mode give 10 - 4 + 0 = 6.
                                var totalFinalBalance = finalStockList.Any()
                                    ? finalStockList.Sum(finalStockListItem =>
                                        ((DepositId == null && DepositTypeId != null)
                                         && finalStockListItem.productTransactionRow.ProductTransaction
                                             .TransactionType.AccountTypeId == transferAccountTypeId
                                            ? 0
                                            : finalStockListItem.productTransactionRow.MainQuantity) *
                                        finalStockListItem.Sign)
                                    : 0;
                                // The same sum over AlternativeQuantity gives the final balance in
                                // the alternative measure unit.
                                var totalAlternativeFinalBalance = finalStockList.Any()
                                    ? finalStockList.Sum(finalStockListItem =>
                                        ((DepositId == null && DepositTypeId != null)
                                         && finalStockListItem.productTransactionRow.ProductTransaction
                                             .TransactionType.AccountTypeId == transferAccountTypeId
                                            ? 0
                                            : finalStockListItem.productTransactionRow.AlternativeQuantity) *
                                        finalStockListItem.Sign)
                                    : 0;

                                // The product's rows are read again, this time in DocumentDate
                                // order. That is the order of the detail rows and of the running
                                // balance.
                                var rows = productTransactionRows
                                    .Where(x => x.ProductId == productId)
                                    .OrderBy(x => x.ProductTransaction.DocumentDate).ToList();

                                // The start filter compares the date part of IssueDate and falls
                                // back to DocumentDate when IssueDate is null. It applies when
                                // no end date is set or the end date is not before the start
                                // date.
                                if (IssueStartDate != null && (IssueEndDate == null || IssueEndDate >= IssueStartDate))
                                {
                                    // .Date is used here because this filter runs on materialized
                                    // objects, where DbFunctions.TruncateTime cannot be called.
                                    // finalStockList is left untouched, so earlier movements still
                                    // count in the final balance.
                                    rows = rows.Where(x => (x.ProductTransaction.IssueDate != null &&
                                                            (x.ProductTransaction.IssueDate.Value.Date >= IssueStartDate)) || (x.ProductTransaction.IssueDate == null &&
                                                              x.ProductTransaction.DocumentDate >= IssueStartDate))
                                        .ToList();
                                }

                                // Window totals of loaded and unloaded quantity, in main and
                                // alternative units, summed from the row models below.
                                var totalProductTransactionRowLoaded = 0m;
                                var totalProductTransactionRowAlternativeLoaded = 0m;
                                var totalProductTransactionRowUnloaded = 0m;
                                var totalProductTransactionRowAlternativeUnloaded = 0m;
                                var item = new List<ProductTransactionRowModel>();
                                // Each window row is wrapped in a model first. The models are
                                // reused as the detail rows, so the quantities loaded next are the
                                // ones displayed.
                                foreach (var row in rows)
                                {
                                    var productTransactionRowModel = new ProductTransactionRowModel(row);
                                    item.Add(productTransactionRowModel);
                                }

                                foreach (var productTransactionRowModel in item)
                                {
                                    // Loaded and unloaded quantities are each loaded twice, with
                                    // the first flag true and then false. Every call receives the
                                    // warehouse type and warehouse, so the model works against the
                                    // same filters as the report.
                                    productTransactionRowModel.LoadLoadedQuantity(true, true, DepositTypeId,
                                        DepositId);
                                    productTransactionRowModel.LoadLoadedQuantity(false, true, DepositTypeId,
                                        DepositId);
                                    productTransactionRowModel.LoadUnloadedQuantity(true, true, DepositTypeId,
                                        DepositId);
                                    productTransactionRowModel.LoadUnloadedQuantity(false, true, DepositTypeId,
                                        DepositId);
                                    totalProductTransactionRowLoaded += productTransactionRowModel.LoadedQuantity;
                                    totalProductTransactionRowAlternativeLoaded +=
                                        productTransactionRowModel.LoadedAlternativeQuantity;
                                    totalProductTransactionRowUnloaded +=
                                        productTransactionRowModel.UnloadedQuantity;
                                    totalProductTransactionRowAlternativeUnloaded +=
                                        productTransactionRowModel.UnloadedAlternativeQuantity;
                                }

                                // A product is shown when its derived initial balance (final +
                                // unloaded - loaded) is positive, when it has loads or unloads in
                                // the window, or when the option is off. Example: final 0 with no
                                // window movement gives 0 and is skipped. A negative initial
                                // balance with no movement is skipped too.
                                if (totalFinalBalance + totalProductTransactionRowUnloaded -
                                    totalProductTransactionRowLoaded > 0 ||
                                    totalProductTransactionRowUnloaded > 0 ||
                                    totalProductTransactionRowLoaded > 0 ||
                                    !ShouldSeeOnlyProductsWithProductTransactionsOrStock)
                                {
                                    // Detail layout: opening row, then each movement with its
                                    // running balance, then closing row.
                                    if (ShouldSeeDetails)
                                    {
                                        // Works backwards from the end of the window: initial =
                                        // final + unloaded - loaded. Example: final 6 after
                                        // loading 10 and unloading 4 gives 6 + 4 - 10 = 0.
                                        var totalInitialBalance = totalFinalBalance +
                                                                  totalProductTransactionRowUnloaded -
                                                                  totalProductTransactionRowLoaded;
                                        var alternativeTotalInitialBalance = totalAlternativeFinalBalance +
                                                                             totalProductTransactionRowAlternativeUnloaded -
                                                                             totalProductTransactionRowAlternativeLoaded;
                                        // The product is read with category, group and material,
                                        // so the synthetic rows can display them and its group's
                                        // value method can be checked.
                                        var product = dbContext.Products.Include(x => x.ProductCategory)
                                            .Include(x => x.ProductGroup).Include(x => x.ProductGroup.Material).First(x => x.Id == productId);
                                        // Synthetic opening row. It wraps a new, unsaved
                                        // ProductTransactionRow that carries only product data,
                                        // and shows the initial balance under the initial stock
                                        // label.
                                        var productTransactionRowModel =
                                            new ProductTransactionRowModel(new ProductTransactionRow());
                                        productTransactionRowModel.Entity.Product = product;
                                        productTransactionRowModel.Entity.ProductCategory =
                                            product.ProductCategory;
                                        productTransactionRowModel.Entity.Grammage = product.Grammage;
                                        productTransactionRowModel.Entity.Dimension1 =
                                            product.Dimension1 ?? 0;
                                        productTransactionRowModel.Entity.Dimension2 =
                                            product.Dimension2 ?? 0;
                                        productTransactionRowModel.Entity.Dimension3 =
                                            product.Dimension3 ?? 0;
                                        productTransactionRowModel.InitialBalance =
                                            totalInitialBalance;
                                        productTransactionRowModel.AlternativeInitialBalance =
                                            alternativeTotalInitialBalance;
                                        productTransactionRowModel.ShouldSeeBalance = false;
                                        productTransactionRowModel.ShouldSeeInitialBalance = true;
                                        productTransactionRowModel.ShouldSeeHolderDetail = false;
                                        productTransactionRowModel.TransactionDescription =
                                            App.Resources.GetByKey(
                                                "Entities.ProductStock.Properties.InitialStock.Label");
                                        productTransactionRowModel.Entity.MainMeasureUnitId =
                                            product.MainMeasureUnitId;
                                        productTransactionRowModel.Entity.AlternativeMeasureUnitId =
                                            product.AlternativeMeasureUnitId;
                                        // Stock value at the start date from ProductsValues,
                                        // rounded to two decimals. It is also the basis for the
                                        // opening price per unit.
                                        productTransactionRowModel.StartingStockValueExistence =
                                            Math.Round(
                                                ProductsValues.StartingProductStockValueExistence(
                                                    product,
                                                    IssueStartDate), 2);
                                        productTransactionRowModel.ShouldSeeLoadValue = false;
                                        productTransactionRowModel.ShouldSeeUnloadValue = false;
                                        productTransactionRowModel.ShouldSeeCurrentStockValueExistence = false;
                                        // Opening value per unit is value over quantity times the
                                        // price multiplier, or 0 when the balance is 0. Example:
                                        // value 120 over balance 40 with multiplier 1 gives 3. The
                                        // alternative figure divides the same value by the
                                        // alternative balance.
                                        productTransactionRowModel.BalancePerUnit =
                                            (productTransactionRowModel.InitialBalance != 0
                                                ? productTransactionRowModel.StartingStockValueExistence /
                                                  productTransactionRowModel.InitialBalance
                                                : 0) * priceManagementValue;
                                        productTransactionRowModel.AlternativeBalancePerUnit =
                                            (productTransactionRowModel.AlternativeInitialBalance != 0
                                                ? productTransactionRowModel.StartingStockValueExistence /
                                                  productTransactionRowModel.AlternativeInitialBalance
                                                : 0) * priceManagementValue;
                                        // The opening price reuses that per-unit figure, and no
                                        // expense applies to this row.
                                        productTransactionRowModel.InitialPricePerUnit =
                                            productTransactionRowModel.BalancePerUnit;
                                        productTransactionRowModel.ExpensePerUnit = 0;
                                        newProductTransactionRowModels.Add(productTransactionRowModel);
                                        // Each movement row shows its own quantities as its totals
                                        // and carries the running balance.
                                        foreach (var productTransactionRow in item)
                                        {
                                            productTransactionRow.ShouldSeeBalance = true;
                                            productTransactionRow.ShouldSeeInitialBalance = true;
                                            productTransactionRow.ShouldSeeHolderDetail = true;
                                            productTransactionRow.TotalLoadedQuantity =
                                                productTransactionRow.LoadedQuantity;
                                            productTransactionRow.TotalLoadedAlternativeQuantity =
                                                productTransactionRow.LoadedAlternativeQuantity;
                                            productTransactionRow.TotalUnloadedQuantity =
                                                productTransactionRow.UnloadedQuantity;
                                            productTransactionRow.TotalUnloadedAlternativeQuantity =
                                                productTransactionRow.UnloadedAlternativeQuantity;
                                            productTransactionRow.ShouldSeeStartingStockValueExistence = false;
                                            // A load value is shown only for rows marked as value
                                            // loads whose transaction type has a value mode, and
                                            // the value is the row's stock amount. Example: amount
                                            // 50 over 10 loaded, multiplier 1, gives a load price
                                            // of 5.
                                            productTransactionRow.ShouldSeeLoadValue =
                                                (productTransactionRow.IsProductValueLoad &&
                                                 productTransactionRow.Entity.ProductTransaction.TransactionType
                                                     .ValueModeId != null);
                                            productTransactionRow.LoadValue =
                                                productTransactionRow.ShouldSeeLoadValue
                                                    ? ProductValueUtilsViewModel.GetRowStockAmount(
                                                        productTransactionRow.Entity)
                                                    : 0m;
                                            productTransactionRow.LoadPricePerUnit =
                                                (productTransactionRow.TotalLoadedQuantity != 0
                                                    ? productTransactionRow.LoadValue /
                                                      productTransactionRow.TotalLoadedQuantity
                                                    : 0m) * priceManagementValue;
                                            // The unload side mirrors this for rows that are not
                                            // value loads. Rows whose type has no value mode show
                                            // neither value and get 0.
                                            productTransactionRow.ShouldSeeUnloadValue =
                                                (!productTransactionRow.IsProductValueLoad &&
                                                 productTransactionRow.Entity.ProductTransaction.TransactionType
                                                     .ValueModeId != null);
                                            productTransactionRow.UnloadValue =
                                                productTransactionRow.ShouldSeeUnloadValue
                                                    ? ProductValueUtilsViewModel.GetRowStockAmount(
                                                        productTransactionRow.Entity)
                                                    : 0m;
                                            productTransactionRow.UnloadPricePerUnit =
                                                (productTransactionRow.TotalUnloadedQuantity != 0
                                                    ? productTransactionRow.UnloadValue /
                                                      productTransactionRow.TotalUnloadedQuantity
                                                    : 0m) * priceManagementValue;
                                            // totalInitialBalance doubles as the running balance,
                                            // with each row adding loaded minus unloaded. Example:
                                            // opening 0, then +10 and -4, gives balances 10 and 6.
                                            // The opening was derived from the same sums, so the
                                            // last running balance equals the final balance shown
                                            // on the closing row.
                                            totalInitialBalance += productTransactionRow.LoadedQuantity -
                                                                   productTransactionRow.UnloadedQuantity;
                                            productTransactionRow.Balance = totalInitialBalance;
                                            // The alternative running balance uses the Total
                                            // alternative quantities, which were copied from the
                                            // row's own alternative quantities above.
                                            alternativeTotalInitialBalance +=
                                                productTransactionRow.TotalLoadedAlternativeQuantity -
                                                productTransactionRow.TotalUnloadedAlternativeQuantity;
                                            productTransactionRow.AlternativeBalance =
                                                alternativeTotalInitialBalance;
                                            productTransactionRow.ShouldSeeCurrentStockValueExistence = false;
                                            if (productTransactionRow.ShouldSeeLoadValue)
                                            {
                                                // For a value load, balance per unit is the row's
                                                // ProductValueRowAmount over the loaded quantity,
                                                // times the multiplier. It also becomes the load
                                                // value per unit.
                                                productTransactionRow.BalancePerUnit =
                                                    productTransactionRow.TotalLoadedQuantity != 0
                                                        ? productTransactionRow.ProductValueRowAmount /
                                                          productTransactionRow.TotalLoadedQuantity *
                                                          priceManagementValue
                                                        : 0;
                                                productTransactionRow.AlternativeBalancePerUnit =
                                                    productTransactionRow.TotalLoadedAlternativeQuantity != 0
                                                        ? productTransactionRow.ProductValueRowAmount /
                                                          productTransactionRow.TotalLoadedAlternativeQuantity *
                                                          priceManagementValue
                                                        : 0;

                                                productTransactionRow.LoadValuePerUnit =
                                                    productTransactionRow.BalancePerUnit;
                                            }

                                            if (productTransactionRow.ShouldSeeUnloadValue)
                                            {
                                                // For a value unload, balance per unit is the row's
                                                // cost per unit (0 when missing) times the
                                                // multiplier, and the alternative figure rescales it
                                                // by quantity. Example: cost 2, with 10 unloaded and
                                                // 5 in the alternative unit, gives 2 * 10 / 5 = 4.
                                                productTransactionRow.BalancePerUnit =
                                                    (productTransactionRow.Entity.CostPerUnit ?? 0) *
                                                    priceManagementValue;

                                                productTransactionRow.AlternativeBalancePerUnit =
                                                    productTransactionRow.TotalUnloadedAlternativeQuantity != 0
                                                        ? productTransactionRow.BalancePerUnit *
                                                          productTransactionRow.TotalUnloadedQuantity /
                                                          productTransactionRow.TotalUnloadedAlternativeQuantity
                                                        : 0;

                                                productTransactionRow.LoadValuePerUnit = null;
                                            }

                                            // Expense per unit comes from
                                            // ProductTransactionHelpers for the row entity and is
                                            // scaled by the same multiplier.
                                            productTransactionRow.ExpensePerUnit =
                                                ProductTransactionHelpers.GetExchangedExpensePerUnit(
                                                    productTransactionRow.Entity) *
                                                priceManagementValue;
                                            newProductTransactionRowModels.Add(productTransactionRow);
                                        }

                                        // Synthetic closing row showing the final balance under
                                        // the final stock label.
                                        productTransactionRowModel = new ProductTransactionRowModel(
                                            new ProductTransactionRow());
                                        productTransactionRowModel.Entity.Product = product;
                                        productTransactionRowModel.Entity.ProductCategory =
                                            product.ProductCategory;
                                        productTransactionRowModel.Entity.Grammage = product.Grammage;
                                        productTransactionRowModel.Entity.Dimension1 =
                                            product.Dimension1 ?? 0;
                                        productTransactionRowModel.Entity.Dimension2 =
                                            product.Dimension2 ?? 0;
                                        productTransactionRowModel.Entity.Dimension3 =
                                            product.Dimension3 ?? 0;
                                        productTransactionRowModel.Balance = totalFinalBalance;
                                        productTransactionRowModel.AlternativeBalance =
                                            totalAlternativeFinalBalance;
                                        productTransactionRowModel.ShouldSeeHolderDetail = false;
                                        productTransactionRowModel.ShouldSeeBalance = true;
                                        productTransactionRowModel.ShouldSeeInitialBalance = false;
                                        productTransactionRowModel.TransactionDescription =
                                            App.Resources.GetByKey(
                                                "Entities.ProductStock.Properties.FinalStock.Label");
                                        productTransactionRowModel.Entity.MainMeasureUnitId =
                                            product.MainMeasureUnitId;
                                        productTransactionRowModel.Entity.AlternativeMeasureUnitId =
                                            product.AlternativeMeasureUnitId;
                                        productTransactionRowModel.ShouldSeeStartingStockValueExistence = false;
                                        productTransactionRowModel.ShouldSeeLoadValue = false;
                                        productTransactionRowModel.ShouldSeeUnloadValue = false;
                                        // Window load and unload values, rounded to two decimals,
                                        // are used only to compute the closing value. They are
                                        // reset to 0 below, so the closing row shows the stock
                                        // value and not the flows.
                                        productTransactionRowModel.LoadValue = Math.Round(
                                            ProductsValues.PartialProductStockValues(product, IssueStartDate,
                                                IssueEndDate,
                                                true), 2);
                                        productTransactionRowModel.UnloadValue = Math.Round(
                                            ProductsValues.PartialProductStockValues(product, IssueStartDate,
                                                IssueEndDate, false), 2);
                                        // Closing value = starting value + loaded value - unloaded
                                        // value, rounded. Example: 120 + 50 - 30 = 140. The
                                        // starting value is computed again here rather than taken
                                        // from the opening row.
                                        var result = Math.Round(ProductsValues.StartingProductStockValueExistence(
                                                                    product,
                                                                    IssueStartDate) +
                                                                productTransactionRowModel.LoadValue -
                                                                productTransactionRowModel.UnloadValue, 2);
                                        // Products whose group uses the yearly weighted average
                                        // value method take their closing value from the
                                        // MonthlyValues entry for the month and year of the end
                                        // date. This happens only when an end date is set and such
                                        // an entry exists.
                                        if (product.ProductGroup.ValueMethodId ==
                                            ProductGroupModel.ValueMethodYearlyWeightedAverageValueId &&
                                            endDate != null)
                                        {
                                            var monthlyValue = dbContext.MonthlyValues.AsNoTracking().FirstOrDefault(
                                                x => x.ProductId == product.Id &&
                                                     x.Month == endDate.Value.Month &&
                                                     x.Year == endDate.Value.Year &&
                                                     !x.IsDeleted);
                                            if (monthlyValue != null)
                                            {
                                                // Value = balance times the stored unit value (Value
                                                // over Quantity), or 0 when Quantity is null or 0; a
                                                // null Value counts as 0. Example: balance 6, Value
                                                // 300, Quantity 100 gives 6 * 3 = 18.
                                                result = !MathExtensions.IsNullOrZero(monthlyValue.Quantity)
                                                    ? productTransactionRowModel.Balance *
                                                      (monthlyValue.Value.GetValueOrDefault() /
                                                       monthlyValue.Quantity.Value)
                                                    : 0m;
                                            }
                                        }

                                        // A zero closing balance always has a zero value,
                                        // overriding both ways of computing it above.
                                        if (productTransactionRowModel.Balance == 0)
                                        {
                                            result = 0m;
                                        }

                                        productTransactionRowModel.CurrentStockValueExistence =
                                            result;

                                        productTransactionRowModel.LoadValue = 0;
                                        productTransactionRowModel.UnloadValue = 0;

                                        // Closing per-unit values divide the stock value by the
                                        // main and alternative balances and apply the multiplier.
                                        // A zero balance gives 0, which avoids a division by zero.
                                        productTransactionRowModel.BalancePerUnit =
                                            (productTransactionRowModel.Balance != 0
                                                ? productTransactionRowModel.CurrentStockValueExistence /
                                                  productTransactionRowModel.Balance
                                                : 0) * priceManagementValue;
                                        productTransactionRowModel.AlternativeBalancePerUnit =
                                            (productTransactionRowModel.AlternativeBalance != 0
                                                ? productTransactionRowModel.CurrentStockValueExistence /
                                                  productTransactionRowModel.AlternativeBalance
                                                : 0) * priceManagementValue;

                                        productTransactionRowModel.ExpensePerUnit = 0;
                                        newProductTransactionRowModels.Add(productTransactionRowModel);
                                    }
                                    else
                                    {
                                        // Summary layout: one row per product holding the opening
                                        // balance, the window loads and unloads, the closing
                                        // balance and their values in both units.
                                        var product = dbContext.Products.Include(x => x.ProductCategory)
                                            .Include(x => x.ProductGroup).Include(x => x.ProductGroup.Material).First(x => x.Id == productId);
                                        var productTransactionRowModel =
                                            new ProductTransactionRowModel(new ProductTransactionRow());
                                        productTransactionRowModel.Entity.Product = product;
                                        productTransactionRowModel.Entity.ProductCategory = product.ProductCategory;
                                        productTransactionRowModel.Entity.Grammage = product.Grammage;
                                        productTransactionRowModel.Entity.Dimension1 = product.Dimension1 ?? 0;
                                        productTransactionRowModel.Entity.Dimension2 = product.Dimension2 ?? 0;
                                        productTransactionRowModel.Entity.Dimension3 = product.Dimension3 ?? 0;
                                        productTransactionRowModel.ShouldSeeBalance = true;
                                        productTransactionRowModel.ShouldSeeHolderDetail = false;
                                        productTransactionRowModel.ShouldSeeInitialBalance = true;
                                        // The initial balance follows the same rule as the detail
                                        // layout: final + unloaded - loaded.
                                        productTransactionRowModel.InitialBalance = totalFinalBalance +
                                                                                    totalProductTransactionRowUnloaded -
                                                                                    totalProductTransactionRowLoaded;
                                        productTransactionRowModel.TotalLoadedQuantity =
                                            totalProductTransactionRowLoaded;
                                        productTransactionRowModel.TotalUnloadedQuantity =
                                            totalProductTransactionRowUnloaded;
                                        productTransactionRowModel.Balance = totalFinalBalance;
                                        productTransactionRowModel.AlternativeInitialBalance =
                                            totalAlternativeFinalBalance +
                                            totalProductTransactionRowAlternativeUnloaded -
                                            totalProductTransactionRowAlternativeLoaded;
                                        productTransactionRowModel.TotalLoadedAlternativeQuantity =
                                            totalProductTransactionRowAlternativeLoaded;
                                        productTransactionRowModel.TotalUnloadedAlternativeQuantity =
                                            totalProductTransactionRowAlternativeUnloaded;
                                        productTransactionRowModel.AlternativeBalance =
                                            totalAlternativeFinalBalance;
                                        productTransactionRowModel.Entity.MainMeasureUnitId =
                                            product.MainMeasureUnitId;
                                        productTransactionRowModel.Entity.AlternativeMeasureUnitId =
                                            product.AlternativeMeasureUnitId;
                                        // Starting value at the start date. The opening price per
                                        // unit divides it by the initial balance, or is 0 when
                                        // that balance is 0.
                                        productTransactionRowModel.StartingStockValueExistence = Math.Round(
                                            ProductsValues.StartingProductStockValueExistence(product,
                                                IssueStartDate), 2);
                                        productTransactionRowModel.InitialPricePerUnit =
                                            (productTransactionRowModel.InitialBalance != 0
                                                ? productTransactionRowModel.StartingStockValueExistence /
                                                  productTransactionRowModel.InitialBalance
                                                : 0) * priceManagementValue;
                                        // Unlike the detail layout, the window load and unload
                                        // values stay on this row and also give the load and
                                        // unload prices per unit. Example: load value 50 over 10
                                        // loaded, multiplier 1, gives 5.
                                        productTransactionRowModel.LoadValue =
                                            Math.Round(
                                                ProductsValues.PartialProductStockValues(product, IssueStartDate,
                                                    IssueEndDate, true), 2);
                                        productTransactionRowModel.UnloadValue =
                                            Math.Round(
                                                ProductsValues.PartialProductStockValues(product, IssueStartDate,
                                                    IssueEndDate, false), 2);
                                        productTransactionRowModel.LoadPricePerUnit =
                                            (productTransactionRowModel.TotalLoadedQuantity != 0
                                                ? productTransactionRowModel.LoadValue /
                                                  productTransactionRowModel.TotalLoadedQuantity
                                                : 0) * priceManagementValue;
                                        productTransactionRowModel.UnloadPricePerUnit =
                                            (productTransactionRowModel.TotalUnloadedQuantity != 0
                                                ? productTransactionRowModel.UnloadValue /
                                                  productTransactionRowModel.TotalUnloadedQuantity
                                                : 0) * priceManagementValue;
                                        // The closing value follows the same rules as the detail
                                        // layout's closing row. It is start + loads - unloads,
                                        // replaced by the monthly weighted average when that
                                        // applies, and 0 for a zero balance.
                                        var result = Math.Round(productTransactionRowModel.StartingStockValueExistence + productTransactionRowModel.LoadValue -
                                                        productTransactionRowModel.UnloadValue, 2);
                                        if (product.ProductGroup.ValueMethodId ==
                                            ProductGroupModel.ValueMethodYearlyWeightedAverageValueId &&
                                            endDate != null)
                                        {
                                            var monthlyValue = dbContext.MonthlyValues.AsNoTracking().FirstOrDefault(
                                                x => x.ProductId == product.Id &&
                                                     x.Month == endDate.Value.Month &&
                                                     x.Year == endDate.Value.Year &&
                                                     !x.IsDeleted);

                                            if (monthlyValue != null)
                                            {
                                                result = !MathExtensions.IsNullOrZero(monthlyValue.Quantity)
                                                    ? productTransactionRowModel.Balance *
                                                      (monthlyValue.Value.GetValueOrDefault() /
                                                       monthlyValue.Quantity.Value)
                                                    : 0m;
                                            }
                                        }

                                        if (productTransactionRowModel.Balance == 0)
                                        {
                                            result = 0m;
                                        }

                                        productTransactionRowModel.CurrentStockValueExistence = result;
                                        productTransactionRowModel.BalancePerUnit =
                                            (productTransactionRowModel.Balance != 0
                                                ? productTransactionRowModel.CurrentStockValueExistence /
                                                  productTransactionRowModel.Balance
                                                : 0) * priceManagementValue;
                                        productTransactionRowModel.AlternativeBalancePerUnit =
                                            (productTransactionRowModel.AlternativeBalance != 0
                                                ? productTransactionRowModel.CurrentStockValueExistence /
                                                  productTransactionRowModel.AlternativeBalance
                                                : 0) * priceManagementValue;
                                        productTransactionRowModel.ExpensePerUnit = 0;
                                        newProductTransactionRowModels.Add(productTransactionRowModel);
                                    }
                                }
                            }
                        }

                        // Published from the background thread through the property setter, which
                        // raises the change notification.
                        ProductTransactionRowModels = newProductTransactionRowModels;

                        StopReport();

                        // The dynamic list is a WPF element, so it is created on the UI thread
                        // through the dispatcher. Its DataContext is this view model, so it binds
                        // to the new rows. The export commands then re-evaluate their
                        // availability, and the wait cursor is cleared.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            DynamicList = new ProductTransactionRowsReportDynamicList() { DataContext = this };
                            ExportExcelCommand.RaiseCanExecuteChanged();
                            ExportPdfCommand.RaiseCanExecuteChanged();
                            ExportCrystalCommand.RaiseCanExecuteChanged();
                            Mouse.OverrideCursor = null;
                        });
                    }
                }).ContinueWith(t =>
                {
                    // Runs only when the task faulted: StopReport, a cursor reset and the
                    // innermost exception's message shown on the UI thread. A successful run skips
                    // this continuation.
                    StopReport();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Mouse.OverrideCursor = null;
                        MessageBox.Show(t.Exception?.GetBaseException().Message);
                    });
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Snaps values strictly between the two bounds to zero and returns others unchanged. With
        /// the defaults, 0.4 and -0.99 become 0 while 1 and -1 are kept, because the bounds
        /// themselves are never zeroed.
        /// </summary>
        public decimal ToleranceRound(decimal value, int minNegativeValue = -1, int minPositiveValue = 1)
        {
            if (value > minNegativeValue && value < minPositiveValue)
            {
                return 0;
            }

            return value;
        }

        public override async Task OnValidationTickElapsed()
        {
            // Refreshes the availability of the create and Crystal export commands. Each call goes
            // through the UI dispatcher, because CanExecuteChanged handlers update bound controls.
            // Invoke is synchronous, so the method waits for the UI thread twice.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CreateReportCommand.RaiseCanExecuteChanged();
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                ExportCrystalCommand.RaiseCanExecuteChanged();
            });
        }

        private List<CrystalTemplate> _crystalTemplates;

        /// <summary>
        /// Three Crystal templates with ids 1 to 3, each pairing a resource description with a
        /// relative .rpt path under ProductTransactionRowsReport. The list is built on first read
        /// and cached.
        /// </summary>
        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();

                    var firsttemplate = new CrystalTemplate(1, "Template 1",
                        Resources.Crystals_MQValueProductTransactionRowsReport_Description,
                        @"ProductTransactionRowsReport\MQValueProductTransactionRowsCrystal.rpt");

                    var secondTemplate = new CrystalTemplate(2, "Template 2",
                        Resources.Crystals_ProductTransactionRowsReport_Description,
                        @"ProductTransactionRowsReport\ProductTransactionRowsCrystal.rpt");


                    var thirdTemplate = new CrystalTemplate(3, "Template 3",
                        Resources.Crystals_ValueProductTransactionRowsReport_Description,
                        @"ProductTransactionRowsReport\ValueProductTransactionRowsCrystal.rpt");

                    _crystalTemplates.Add(firsttemplate);
                    _crystalTemplates.Add(secondTemplate);
                    _crystalTemplates.Add(thirdTemplate);
                }

                return _crystalTemplates;
            }
        }

        public override bool CanExportCrystal()
        {
            // Crystal export depends only on the filters, not on a generated report: it needs at
            // least one available template, both dates and a mode.
            if (!AvailableCrystalTemplates.Any())
            {
                return false;
            }

            if (IssueStartDate != null &&
                IssueEndDate != null &&
                (IsFiscal || IsManagement))
            {
                return true;
            }

            return false;
        }

        public override async void ExportCrystal()
        {
            // The method awaits the template choice and does nothing when the path is null or
            // empty.
            var path = await GetCrystalTemplatePath();
            if (!string.IsNullOrEmpty(path))
            {
                // The dates are dereferenced without checks, relying on CanExportCrystal having
                // required both. The viewer receives the filter values, the category models with
                // their checked state and the cost center ids, not the rows built by CreateReport.
                var viewModel = new ProductTransactionRowsReportCrystalViewerViewModel(path, IssueStartDate!.Value,
                    IssueEndDate!.Value, ProductGroupId, ProductCategoryId, ProductId, DepositTypeId, DepositId,
                    IsFiscal, IsManagement, ShouldSeeOnlyProductsWithProductTransactionsOrStock, ProductCategoryModels, CostCenterSelectedIds);

                // Opened maximized and centred, with a menu text resource key as the second
                // argument.
                WindowsManager.OpenWindow(new CrystalViewerWindow(viewModel)
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Maximized
                }, "Views.MainWindow.Menu.Items.InventoryValuation.Text");
            }
        }

        public override bool CanExportPdf()
        {
            // PDF export needs a generated report with at least one row.
            return ProductTransactionRowModels != null && ProductTransactionRowModels.Count > 0;
        }

        public override async void ExportPdf()
        {
            ProgressDialogController loader = null;
            try
            {
                // Shows an indeterminate progress dialog on the main window. It is closed in
                // finally whether the export succeeds or throws, and any exception is shown as a
                // message box.
                loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty,
                    string.Empty,
                    false);
                loader.SetIndeterminate();

                var pdfTemplateExporter = new PdfExporter<ProductTransactionRow>();
                // The exporter is fed the current report rows, including the synthetic opening and
                // closing rows of the detail layout.
                pdfTemplateExporter.DataSource = ProductTransactionRowModels;

                PdfTemplateModel pdfTemplateModel;
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The template is only read, hence AsNoTracking. The first template whose type
                    // combo item is named "ProductTransactionRowReport" is taken.
                    var pdfTemplateDB = databaseContext.PdfTemplates.AsNoTracking()
                        .Where(x => x.TypeIdComboBoxItem.Name == "ProductTransactionRowReport").FirstOrDefault();

                    pdfTemplateModel = new PdfTemplateModel(pdfTemplateDB);
                }
                
                var generatedFilePath = await Domain.Components.Exporter.Exporter.ExportTask(pdfTemplateExporter, pdfTemplateModel, null, null, new Progress<int>());

                // The returned file path is handed to Process.Start, which opens it with the
                // program associated with its type.
                Process.Start(generatedFilePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (loader != null)
                {
                    await loader.CloseAsync();
                }
            }
        }

        public override bool CanExportExcel()
        {
            // Excel export needs a generated report with at least one row.
            return ProductTransactionRowModels != null && ProductTransactionRowModels.Count > 0;
        }

        public override async void ExportExcel()
        {
            // Opens a modal export window over the current rows, owned by this report's Window and
            // titled "EXPORT EXCEL".
            var windowViewModel =
                new ProductTransactionRowsReportExportViewModel(ProductTransactionRowModels);
            var window = new DynaExportWindow(windowViewModel);
            WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }
        #endregion
    }
}
