/*
 * Collects contract-report filters (contract and expiration date ranges, product group, category,
 * product, customer and contract code). It turns them into a WHERE clause appended to the report's
 * base SQL and passes the same values to a Crystal Reports viewer window.
 * ProductGroupsProductCategoriesViewModel writes group, category and product back through the
 * setter callbacks it is given. The group and category setters also narrow the product search
 * list's query. The Crystal export is offered only while its template file exists, and that check
 * is re-run on each validation tick.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.DynaReports.CertificationsReport;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.DynaReports.ContractsReport
{
    class ContractsReportViewModel : BaseDynaReportViewModel
    {
        #region Attributes
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        #endregion
        #region Init
        #endregion
        #region Properties
        /// <summary>
        /// Created on first read with the owning Window. The group and category setters reach its
        /// paginator through this getter, so setting either one also creates the search list.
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
        /// Built lazily with setter and getter pairs for group, category and product, so a
        /// selection made in it lands in this view model's properties and raises their change
        /// notifications. The getters hand back 0 instead of null through GetValueOrDefault.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => ProductGroupId = value,
                        () => ProductGroupId.GetValueOrDefault(),

                        value => ProductCategoryId = value,
                        () => ProductCategoryId.GetValueOrDefault(),

                        value => ProductId = value,
                        () => ProductId.GetValueOrDefault());
                }
                return _productGroupsProductCategoriesViewModel;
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
                // The list is cleared before adding, so the product search is narrowed by at most
                // one default expression. Setting the category replaces a group filter set
                // earlier, and setting null leaves the list unfiltered.
                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                if (value != null)
                {
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add((Expression<Func<Product, bool>>)(x => x.ProductCategoryId == value));
                }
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
                // Same clear-then-add pattern as ProductCategoryId, so whichever of group or
                // category was set last decides the product search filter.
                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                if (value != null)
                {
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add((Expression<Func<Product, bool>>)(x => x.ProductGroupId == value));
                }
                NotifyPropertyChanged(nameof(ProductGroupId));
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

        /// <summary>
        /// These four dates are plain auto-properties with no change notification; they are read
        /// only when the query is built or the export runs.
        /// </summary>
        public DateTime? ContractStartDate { get; set; }
        public DateTime? ContractEndDate { get; set; }
        public DateTime? ExpirationStartDate { get; set; }
        public DateTime? ExpirationEndDate { get; set; }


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

        private string _contractNumber;
        public string ContractNumber
        {
            get
            {
                return _contractNumber;
            }
            set
            {
                _contractNumber = value;
                NotifyPropertyChanged(nameof(ContractNumber));
            }
        }

        #endregion
        #region PublicMethods
        #endregion
        #region PrivateMethods
        #endregion
        #region ... Constructor
        public ContractsReportViewModel(string dynaReportName)
            : base(dynaReportName) { }

        public override string GetCustomQuery(string query)
        {
            var queryStringBuilder = new StringBuilder();

            queryStringBuilder.AppendLine(query);

            // An always-true condition, so every optional filter below can start with AND whatever
            // subset is active. The incoming query must end where a WHERE clause can follow.
            queryStringBuilder.AppendLine("WHERE 1 = 1");

            if (ContractStartDate != null)
            {
                // Dates are written as dd-MM-yyyy and read back by SQL Server CONVERT style 105,
                // which is the dd-mm-yyyy format. The time of day is dropped, so each bound is
                // midnight of its day. Both ends of each range are inclusive, and either end may
                // be left open.
                queryStringBuilder.AppendLine($"AND ContractDate >= CONVERT(datetime, '{ContractStartDate?.ToString("dd-MM-yyyy")}', 105)");
            }
            if (ContractEndDate != null)
            {
                queryStringBuilder.AppendLine($"AND ContractDate <= CONVERT(datetime, '{ContractEndDate?.ToString("dd-MM-yyyy")}', 105)");
            }

            if (ExpirationStartDate != null)
            {
                queryStringBuilder.AppendLine($"AND ExpirationDate >= CONVERT(datetime, '{ExpirationStartDate?.ToString("dd-MM-yyyy")}', 105)");
            }
            if (ExpirationEndDate != null)
            {
                queryStringBuilder.AppendLine($"AND ExpirationDate <= CONVERT(datetime, '{ExpirationEndDate?.ToString("dd-MM-yyyy")}', 105)");
            }          

            // A clause is added only when IsNullOrZero is false, and the integer is written
            // straight into the SQL; for example, ProductCategoryId 5 yields AND ProductCategoryId
            // = 5. When several of category, product, group and customer are set, all of their
            // clauses apply together.
            if (!ProductCategoryId.IsNullOrZero())
            {
                queryStringBuilder.AppendLine($"AND ProductCategoryId = {ProductCategoryId}");
            }
            if (!ProductId.IsNullOrZero())
            {
                queryStringBuilder.AppendLine($"AND ProductId = {ProductId}");
            }
            if (!ProductGroupId.IsNullOrZero())
            {
                queryStringBuilder.AppendLine($"AND ProductGroupId = {ProductGroupId}");
            }
            if (!CustomerId.IsNullOrZero())
            {
                queryStringBuilder.AppendLine($"AND CustomerId = {CustomerId}");
            }
            // A null or empty contract number adds no filter. Single quotes are doubled so the
            // value stays inside the SQL string literal: A'B becomes 'A''B'.
            if (ContractNumber != null && ContractNumber != string.Empty)
            {
                queryStringBuilder.AppendLine($"AND ContractCode = '" + ContractNumber.Replace("'", "''") + "'");
            }


            return queryStringBuilder.ToString();
        }

        /// <summary>
        /// Raising CanExecuteChanged on every tick makes the export command ask CanExportCrystal
        /// again, so its enabled state follows the template file appearing or disappearing.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            ExportCrystalCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// True only when ContractRowsReportCrystal.rpt exists in the ContractRowsReport folder
        /// under the client Crystal templates path. The check goes through ZetaLongPaths rather
        /// than System.IO.
        /// </summary>
        public override bool CanExportCrystal()
        {
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + $"\\ContractRowsReport\\ContractRowsReportCrystal.rpt"))
            {
                return false;
            }

            return true;
        }

        public override async void ExportCrystal()
        {
            // All nine filter values that GetCustomQuery reads are passed in the order the viewer
            // constructor takes them.
            var contractsReportCrystalViewerViewModel = new ContractsReportCrystalViewerViewModel(ContractStartDate, ContractEndDate, ExpirationStartDate, ExpirationEndDate, CustomerId, ProductCategoryId, ProductId, ProductGroupId, ContractNumber);
            var crystalViewerWindow = new CrystalViewerWindow(contractsReportCrystalViewerViewModel)
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized
            };

            WindowsManager.OpenWindow(crystalViewerWindow, "Views.MainWindow.Menu.Items.Contracts.Text");
        }

        /// <summary>
        /// No combination of filters is rejected, including none at all.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
        #endregion
    }
}
