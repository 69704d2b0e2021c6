/*
 * Builds a report of inbound product transaction rows from filters bound to the UI, with lookup
 * lists for the filter controls loaded from the database on first read. CreateReport turns the
 * filters into a list of EF predicates, runs the query on a background task and stores the rows in
 * InboundProductTransactionRowReportModels. It then creates the DynamicList on the UI dispatcher
 * with this view model as its DataContext. Excel export works from the stored rows, so it needs a
 * finished report first. Crystal export only passes the current filter values to a viewer view
 * model, so it does not depend on a prior report.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ERP.Core.DynaReports.InboundProductTransactions;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Report view model over ProductTransactionRow entities; it uses Window, DynamicList,
    /// StartReport, StopReport and ExportExcelCommand from BaseReportViewModel to drive the shared
    /// report screen.
    /// </summary>
    public class InboundProductTransactionRowsReportViewModel
        : BaseReportViewModel<DynaInboundProductTransactionRowModel, ProductTransactionRow>
    {
        #region Private Fields

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        private ProductsSearchListViewModel _productsSearchListViewModel;

        /// <summary>
        /// Lookup caches such as this one stay null until their property is first read, then hold
        /// the same dictionary for the life of the view model, so later database changes are not
        /// shown.
        /// </summary>
        private Dictionary<int, string> _productCategoryComboItems;

        private Dictionary<int, string> _productGroupComboItems;

        private Dictionary<int, string> _depositComboItems;

        private ObservableCollection<TransactionTypeModel> _transactionTypeModels;

        private Dictionary<int, string> _certificationComboItems;

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        /// <summary>
        /// Filter values: null turns a filter off, and for the id filters CreateReport also treats
        /// zero as off through IsNullOrZero.
        /// </summary>
        private int? _productId;

        private int? _supplierId;

        /// <summary>
        /// Date bounds are kept ordered by the property setters, which clear a bound rather than
        /// store a reversed range.
        /// </summary>
        private DateTime? _startDate;

        private DateTime? _endDate;

        private DateTime? _issueStartDate;

        private DateTime? _issueEndDate;

        private int? _productCategoryId;

        private int? _productGroupId;

        private int? _depositId;

        private int? _certificationId;

        /// <summary>
        /// Product groups of the signed-in user, read once in the constructor; a non-empty list
        /// makes choosing a product group mandatory in CanCreateReport.
        /// </summary>
        private List<int> _userProductGroups;

        /// <summary>
        /// Rows of the last successful report; null until a report has completed, and replaced as a
        /// whole on each run.
        /// </summary>
        private ObservableCollection<InboundProductTransactionRowReportModel> _inboundProductTransactionRowReportModels;

        #endregion

        #region Commands

        private DelegateCommand _createReportCommand;

        private DelegateCommand _exportCrystalCommand;

        #endregion

        #region Public Properties

        /// <summary>
        /// Created on first read with the Window value current at that moment, so that later
        /// changes to Window do not reach this search list.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        /// <summary>
        /// Same lazy creation as the supplier list, but the setter lets callers replace the
        /// instance; assigning null makes the next read create a fresh one.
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
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Loads non-deleted categories as id-to-description pairs; ToDictionary would throw if two
        /// entities shared an Id.
        /// </summary>
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    // The model is disposed right after loading because the dictionary holds only
                    // plain ids and strings.
                    using (ProductCategoryModel model = new ProductCategoryModel())
                    {
                        _productCategoryComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new KeyValuePair<int, string>(
                                                 x.Id,
                                                 x.Description))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _productCategoryComboItems;
            }
        }

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (ProductGroupModel model = new ProductGroupModel())
                    {
                        _productGroupComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new KeyValuePair<int, string>(
                                                 x.Id,
                                                 x.Description))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _productGroupComboItems;
            }
        }

        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using (DepositModel model = new DepositModel())
                    {
                        _depositComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new KeyValuePair<int, string>(
                                                 x.Id,
                                                 x.Description))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositComboItems;
            }
        }

        /// <summary>
        /// Offers only non-deleted transaction types with the supplier account type and the inbound
        /// treatment. These are the same two conditions CreateReport always applies, so any type a
        /// user checks can match rows.
        /// </summary>
        public ObservableCollection<TransactionTypeModel> TransactionTypeModels
        {
            get
            {
                if (_transactionTypeModels == null)
                {
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(
                                    DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // AsNoTracking().ToList() runs the query before Select, so the
                        // TransactionTypeModel constructor runs in memory instead of being
                        // translated by EF.
                        ObservableCollection<TransactionTypeModel> transactionTypeModels = new ObservableCollection
                            <TransactionTypeModel>(
                             db.TransactionTypes.Where(
                             x =>
                                 !x.IsDeleted
                                 && x.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId
                                 && x.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId).
                                 AsNoTracking().ToList().Select(x => new TransactionTypeModel(x)));
                        _transactionTypeModels = transactionTypeModels;
                    }
                }

                return _transactionTypeModels;
            }
        }

        /// <summary>
        /// Labels join code and description, so code "A" with description "B" shows as "A - B".
        /// </summary>
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (CertificationModel model = new CertificationModel())
                    {
                        _certificationComboItems = model.GetEntities(
                            x => !x.IsDeleted)
                            .Select(x => new KeyValuePair<int, string>(
                                                 x.Id,
                                                 x.Code + " - " + x.Description))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _certificationComboItems;
            }
        }

        /// <summary>
        /// Hands the nested selector getter and setter pairs for group, category and product, so
        /// its choices write straight into this view model's filter properties and their change
        /// notifications. The four flags are passed through as given.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    _productGroupsProductCategoriesViewModel =
                        new ProductGroupsProductCategoriesViewModel(
                            value => ProductGroupId = value,
                            () => ProductGroupId,
                            value => ProductCategoryId = value,
                            () => ProductCategoryId,
                            value => ProductId = value,
                            () => ProductId,
                            false,
                            true,
                            true,
                            true);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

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

        public int? SupplierId
        {
            get
            {
                return _supplierId;
            }
            set
            {
                _supplierId = value;

                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        /// <summary>
        /// Keeps StartDate no later than EndDate. If EndDate is 10 March and 15 March is assigned,
        /// the setter stores null instead. Assigning null always stores null because a lifted
        /// comparison with null is false.
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                _startDate = !EndDate.HasValue || value <= EndDate
                                 ? value
                                 : null;

                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        /// <summary>
        /// Mirror of StartDate: a value earlier than a set StartDate is replaced by null.
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                _endDate = !StartDate.HasValue || value >= StartDate
                                 ? value
                                 : null;

                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        /// <summary>
        /// Same ordering rule as StartDate, applied to the issue date range.
        /// </summary>
        public DateTime? IssueStartDate
        {
            get
            {
                return _issueStartDate;
            }
            set
            {
                _issueStartDate = !IssueEndDate.HasValue || value <= IssueEndDate
                                        ? value
                                        : null;

                NotifyPropertyChanged(nameof(IssueStartDate));
            }
        }

        /// <summary>
        /// Mirror of IssueStartDate for the upper issue date bound.
        /// </summary>
        public DateTime? IssueEndDate
        {
            get
            {
                return _issueEndDate;
            }
            set
            {
                _issueEndDate = !IssueStartDate.HasValue || value >= IssueStartDate
                                      ? value
                                      : null;

                NotifyPropertyChanged(nameof(IssueEndDate));
            }
        }

        public int? ProductCategoryId
        {
            get
            {
                return _productCategoryId;
            }
            set
            {
                _productCategoryId = value;

                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;

                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? DepositId
        {
            get
            {
                return _depositId;
            }
            set
            {
                _depositId = value;

                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        public int? CertificationId
        {
            get
            {
                return _certificationId;
            }
            set
            {
                _certificationId = value;

                NotifyPropertyChanged(nameof(CertificationId));
            }
        }

        #endregion

        #region Commands Definitions

        /// <summary>
        /// Created once on first read; whether it can execute is decided by CanCreateReport on each
        /// query.
        /// </summary>
        public DelegateCommand CreateReportCommand
        {
            get
            {
                return _createReportCommand ?? (_createReportCommand = new DelegateCommand(
                                                    param => CreateReport(),
                                                    param => CanCreateReport()));
            }
        }

        public DelegateCommand ExportCrystalCommand
        {
            get
            {
                return _exportCrystalCommand ?? (_exportCrystalCommand = new DelegateCommand(
                                                     param => ExportCrystal(),
                                                     param => CanExportCrystal()));
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// User product groups are read here once, so a change of the user's groups is not picked
        /// up until a new view model is created.
        /// </summary>
        public InboundProductTransactionRowsReportViewModel()
        {
            _userProductGroups = AuthenticationHelper.GetUserProductGroups();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// When the user has assigned product groups, a report needs a chosen group. A user with
        /// groups and no ProductGroupId gets false even if the base checks pass; a user with no
        /// groups is checked only by the base.
        /// </summary>
        public override bool CanCreateReport()
        {
            if (_userProductGroups.Any())
            {
                return base.CanCreateReport() && ProductGroupId.HasValue;
            }

            return base.CanCreateReport();
        }

        /// <summary>
        /// Collects predicates on the calling thread and then queries off the UI thread. Every path
        /// out of the task calls StopReport and clears the wait cursor.
        /// </summary>
        public override void CreateReport()
        {
            // Drops the previous result view so that no stale list stays on screen while the new
            // query runs.
            DynamicList = null;

            Mouse.OverrideCursor = Cursors.Wait;

            StartReport();

            // Each predicate is later added with its own Where call, so all of them must hold for
            // a row to appear.
            List<Expression<Func<ProductTransactionRow, bool>>> expressions =
                new List<Expression<Func<ProductTransactionRow, bool>>>();

            // Soft-deleted rows are always excluded.
            expressions.Add(x => !x.IsDeleted);

            // Fixed restriction to inbound supplier transactions; it matches the filter behind
            // TransactionTypeModels.
            expressions.Add(x => x.ProductTransaction.TransactionType.AccountTypeId
                                 == DynaTransactionTypeModel.SupplierAccountTypeId &&
                                 x.ProductTransaction.TransactionType.TreatmentId
                                 == DynaTransactionTypeModel.InboundTreatmentId);

            // The lambdas read the properties through this, so EF takes their values when the
            // query is translated on the background task, not at the moment the predicate is
            // added.
            if (!ProductId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductId == ProductId);
            }

            if (!SupplierId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductTransaction.SupplierId == SupplierId);
            }

            if (!ProductCategoryId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductCategoryId == ProductCategoryId);
            }

            // Filters on the product's group, not on a group stored on the row itself.
            if (!ProductGroupId.IsNullOrZero())
            {
                expressions.Add(x => x.Product.ProductGroupId == ProductGroupId);
            }

            // The setting is read on every run. When it is true, rows with a transport time are
            // compared by calendar day only, and rows without one fall back to the full
            // DocumentDate value. With StartDate 5 May 00:00, a transport time of 5 May 14:30
            // truncates to 5 May and is included.
            if (StartDate.HasValue)
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    expressions.Add(x =>
                                    x.ProductTransaction.TransportDateTime != null
                                        ? (DbFunctions.TruncateTime(
                                            x.ProductTransaction.TransportDateTime)
                                           >= DbFunctions.TruncateTime(StartDate))
                                        : (x.ProductTransaction.DocumentDate >= StartDate));
                }
                else
                {
                    expressions.Add(x => x.ProductTransaction.DocumentDate >= StartDate);
                }
            }

            // On the upper bound, truncation keeps same-day transport times. With EndDate 5 May
            // 00:00, a transport time of 5 May 14:30 is included, while the DocumentDate fallback
            // compares full values, so a DocumentDate of 5 May 14:30 would be excluded.
            if (EndDate.HasValue)
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    expressions.Add(x =>
                                    x.ProductTransaction.TransportDateTime != null
                                        ? (DbFunctions.TruncateTime(
                                            x.ProductTransaction.TransportDateTime)
                                           <= DbFunctions.TruncateTime(EndDate))
                                        : (x.ProductTransaction.DocumentDate <= EndDate));
                }
                else
                {
                    expressions.Add(x => x.ProductTransaction.DocumentDate <= EndDate);
                }
            }

            // A row matches when the chosen deposit is either the transaction's own deposit or its
            // holder deposit.
            if (!DepositId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductTransaction.DepositId == DepositId ||
                      x.ProductTransaction.HolderDepositId == DepositId);
            }

            // The ordering check repeats the rule the setters keep. The issue date is used when
            // present; otherwise DocumentDate stands in for it.
            if (IssueStartDate.HasValue && (!IssueEndDate.HasValue
                                            || IssueStartDate <= IssueEndDate))
            {
                expressions.Add(x => (x.ProductTransaction.IssueDate != null
                                      && x.ProductTransaction.IssueDate >=
                                      IssueStartDate)
                                     || (x.ProductTransaction.IssueDate == null
                                         && x.ProductTransaction.DocumentDate
                                         >= IssueStartDate));
            }

            // Upper issue bound with the same fallback to DocumentDate for rows without an issue
            // date.
            if (IssueEndDate.HasValue && (!IssueStartDate.HasValue
                                          || IssueEndDate >= IssueStartDate))
            {
                expressions.Add(x => (x.ProductTransaction.IssueDate != null
                                      && x.ProductTransaction.IssueDate <= IssueEndDate)
                                     || (x.ProductTransaction.IssueDate == null
                                         && x.ProductTransaction.DocumentDate
                                         <= IssueEndDate));
            }

            // Built on the calling thread before the task starts. Reading TransactionTypeModels
            // here may load it from the database on first use, and the resulting id list is
            // captured for the query.
            var transactionTypesIds = TransactionTypeModels
                .Where(x => x.IsChecked)
                .Select(y => y.Entity.Id)
                .ToList();

            // If no type is checked, there is no type restriction beyond the fixed inbound
            // supplier filter; otherwise Contains limits the rows to the checked type ids.
            if (transactionTypesIds.Count > 0)
            {
                expressions.Add(x =>
                                    transactionTypesIds.Contains(x.ProductTransaction.TransactionTypeId));
            }

            if (!CertificationId.IsNullOrZero())
            {
                expressions.Add(x => x.CertificationId == CertificationId);
            }

            // The query runs on a thread-pool thread. Anything that touches WPF objects or the
            // cursor is marshalled back through the application dispatcher.
            Task.Run(() =>
                     {
                         try
                         {
                         using (ErpDatabaseContainer db = new ErpDatabaseContainer(
                               DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                         {
                             // Include paths make EF load these related entities together with the
                             // rows in the single query that the report models read from.
                             List<string> includes = new List<string>
                                                         {
                                                             nameof(ProductTransaction),
                                                             $"{nameof(ProductTransaction)}.{nameof(Supplier)}",
                                                             $"{nameof(ProductTransaction)}.{nameof(TransactionType)}",
                                                             $"{nameof(ProductTransaction)}.{nameof(Deposit)}",
                                                             nameof(Certification),
                                                             nameof(Product),
                                                             $"{nameof(Product)}.{nameof(ProductGroup)}",
                                                             nameof(ProductTransactionRow.MainMeasureUnit),
                                                             nameof(PurchaseOrderRow),
                                                             $"{nameof(PurchaseOrderRow)}.{nameof(PurchaseOrder)}"
                                                         };
                             IQueryable<ProductTransactionRow> queryable =
                                 db.ProductTransactionRows;

                             foreach (var include in includes)
                             {
                                 queryable = queryable.Include(include);
                             }

                             // Applying each predicate as its own Where ANDs them into the SQL
                             // WHERE clause.
                             foreach (Expression<Func<ProductTransactionRow, bool>> expression in expressions)
                             {
                                 queryable = queryable.Where(expression);
                             }

                             // Newest documents first; rows with the same DocumentDate are ordered
                             // by descending DocumentNumber.
                             queryable = queryable
                                 .OrderByDescending(x => x.ProductTransaction.DocumentDate)
                                 .ThenByDescending(x => x.ProductTransaction.DocumentNumber);

                             // ToList runs the query inside the open context, then each entity is
                             // wrapped in memory; the setter raises the change notification for
                             // bindings.
                             InboundProductTransactionRowReportModels = new
                                 ObservableCollection<InboundProductTransactionRowReportModel>(
                                 queryable.ToList()
                                    .Select(x => new InboundProductTransactionRowReportModel(x)).ToList());
                         }
                         }
                         catch (Exception ex)
                         {
                             // On failure the report is stopped, the cursor is reset and the
                             // message is shown on the UI thread. The early return skips building
                             // a DynamicList, so the screen stays empty.
                             StopReport();

                             Application.Current.Dispatcher.Invoke(() =>
                                                  {
                                                      Mouse.OverrideCursor = null;

                                                      MessageBox.Show(ex.Message);
                                                  });

                             return;
                         }

                         StopReport();

                         // The list control must be created on the UI thread. Its DataContext is
                         // this view model, so it binds to the rows just stored.
                         Application.Current.Dispatcher.Invoke(() =>
                                                  {
                                                      DynamicList =
                                                          new InboundProductTransactionRowsReportDynamicList
                                                              {
                                                                  DataContext =
                                                                      this
                                                              };

                                                      // Asks the Excel command to call CanExportExcel
                                                      // again, since rows may now exist.
                                                      ExportExcelCommand.RaiseCanExecuteChanged();

                                                      Mouse.OverrideCursor = null;
                                                  });
                     });
        }

        public ObservableCollection<InboundProductTransactionRowReportModel> InboundProductTransactionRowReportModels
        {
            get
            {
                return _inboundProductTransactionRowReportModels;
            }
            set
            {
                _inboundProductTransactionRowReportModels = value;

                NotifyPropertyChanged(nameof(InboundProductTransactionRowReportModels));
            }
        }

        /// <summary>
        /// Enabled only after a report returned at least one row; before the first run the
        /// collection is null, and an empty result keeps export disabled.
        /// </summary>
        public override bool CanExportExcel()
        {
            return (InboundProductTransactionRowReportModels != null)
                   && InboundProductTransactionRowReportModels.Count > 0;
        }

        /// <summary>
        /// Opens the export dialog over the rows from the last report, owned by the report's
        /// Window.
        /// </summary>
        public override async void ExportExcel()
        {
            using (ErpDatabaseContainer db =
                                      new ErpDatabaseContainer(
                                         DatabaseContextManager.ConnectionStringsManager
                                             .SelectedConnectionString))
            {
                DynaExportWindow exportWindow =
                    new DynaExportWindow(
                        new InboundProductTransactionRowsReportExportViewModel(
                            InboundProductTransactionRowReportModels));

                WindowsManager.OpenWindowDialog(exportWindow, Window, "EXPORT EXCEL");
            }
        }

        /// <summary>
        /// Crystal export is offered only when the template file exists under the client's Crystal
        /// templates path; ZetaLongPaths is used for the file check.
        /// </summary>
        public override bool CanExportCrystal()
        {
            return ZlpIOHelper.FileExists(
                DynaAssetsManager.GetClientCrystalTemplatesPath()
                + @"\InboundProductTransactionRowsReport\InboundProductTransactionRowsCrystal.rpt");
        }

        /// <summary>
        /// Passes the current filter values, and the transaction type list with its check states,
        /// to the viewer view model by position. No prior CreateReport run is needed because the
        /// results collection is not used here.
        /// </summary>
        public override async void ExportCrystal()
        {
            InboundProductTransactionsCrystalViewerViewModel viewModel =
                new InboundProductTransactionsCrystalViewerViewModel(
                    StartDate,
                    EndDate,
                    IssueStartDate,
                    IssueEndDate,
                    ProductGroupId,
                    ProductId,
                    ProductCategoryId,
                    SupplierId,
                    null,
                    DepositId,
                    null,
                    null,
                    null,
                    TransactionTypeModels, null, null);

            // Opens the viewer centered and maximized, with manual sizing so that the content does
            // not set the window size.
            WindowsManager.OpenWindow(
                new CrystalViewerWindow(viewModel)
                    {
                        SizeToContent = SizeToContent.Manual,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        WindowState = WindowState.Maximized
                    },
                "Views.MainWindow.Menu.Items.InboundProductTransactions.Text");
        }
        #endregion
    }
}
