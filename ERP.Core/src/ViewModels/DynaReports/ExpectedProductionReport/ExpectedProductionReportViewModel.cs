/*
 * Collects expected-production filters (situation date, product group, category, product and
 * customer). It writes them into the report's base SQL by replacing fixed SET @Variable = NULL
 * lines instead of appending a WHERE clause. ProductGroupsProductCategoriesViewModel writes group,
 * category and product back through the setters it is given. The Crystal export is offered only
 * while its template file exists, and it opens a maximized viewer with the id filters.
 */
using ERP.Core.DynaReports.ExpectedProductionReport;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using System;
using Microsoft.Win32;
using System.Windows;
using System.Text;
using ERP.Core.DynaReports.CertificationsReport;
using Notification.Wpf;
using ERP.Domain.Components;
using System.Security;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.DynaReports.ExpectedProductionReport
{
    public class ExpectedProductionReportViewModel : BaseDynaReportViewModel
    {
        #region Attributes
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        /// <summary>
        /// Read as an int from application settings when an instance is constructed.
        /// </summary>
        public int ValueTypeSalesOrderRowPrice = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice");

        #endregion
        #region Init
        #endregion
        #region Properties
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
        /// Built lazily. The getters pass the nullable ids through unchanged, so an unset selection
        /// stays null and GetCustomQuery writes it as NULL. The setters below only store the value
        /// and notify; they filter nothing else.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => ProductGroupId = value,
                        () => ProductGroupId,

                        value => ProductCategoryId = value,
                        () => ProductCategoryId,

                        value => ProductId = value,
                        () => ProductId);
                }
                return _productGroupsProductCategoriesViewModel;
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
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }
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
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }
        /// <summary>
        /// Starts at today's date for each new view model. If it is cleared to null, GetCustomQuery
        /// still falls back to today.
        /// </summary>
        private DateTime? _situationAtDate = DateTime.Today;
        public DateTime? SituationAtDate
        {
            get
            {
                return _situationAtDate;
            }
            set
            {
                _situationAtDate = value;
                NotifyPropertyChanged(nameof(SituationAtDate));
            }
        }
        #endregion
        #region PublicMethods

        public ExpectedProductionReportViewModel(string dynaReportName)
            : base(dynaReportName) { }
        public override string GetCustomQuery(string query)
        {
            var queryStringBuilder = new StringBuilder();

            queryStringBuilder.AppendLine(query);

            // Each Replace needs the exact, case-sensitive text, such as SET @AtDate = NULL, in
            // the base query; if that line is missing or spelled differently, nothing is
            // substituted. Every occurrence is replaced. The date goes in as dd-MM-yyyy for
            // CONVERT style 105, and the time of day is dropped.
            queryStringBuilder.Replace("SET @AtDate = NULL",
                "SET @AtDate = CONVERT(datetime, '" + (SituationAtDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)");

            // A null id keeps the literal NULL; for example, ProductCategoryId 5 gives SET
            // @ProductCategoryId = 5. Unlike the IsNullOrZero checks in the other two reports, a
            // zero id here is written as 0 rather than skipped.
            queryStringBuilder.Replace("SET @ProductCategoryId = NULL",
                "SET @ProductCategoryId = " + (ProductCategoryId?.ToString() ?? "NULL"));

            queryStringBuilder.Replace("SET @ProductGroupId = NULL",
                "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));

            queryStringBuilder.Replace("SET @ProductId = NULL",
                "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));


            queryStringBuilder.Replace("SET @CustomerId = NULL",
                "SET @CustomerId = " + (CustomerId?.ToString() ?? "NULL"));

            return queryStringBuilder.ToString();
        }
        /// <summary>
        /// True only when ExpectedProductionReportCrystal.rpt exists in the
        /// ExpectedProductionReport folder under the client Crystal templates path.
        /// </summary>
        public override bool CanExportCrystal()
        {
            if (!ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + $"\\ExpectedProductionReport\\ExpectedProductionReportCrystal.rpt"))
            {
                return false;
            }

            return true;
        }
        public override async void ExportCrystal()
        {
            // The base export behavior runs before this report's viewer is built.
            base.ExportCrystal();
            try
            {
                if (!string.IsNullOrEmpty(DynaAssetsManager.GetClientCrystalTemplatesPath() + $"\\ExpectedProductionReport\\ExpectedProductionReportCrystal.rpt"))
                {
                    // The viewer gets category, group, product and customer in that order. Any
                    // exception while building or opening the window is caught and dropped, so a
                    // failure shows no window and no message.
                    var expectedProductionReportCrystalViewerViewModel = new ExpectedProductionReportCrystalViewerViewModel(ProductCategoryId, ProductGroupId,  ProductId, CustomerId);
                    var crystalViewerWindow = new CrystalViewerWindow(expectedProductionReportCrystalViewerViewModel)
                    {
                        SizeToContent = SizeToContent.Manual,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        WindowState = WindowState.Maximized
                    };

                    WindowsManager.OpenWindow(crystalViewerWindow, "Views.MainWindow.Menu.Items.ExpectedProductionReport.Text");
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Every filter combination is accepted.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
        #endregion
        #region PublicMethods
        #endregion
        #region PrivateMethods
        #endregion
    }
}
