/*
 * Holds the filters for the subcontractor product transaction rows report and turns them into a
 * SQL script and a Crystal viewer window. The supplier, product, product group and production
 * order row pickers are created the first time they are read. GetCustomQuery fills in fixed "SET
 * @Name = NULL" lines of a query with the chosen values. ExportCrystal opens a viewer with the
 * same values. Picking a product group narrows the product search list to that group. The export
 * command is enabled or disabled again on each validation tick.
 */
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.SubcontractorProductTransactionRowsReport;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaReports.SubcontractorProductTransactionRowsReport;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.DynaReports.SubcontractorProductTransactionRowsReport
{
    class SubcontractorProductTransactionRowsReportViewModel : BaseDynaReportViewModel
    {
        /// <summary>
        /// Each picker view model is created on the first read of its property, using the base
        /// class Window, so none is built until the view binds to it.
        /// </summary>
        SuppliersSearchListViewModel _suppliersSearchListViewModel;
        ProductsSearchListViewModel _productsSearchListViewModel;
        ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;

        DateTime? _startDate;
        DateTime? _endDate;
        int? _supplierId;
        int? _productGroupId;
        int? _productId;
        int? _productionOrderRowId;
        GroupType _groupType;

        List<CrystalTemplate> _crystalTemplates;
        Dictionary<GroupType, string> _groupTypeComboItems;

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel is null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }
                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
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

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel is null)
                {
                    // The picker gets a getter and setter for ProductGroupId and for ProductId, so
                    // a choice made in that control writes straight into these filter properties
                    // and triggers their side effects. Two arguments between the pairs are left at
                    // default. There is no setter, so this instance is never replaced.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        new Action<int?>(value => ProductGroupId = value),
                        () => ProductGroupId,
                        default,
                        default,
                        new Action<int?>(value => ProductId = value),
                        () => ProductId,
                        false,
                        true,
                        true,
                        true);
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel is null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }
                return _productionOrderRowsSearchListViewModel;
            }
            set
            {
                _productionOrderRowsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowsSearchListViewModel));
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start date later than the current end date is stored as null, not kept. For
                // example, with EndDate on day 10, setting StartDate to day 12 clears StartDate. A
                // null value always ends up null.
                _startDate = value <= EndDate || EndDate is null ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Same rule from the other side: an end date before the start date is stored as
                // null, and any end date is kept while StartDate is null.
                _endDate = StartDate is null || value >= StartDate ? value : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                // Changing the group clears the chosen product and rebuilds the product list's
                // default filters. The old expressions are removed first so conditions from
                // earlier groups don't pile up. A null or zero group leaves the list unfiltered.
                // The lambda captures this call's value, so each added condition keeps the group
                // id it was built with.
                ProductsSearchListViewModel.SelectedModel = null;
                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                if (!value.IsNullOrZero())
                {
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == value);
                }
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? ProductionOrderRowId
        {
            get => _productionOrderRowId;
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        public GroupType GroupType
        {
            get => _groupType;
            set
            {
                _groupType = value;
                NotifyPropertyChanged(nameof(GroupType));
            }
        }

        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates is null)
                {
                    // Two templates, ids 1 and 2, are built once and reused. Their paths are
                    // relative to the client templates folder that CanExportCrystal checks.
                    _crystalTemplates = new List<CrystalTemplate>();
                    var crystalTemplate1 = new CrystalTemplate(1, "Template 1",
                        Properties.Resources.Crystals_SubContractorProductTransactionRowsReport_Description,
                        "SubContractorProductTransactionRowsReport\\SubContractorProductTransactionRowsCrystal.rpt");
                    _crystalTemplates.Add(crystalTemplate1);

                    var crystalTemplate2 = new CrystalTemplate(2, "Template 2",
                        Properties.Resources.Crystals_SubContractorProductTransactionRowsDetailedReport_Description,
                        "SubContractorProductTransactionRowsReport\\SubContractorProductTransactionRowsDetailedCrystal.rpt");
                    _crystalTemplates.Add(crystalTemplate2);
                }
                return _crystalTemplates;
            }
        }

        public Dictionary<GroupType, string> GroupTypeComboItems
        {
            get
            {
                if (_groupTypeComboItems == null)
                {
                    // Maps each of the three GroupType values to the localized label shown for it
                    // in the grouping selector.
                    _groupTypeComboItems = new Dictionary<GroupType, string>();
                    _groupTypeComboItems.Add(GroupType.SupplierCustomer, Properties.Resources.SubcontractorProductTransactionRowsReport_GroupBySupplierAndCustomer_Label);
                    _groupTypeComboItems.Add(GroupType.Supplier, Properties.Resources.Entities_Default_Properties_Supplier_Label);
                    _groupTypeComboItems.Add(GroupType.Customer, Properties.Resources.Entities_Default_Properties_Customer_Label);
                }
                return _groupTypeComboItems;
            }
        }

        public SubcontractorProductTransactionRowsReportViewModel(string dynaReportName) : base(dynaReportName)
        {
            // The options control uses this view model as its DataContext, so its inputs edit
            // these filter properties directly.
            CrystalOptions = new SubcontractorProductTransactionRowsReportCrystalOptions()
            {
                DataContext = this
            };
        }

        public override string GetCustomQuery(string query)
        {
            // The incoming query must contain each placeholder line word for word, such as "SET
            // @SupplierId = NULL". StringBuilder.Replace changes every match and does nothing when
            // the text is missing. A null or zero id leaves its line as NULL. For example,
            // SupplierId 42 gives "SET @SupplierId = 42". AppendLine adds a trailing newline.
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(query);

            if (!App.IsF1)
            {
                // The script's @F1 value is switched to 1 only when App.IsF1 is false. Otherwise
                // the 0 already in the query stays.
                stringBuilder.Replace("SET @F1 = 0", "SET @F1 = 1");
            }
            if (StartDate.HasValue)
            {
                // Dates are written as dd-MM-yyyy and read back with SQL Server CONVERT style 105,
                // which expects that same day-month-year order. For example, the fifth day of the
                // third month gives '05-03-' followed by the four-digit year. Only the date part
                // is sent.
                stringBuilder.Replace("SET @StartDate = NULL", $"SET @StartDate = CONVERT(datetime, '{StartDate.Value.ToString("dd-MM-yyyy")}', 105)");
            }
            if (EndDate.HasValue)
            {
                stringBuilder.Replace("SET @EndDate = NULL", $"SET @EndDate = CONVERT(datetime, '{EndDate.Value.ToString("dd-MM-yyyy")}', 105)");
            }
            if (!SupplierId.IsNullOrZero())
            {
                stringBuilder.Replace("SET @SupplierId = NULL", $"SET @SupplierId = {SupplierId.Value}");
            }
            if (!ProductGroupId.IsNullOrZero())
            {
                stringBuilder.Replace("SET @ProductGroupId = NULL", $"SET @ProductGroupId = {ProductGroupId.Value}");
            }
            if (!ProductId.IsNullOrZero())
            {
                stringBuilder.Replace("SET @ProductId = NULL", $"SET @ProductId = {ProductId.Value}");
            }
            if (!ProductionOrderRowId.IsNullOrZero())
            {
                stringBuilder.Replace("SET @ProductionOrderRowId = NULL", $"SET @ProductionOrderRowId = {ProductionOrderRowId.Value}");
            }
            return stringBuilder.ToString();
        }

        public override Task OnValidationTickElapsed()
        {
            // The export command's CanExecute is checked again on each tick, so the button follows
            // the template file's presence and the filter result.
            ExportCrystalCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        public override bool CanExportCrystal()
        {
            // Only the first template's .rpt file is checked. If it is absent, export stays
            // disabled whatever the filters are.
            if (!ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath()
                + "\\SubContractorProductTransactionRowsReport\\SubContractorProductTransactionRowsCrystal.rpt"))
            {
                return false;
            }
            // ValidateFilter returns true here, so export depends only on the file check above.
            return ValidateFilter();
        }

        /// <summary>
        /// The method is async void, so it returns to the caller while the template path is
        /// awaited. A null or empty path opens nothing.
        /// </summary>
        public override async void ExportCrystal()
        {
            var filePath = await GetCrystalTemplatePath();
            if (!string.IsNullOrEmpty(filePath))
            {
                // The viewer gets the same filter values that GetCustomQuery writes into the
                // query, plus GroupType. The last argument is left at default.
                var viewModel = new SubContractorProductTransactionRowsReportCrystalViewerViewModel(filePath,
                    StartDate,
                    EndDate,
                    ProductionOrderRowId,
                    ProductGroupId,
                    ProductId,
                    SupplierId,
                    GroupType,
                    default);

                // The viewer window opens maximized and centred, with manual sizing, so it ignores
                // its content size.
                WindowsManager.OpenWindow(new CrystalViewerWindow(viewModel)
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Maximized
                }, "Views.MainWindow.Menu.Items.SubcontractorProductTransactionRowsReport.Text");
            }
        }

        /// <summary>
        /// No filter combination is rejected, because every criterion is optional.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
    }
}
