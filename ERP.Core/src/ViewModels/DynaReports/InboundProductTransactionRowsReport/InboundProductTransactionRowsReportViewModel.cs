/*
 * Holds the filter state for an inbound product transaction rows report, builds the SQL filter
 * that narrows the report's base query, and opens a Crystal viewer for the same filter. Lookup
 * lists for the combo boxes and the transaction type checklist are loaded from the database on
 * first access and then cached. The filter properties are shared state: the UI and the product
 * group/category selector write them, and both GetCustomQuery and ExportCrystal read them. The
 * export command first checks that the Crystal template file exists, then validates; validation
 * requires a product group whenever the current user has product groups assigned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.DynaReports.InboundProductTransactionRowsReport
{
    /// <summary>
    /// Report view model whose dynaReportName goes to the base class; this class adds the filter
    /// fields, the custom WHERE clause and the Crystal export.
    /// </summary>
    internal class InboundProductTransactionRowsReportViewModel : BaseDynaReportViewModel
    {
        #region Private Members
        /// <summary>
        /// Backing fields for lazily built lookups; once filled they are kept for the life of the
        /// view model and never reloaded.
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private Dictionary<int, string> _productCategoryComboItems;
        private Dictionary<int, string> _productGroupComboItems;
        private Dictionary<int, string> _depositComboItems;
        private ObservableCollection<TransactionTypeModel> _transactionTypeModels;
        private Dictionary<int, string> _certificationComboItems;
        #endregion

        #region Private Properties
        /// <summary>
        /// Created on first access. It reads and writes ProductGroupId, ProductCategoryId and
        /// ProductId through delegates, so its selections go straight into the filter.
        /// </summary>
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private int? _productId;
        private int? _supplierId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private DateTime? _issueStartDate;
        private DateTime? _issueEndDate;
        private int? _productCategoryId;
        private int? _productGroupId;
        private int? _depositId;
        private int? _certificationId;
        /// <summary>
        /// Filled once in the constructor; the validator only checks whether this list has any
        /// items to decide if a product group is mandatory.
        /// </summary>
        public List<int> _userProductGroups;
        #endregion

        #region Public Properties
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // Created once and bound to this view model's Window.
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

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
            // Allows the cached instance to be replaced from outside; the getter creates a new one
            // only when the field is null.
            set => _productsSearchListViewModel = value;
        }

        /// <summary>
        /// Returns the list of product categories as combo box items.
        /// </summary>
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    using ProductCategoryModel productCategoryModel = new();
                    // Only rows that are not marked deleted are listed. ToDictionary keys by Id
                    // and would throw if two rows shared an Id.
                    _productCategoryComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted).Select(x => new
                    {
                        x.Id,
                        Value = x.Description
                    }).ToDictionary(x => x.Id, x => x.Value);
                }

                return _productCategoryComboItems;
            }
        }

        /// <summary>
        /// Returns the list of product groups as combo box items.
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using ProductGroupModel productCategoryModel = new();
                    _productGroupComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted).Select(x => new
                    {
                        x.Id,
                        Value = x.Description
                    }).ToDictionary(x => x.Id, x => x.Value);
                }

                return _productGroupComboItems;
            }
        }

        /// <summary>
        /// Returns the list of deposits as combo box items.
        /// </summary>
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using DepositModel depositModel = new();
                    // Deposits that are not marked deleted, keyed by Id with the description as
                    // the display text.
                    _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted).Select(x => new
                    {
                        x.Id,
                        Value = x.Description
                    }).ToDictionary(x => x.Id, x => x.Value);
                }

                return _depositComboItems;
            }
        }

        /// <summary>
        /// Returns the list of transaction types as combo box items.
        /// </summary>
        public ObservableCollection<TransactionTypeModel> TransactionTypeModels
        {
            get
            {
                if (_transactionTypeModels == null)
                {
                    // Uses its own context with the currently selected connection string, disposed
                    // when the getter returns.
                    using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    // Keeps transaction types for the supplier account type with the inbound
                    // treatment. ToList runs the query before Select, so the TransactionTypeModel
                    // wrappers are created in memory rather than in SQL, and AsNoTracking stops
                    // the context from tracking the entities.
                    var list = new ObservableCollection<TransactionTypeModel>(dbContext.TransactionTypes
                        .Where(x => !x.IsDeleted && x.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId &&
                                    x.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                        .AsNoTracking()
                        .ToList()
                        .Select(x => new TransactionTypeModel(x)));
                    // The same instances must be kept, because their IsChecked flags are read by
                    // GetCustomQuery and the collection is passed to the Crystal viewer.
                    _transactionTypeModels = list;
                }

                return _transactionTypeModels;
            }
        }

        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using CertificationModel certificationModel = new();
                    // Display text joins the code and description, for example "C1 - Organic".
                    _certificationComboItems = certificationModel.GetEntities(x => !x.IsDeleted).Select(x => new
                    {
                        x.Id,
                        Value = x.Code + " - " + x.Description
                    }).ToDictionary(x => x.Id, x => x.Value);
                }

                return _certificationComboItems;
            }
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The three get/set delegate pairs link the child selector to this view
                    // model's properties; the four flags are passed through as given.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        productGroupId => ProductGroupId = productGroupId, () => ProductGroupId,
                        productCategoryId => ProductCategoryId = productCategoryId, () => ProductCategoryId,
                        productId => ProductId = productId, () => ProductId,
                        false, true, true, true);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Returns or sets the ProductId for the export.
        /// </summary>
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        /// <summary>
        /// Returns or sets the SupplierId for the export.
        /// </summary>
        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        /// <summary>
        /// Returns or sets the StartDate for the export.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start date is kept only if EndDate is null or the value is on or before it;
                // otherwise StartDate becomes null. Example: with EndDate 10-03-2024, setting
                // 12-03-2024 stores null. Assigning null also stores null.
                _startDate = value <= EndDate || EndDate == null ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        /// <summary>
        /// Returns or sets the EndDate for the export.
        /// </summary>
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirrors StartDate: a value earlier than a set StartDate is replaced by null, so
                // a stored range is never reversed.
                _endDate = value >= StartDate || StartDate == null ? value : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        /// <summary>
        /// Returns or sets the IssueStartDate for the export.
        /// </summary>
        public DateTime? IssueStartDate
        {
            get => _issueStartDate;
            set
            {
                // Same ordering rule as StartDate, applied to the issue date range.
                _issueStartDate = value <= IssueEndDate || IssueEndDate == null ? value : null;
                NotifyPropertyChanged(nameof(IssueStartDate));
            }
        }

        /// <summary>
        /// Returns or sets the IssueEndDate for the export.
        /// </summary>
        public DateTime? IssueEndDate
        {
            get => _issueEndDate;
            set
            {
                // Same ordering rule as EndDate, applied to the issue date range.
                _issueEndDate = value >= IssueStartDate || IssueStartDate == null ? value : null;
                NotifyPropertyChanged(nameof(IssueEndDate));
            }
        }

        /// <summary>
        /// Returns or sets the ProductCategoryId for the export.
        /// </summary>
        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        /// <summary>
        /// Returns or sets the ProductGroupId for the export.
        /// </summary>
        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        /// <summary>
        /// Returns or sets the DepositId for the export.
        /// </summary>
        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        /// <summary>
        /// Returns or sets the CertificationId for the export.
        /// </summary>
        public int? CertificationId
        {
            get => _certificationId;
            set
            {
                _certificationId = value;
                NotifyPropertyChanged(nameof(CertificationId));
            }
        }
        #endregion

        #region Commands
        private DelegateCommand _exportCrystalCommand;
        public DelegateCommand ExportCrystalCommand
        {
            get
            {
                if (_exportCrystalCommand == null)
                {
                    // CanExportCrystal decides whether the command is enabled, so the template
                    // check and validation run every time the command is re-queried.
                    _exportCrystalCommand = new DelegateCommand(param => ExportCrystal(), param => CanExportCrystal());
                }

                return _exportCrystalCommand;
            }
        }
        #endregion

        #region Constructors
        public InboundProductTransactionRowsReportViewModel(string dynaReportName) : base(dynaReportName)
        {
            // Read once here, so changes to the user's product groups after construction do not
            // affect validation.
            _userProductGroups = AuthenticationHelper.GetUserProductGroups();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Appends a WHERE clause to the given query and returns the result. The treatment and
        /// account type conditions are always added, so WHERE is never left without a condition.
        /// Each other filter adds a condition only when it is set, and all conditions are joined
        /// with AND.
        /// </summary>
        public override string GetCustomQuery(string query)
        {
            var queryBuilder = new System.Text.StringBuilder();

            queryBuilder.AppendLine(query);

            var clauses = new List<string>();

            // These IDs come from application settings and are interpolated as integers.
            var inboundTransactionTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
            var supplierTransactionTypeAccountTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");

            // When true, the transaction date range compares TransportDateTime and falls back to
            // DocumentDate when it is NULL; otherwise it compares DocumentDate only.
            var shouldUseTransportDateTime = AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime");

            queryBuilder.AppendLine("WHERE");

            clauses.Add($"TransactionTypeTreatmentId = {inboundTransactionTreatmentId}");
            clauses.Add($"TransactionTypeAccountTypeId = {supplierTransactionTypeAccountTypeId}");

            if (StartDate != null)
            {
                // Example: StartDate 05-03-2024 produces CONVERT(date, '05-03-2024', 105) <=
                // convert(date, DocumentDate, 105). Style 105 parses the dd-MM-yyyy text, and
                // because both sides are dates the day itself is included.
                var sign = "CONVERT(date, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";

                if (shouldUseTransportDateTime)
                    clauses.Add(sign + " <= convert(date, ISNULL(TransportDateTime, DocumentDate), 105)");
                else
                    clauses.Add(sign + " <= convert(date, DocumentDate, 105)");
            }

            if (EndDate != null)
            {
                // The end bound is compared as a date as well, so transactions on the end day
                // itself are included.
                var sign = "CONVERT(date, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";

                if (shouldUseTransportDateTime)
                    clauses.Add(sign + " >= convert(date, ISNULL(TransportDateTime, DocumentDate), 105)");
                else
                    clauses.Add(sign + " >= convert(date, DocumentDate, 105)");
            }

            // Repeats the ordering check from the setters before the issue start bound is added.
            // Rows without an IssueDate are compared by their DocumentDate.
            if (IssueStartDate != null && (IssueStartDate <= IssueEndDate || IssueEndDate == null))
            {
                // The filter always uses day-month-year text with SQL style 105 and CONVERT to
                // datetime, so the bound is midnight of the chosen day. The end bound is midnight
                // of the day after the end date, so rows issued at any time on the end day are
                // included, for example 15-03-2024 14:00 when the end date is 15-03-2024.
                var sign = "CONVERT(datetime, '" + (IssueStartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";

                clauses.Add("ISNULL(IssueDate, DocumentDate) >= " + sign);
            }

            if (IssueEndDate != null && (IssueEndDate >= IssueStartDate || IssueStartDate == null))
            {
                // AddDays(1) moves the exclusive bound to the next midnight. Example: IssueEndDate
                // 15-03-2024 gives CONVERT(datetime, '16-03-2024', 105).
                var sign = "CONVERT(datetime, '" + (IssueEndDate?.AddDays(1).ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";

                clauses.Add("ISNULL(IssueDate, DocumentDate) < " + sign);
            }

            // Any identifier filter for which IsNullOrZero returns true adds no condition, so that
            // field is not restricted. The same pattern repeats for the filters below.
            if (!SupplierId.IsNullOrZero())
            {
                clauses.Add($"SupplierId = {SupplierId}");
            }

            if (!DepositId.IsNullOrZero())
            {
                clauses.Add($"DepositId = {DepositId}");
            }

            if (!ProductGroupId.IsNullOrZero())
            {
                clauses.Add($"ProductGroupId = {ProductGroupId}");
            }

            if (!ProductId.IsNullOrZero())
            {
                clauses.Add($"ProductId = {ProductId}");
            }

            if (!ProductCategoryId.IsNullOrZero())
            {
                clauses.Add($"ProductCategoryId = {ProductCategoryId}");
            }

            if (!CertificationId.IsNullOrZero())
            {
                clauses.Add($"CertificationId = {CertificationId}");
            }

            // Reading TransactionTypeModels loads the list if it was not loaded yet. Only checked
            // types are collected; if none are checked, no IN condition is added.
            var selectedTransactionTypeIds = TransactionTypeModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
            
            if (selectedTransactionTypeIds != null && selectedTransactionTypeIds.Any())
            {
                string transactionTypeIds = string.Empty;

                // Each id is prefixed with a comma and Substring(1) drops the first one. Example:
                // ids 3 and 7 give ",3,7", which becomes "TransactionTypeId IN (3,7)".
                foreach (var transactionTypeId in selectedTransactionTypeIds)
                    transactionTypeIds += $",{transactionTypeId}";

                clauses.Add($"TransactionTypeId IN ({transactionTypeIds.Substring(1)})");
            }

            queryBuilder.Append(string.Join(" AND ", clauses));

            return queryBuilder.ToString();
        }

        public override bool CanExportCrystal()
        {
            // The export is disabled unless the Crystal template exists in the client templates
            // folder under InboundProductTransactionRowsReport. The filter is validated only after
            // this check passes.
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\InboundProductTransactionRowsReport\\InboundProductTransactionRowsCrystal.rpt"))
                return false;

            return ValidateFilter();
        }

        public override async void ExportCrystal()
        {
            // Filter values are passed by position. The null arguments are parameters this report
            // does not set, and the TransactionTypeModels collection is passed together with its
            // IsChecked flags.
            var crystalViewModel = new ERP.Core.DynaReports.InboundProductTransactions.InboundProductTransactionsCrystalViewerViewModel(StartDate, EndDate, IssueStartDate, IssueEndDate, ProductGroupId, ProductId, ProductCategoryId, SupplierId, null, DepositId, null, null, null, TransactionTypeModels, null, CertificationId);
            // Opens the viewer maximized and centred; the last argument is the resource key used
            // for the window title.
            WindowsManager.OpenWindow(
                new CrystalViewerWindow((ICrystalViewerViewModel)crystalViewModel)
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Maximized,
                }
                , "Views.MainWindow.Menu.Items.InboundProductTransactions.Text");
        }

        public override bool ValidateFilter()
        {
            // The validator is created on the first call and reused afterwards; it must be in
            // place before base.Validate runs.
            Validator ??= new InboundProductTransactionRowsReportValidator();

            return base.Validate();
        }
        #endregion
    }

    /// <summary>
    /// Declared for BaseDynaReportViewModel, but both rules cast the report to
    /// InboundProductTransactionRowsReportViewModel, so it expects an instance of that type. When
    /// the user has at least one product group, ProductGroupId must not be null, and the product
    /// group label names the field in the error message.
    /// </summary>
    public class InboundProductTransactionRowsReportValidator : AbstractValidator<BaseDynaReportViewModel>
    {
        public InboundProductTransactionRowsReportValidator()
        {
            When(report => (report as InboundProductTransactionRowsReportViewModel)._userProductGroups.Any(), () =>
            {
                RuleFor(report => ((InboundProductTransactionRowsReportViewModel)report).ProductGroupId)
                  .NotNull()
                  .WithName(Core.Properties.Resources.Entities_Product_Properties_ProductGroup_Label);
            });
        }
    }
}
