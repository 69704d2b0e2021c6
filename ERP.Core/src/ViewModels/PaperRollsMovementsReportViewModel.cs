/*
 * Gathers filter values for a paper roll movements report (date range, product group, product,
 * supplier, customer and production order row) and opens a Crystal Reports viewer built from the
 * date range, product group and product. Search lists, exporters and the product group lookup are
 * created lazily on first read. The product group filter is pinned to the paper roll group through
 * the callbacks handed to ProductGroupsProductCategoriesViewModel. The static _getWhereExpressions
 * and _getQuery build a filtered ProductTransactionRow query with related entities eager-loaded,
 * and need no instance. A periodic validation tick re-evaluates both commands so their enabled
 * state follows the dates and the presence of the report template.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using ERP.Core.DynaReports.PaperRollsMovementsReport;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
    public class PaperRollsMovementsReportViewModel : BaseReportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region Inner Classes

        /// <summary>
        /// Wraps a list of transaction row models together with the date range; its base receives a
        /// new empty ProductTransactionRow.
        /// </summary>
        public class PalletProductTransactionRowReportModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
        {

            #region Properties

            ObservableCollection<ProductTransactionRowModel> _modelsList;
            public ObservableCollection<ProductTransactionRowModel> ModelsList
            {
                get => this._modelsList;
                set { this._modelsList = value; }
            }

            private DateTime? _startDate;
            public DateTime? StartDate
            {
                get => this._startDate;
                set { this._startDate = value; }
            }

            private DateTime? _endDate;
            public DateTime? EndDate
            {
                get => this._endDate;
                set { this._endDate = value; }
            }

            ObservableCollection<ProductionOrderRowModel> _productionOrderRowModelsList;
            public ObservableCollection<ProductionOrderRowModel> ProductionOrderRowModelsList
            {
                get
                {
                    if (this._productionOrderRowModelsList == null)
                    {
                        // Built once on first read from the production order rows of ModelsList,
                        // with duplicates removed and each row wrapped in a model. The cache is
                        // never reset, so later changes to ModelsList do not show up here.
                        this._productionOrderRowModelsList = new ObservableCollection<ProductionOrderRowModel>(this.ModelsList.Select(x => x.Entity.ProductionOrderRow).Distinct().Select(x => new ProductionOrderRowModel(x)));
                    }
                    return this._productionOrderRowModelsList;
                }
            }

            #endregion
            #region Constructors

            public PalletProductTransactionRowReportModel() : base() { }

            public PalletProductTransactionRowReportModel(ObservableCollection<ProductTransactionRowModel> modelsList, DateTime? startDate, DateTime? endDate)
                : base(new ProductTransactionRow())
            {
                this.ModelsList = modelsList;
                this.StartDate = startDate;
                this.EndDate = endDate;
            }

            #endregion

        }

        #endregion

        #region Properties

        #region CustomHorizontalSearchLists

        /// <summary>
        /// Each search list is created on first read and bound to this view model's Window. Only
        /// the production order rows setter raises a change notification.
        /// </summary>
        SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (this._suppliersSearchListViewModel == null)
                {
                    this._suppliersSearchListViewModel = new SuppliersSearchListViewModel(this.Window);
                }
                return this._suppliersSearchListViewModel;
            }
            set => this._suppliersSearchListViewModel = value;
        }

        ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (this._productsSearchListViewModel == null)
                {
                    this._productsSearchListViewModel = new ProductsSearchListViewModel(this.Window);
                }
                return this._productsSearchListViewModel;
            }
            set => this._productsSearchListViewModel = value;
        }

        ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (this._productionOrderRowsSearchListViewModel == null)
                {
                    this._productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(this.Window);
                }
                return this._productionOrderRowsSearchListViewModel;
            }
            set
            {
                this._productionOrderRowsSearchListViewModel = value;
                this.NotifyPropertyChanged("ProductionOrderRowsSearchListViewModel");
            }
        }

        #endregion

        #region Exporter

        ObservableCollection<IGenericFormatExporter<ProductTransactionRow>> _availableFormatExporters;
        public ObservableCollection<IGenericFormatExporter<ProductTransactionRow>> AvailableFormatExporters
        {
            get
            {
                if (this._availableFormatExporters == null)
                {
                    // The order of adding matters: SelectedFormatExporter falls back to the first
                    // entry, which is the XLS exporter.
                    this._availableFormatExporters = new ObservableCollection<IGenericFormatExporter<ProductTransactionRow>>();
                    this._availableFormatExporters.Add(new XlsExporter<ProductTransactionRow>());
                    this._availableFormatExporters.Add(new PdfExporter<ProductTransactionRow>());
                }
                return this._availableFormatExporters;
            }
        }

        #endregion

        #region Where Expressions

        Dictionary<int, string> _productGroupComboItems;
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (this._productGroupComboItems == null)
                {
                    using ProductGroupModel productGroupModel = new ProductGroupModel();
                    {
                        // Loaded once as a map from Id to Description of the non-deleted product
                        // groups. The model is disposed right after loading.
                        this._productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return this._productGroupComboItems;
            }
        }

        public int PaperRollId
        {
            get
            {
                // Queried on every read: returns the Id of the first non-deleted group whose
                // material type is paper roll, as returned by the query, or 0 when there is none.
                int paperRollId = Domain.ComboBoxItems.ProductGroupProductTypes.PaperRoll;
                return this.DbContext.ProductGroups.Where(x => x.Material.ProductTypeId == paperRollId && !x.IsDeleted).FirstOrDefault()?.Id ?? 0;
            }
        }

        ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (this._productGroupsProductCategoriesViewModel == null)
                {
                    // The group setter ignores its argument and always sets ProductGroupId to the
                    // paper roll group, and the group getter always reports that group, so the
                    // group choice stays pinned to paper rolls. The product callbacks read and
                    // write ProductId, with null read back as 0.
                    this._productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel((value) => { this.ProductGroupId = this.PaperRollId; },
                                                                                                                () => { return this.PaperRollId; },
                                                                                                                null, null,
                                                                                                                (value) => { this.ProductId = value; },
                                                                                                                () => { return this.ProductId ?? 0; });
                }
                return this._productGroupsProductCategoriesViewModel;
            }
        }

        #endregion

        #region Report Settings

        IGenericFormatExporter<ProductTransactionRow> _selectedFormatExporter;
        public IGenericFormatExporter<ProductTransactionRow> SelectedFormatExporter
        {
            get
            {
                if (this._selectedFormatExporter == null)
                {
                    // Defaults to the first available exporter until one is chosen.
                    this._selectedFormatExporter = this.AvailableFormatExporters.First();
                }
                return this._selectedFormatExporter;
            }
            set
            {
                this._selectedFormatExporter = value;
                this.NotifyPropertyChanged("SelectedFormatExporter");
            }
        }

        #region WhereExpressions

        DateTime? _startDate;
        public DateTime? StartDate
        {
            get => this._startDate;
            set
            {
                // The new start is kept only if EndDate is unset or not earlier than it; otherwise
                // StartDate becomes null rather than keeping the old value. Assigning null also
                // stores null.
                this._startDate = this.EndDate >= value || this.EndDate == null ? value : null;
                this.NotifyPropertyChanged("StartDate");
            }
        }

        DateTime? _endDate;
        public DateTime? EndDate
        {
            get => this._endDate;
            set
            {
                // Mirror of StartDate: an end earlier than the current StartDate is stored as
                // null.
                this._endDate = this.StartDate <= value || this.StartDate == null ? value : null;
                this.NotifyPropertyChanged("EndDate");
            }
        }

        int? _supplierId;
        public int? SupplierId
        {
            get => this._supplierId;
            set
            {
                this._supplierId = value;
                this.NotifyPropertyChanged("SupplierId");
            }
        }

        int? _customerId;
        public int? CustomerId
        {
            get => this._customerId;
            set
            {
                this._customerId = value;
                this.NotifyPropertyChanged("CustomerId");
            }
        }

        int? _productGroupId;
        public int? ProductGroupId
        {
            get => this._productGroupId;
            set
            {
                this._productGroupId = value;
                // Changing the group drops the selected product and replaces the product search's
                // default filters. The Clear call removes every default where expression on that
                // paginator, not only one added here, and a null or zero group leaves the product
                // search unrestricted.
                this.ProductsSearchListViewModel.SelectedModel = null;
                this.ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                if (!value.IsNullOrZero())
                {
                    this.ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == value);
                }
                this.NotifyPropertyChanged("ProductGroupId");
            }
        }

        int? _productId;
        public int? ProductId
        {
            get => this._productId;
            set
            {
                this._productId = value;
                this.NotifyPropertyChanged("ProductId");
            }
        }

        int? _productionOrderRowId;
        public int? ProductionOrderRowId
        {
            get => this._productionOrderRowId;
            set
            {
                this._productionOrderRowId = value;
                this.NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        #endregion

        #endregion

        #region Commands

        DelegateCommand _createReportCommand;
        public DelegateCommand CreateReportCommand
        {
            get
            {
                // Created once. Its can-execute state is refreshed by OnValidationTickElapsed.
                return this._createReportCommand ?? (this._createReportCommand = new DelegateCommand(param => CreateReport(), param => CanCreateReport()));
            }
        }

        DelegateCommand _exportCrystalCommand;
        public DelegateCommand ExportCrystalCommand
        {
            get
            {
                return this._exportCrystalCommand ?? (this._exportCrystalCommand = new DelegateCommand(param => ExportCrystal(), param => CanExportCrystal()));
            }
        }

        #endregion

        #region Filter dependencies

        public PaperRollsMovementsReportViewModel() : base()
        {
            using ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            {
                this.CustomTableApplicationFunctionality = dbContext.TablesApplicationFunctionalities.Where(x => x.UserControlFullName == "ERP.UserControls.ProductTransactionRowsReports.Filters.PalletProductTransactionRowsReportFilter").FirstOrDefault();
            }
        }

        #endregion

        public override Task OnValidationTickElapsed()
        {
            // Raising CanExecuteChanged on each tick makes bound controls call CanExportCrystal
            // and CanCreateReport again, so a template file that appears later or newly set dates
            // enable the commands.
            this.ExportCrystalCommand.RaiseCanExecuteChanged();
            this.CreateReportCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        ObservableCollection<ProductTransactionRowModel> _productTransactionRowModels;
        public ObservableCollection<ProductTransactionRowModel> ProductTransactionRowModels
        {
            get => this._productTransactionRowModels;

            set
            {
                this._productTransactionRowModels = value;
                this.NotifyPropertyChanged("ProductTransactionRowModels");
            }
        }

        #endregion

        #region Required Methods

        public override async void CreateReport()
        {
        }

        public override bool CanExportCrystal()
        {
            try
            {
                // Checks the template file under the client's Crystal templates folder first, then
                // both dates. Any exception is turned into false, which disables the command
                // instead of surfacing the error.
                if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperRollsMovementsReport\PaperRollsMovementsReportCrystal.rpt")) { return false; }
                if (this.EndDate == null) { return false; }
                if (this.StartDate == null) { return false; }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override async void ExportCrystal()
        {
            try
            {
                // Calling Value on both dates relies on CanExportCrystal having confirmed they are
                // set. Only the dates, product group and product reach the viewer; the supplier,
                // customer and production order row filters are not passed.
                PaperRollsMovementsReportCrystalViewerViewModel paperRollMovementsReportCrystalViewerViewModel = new PaperRollsMovementsReportCrystalViewerViewModel(this.StartDate.Value, this.EndDate.Value, this.ProductGroupId, this.ProductId);
                WindowsManager.OpenWindow(new CrystalViewerWindow(paperRollMovementsReportCrystalViewerViewModel)
                {
                    SizeToContent = System.Windows.SizeToContent.Manual,
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                    WindowState = System.Windows.WindowState.Maximized
                }, "Views.MainWindow.Menu.Items.PalletProductTransactionRows.Text");

            }
            catch (Exception ex)
            {
                // Any failure while building or opening the viewer is shown to the user as a
                // message box instead of propagating out of the async void method.
                System.Windows.MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Always excludes deleted rows. The product and group filters are added only when their
        /// values are neither null nor zero. Each date bound is added only when the other bound is
        /// null or consistent with it, so an inverted range applies neither bound. Example:
        /// productId 5, group null, start set and end null yield three filters: not deleted,
        /// ProductId == 5 and DocumentDate &gt;= start.
        /// </summary>
        public static List<Expression<Func<ProductTransactionRow, bool>>> _getWhereExpressions(int? productId, int? productGroupId, DateTime? startDate, DateTime? endDate)
        {
            List<Expression<Func<ProductTransactionRow, bool>>> result = new List<Expression<Func<ProductTransactionRow, bool>>>();
            result.Add(x => !x.IsDeleted);
            if (!productId.IsNullOrZero())
            {
                result.Add(x => x.ProductId == productId);
            }
            if (!productGroupId.IsNullOrZero())
            {
                result.Add(x => x.Product.ProductGroupId == productGroupId);
            }
            if (startDate != null && (endDate == null || startDate <= endDate))
            {
                result.Add(x => x.ProductTransaction.DocumentDate >= startDate);
            }
            if (endDate != null && (startDate == null || endDate >= startDate))
            {
                result.Add(x => x.ProductTransaction.DocumentDate <= endDate);
            }

            return result;
        }

        public static IQueryable<ProductTransactionRow> _getQuery(ERP.Database.ErpDatabaseContainer dbContext, int? productId, int? productGroupId, DateTime? startDate, DateTime? endDate)
        {
            // Starts from every transaction row. Each Include path loads the named related
            // entities in the same query, and the where expressions are chained with Where, which
            // ANDs them together.
            IQueryable<ProductTransactionRow> result = dbContext.ProductTransactionRows;
            List<string> includedEntities = new List<string>
            {
                "PurchaseOrderRow.PurchaseOrder",
                "Delivery.SalesOrderRow.Order",
                "Charge.SalesOrderRow.Order",
                "ProductionOrderRow.Order",
                "Product.ProductGroup.Material",
                "ProductCategory",
                "MainMeasureUnit",
                "AlternativeMeasureUnit",
                "InvoiceMeasureUnit",
                "ProductTransaction",
                "Certification"
            };
            List<Expression<Func<ProductTransactionRow, bool>>> whereExpressions = _getWhereExpressions(productId, productGroupId, startDate, endDate);
            foreach (string include in includedEntities)
            {
                result = result.Include(include);
            }
            foreach (Expression<Func<ProductTransactionRow, bool>> expression in whereExpressions)
            {
                result = result.Where(expression);
            }

            // Returned unexecuted, so the given dbContext must stay open until the result is
            // enumerated.
            return result;
        }

        public override bool CanExportPdf()
        {
            // True only when ProductTransactionRowModels is set and holds at least one row; a null
            // collection counts as nothing to export.
            return this.ProductTransactionRowModels != null && this.ProductTransactionRowModels.Count > 0;
        }

        #endregion
    }
}
