/*
 * Collects the filters for the on-time-in-full report: customer, order, product group, category
 * and product, a date range, and multi-selections of commercials and sales agents. The picker view
 * models write their choices into this class's id properties. GetCustomQuery then splices those
 * values into the report's SQL text by replacing fixed placeholder assignments. ExportCrystal
 * passes the same values to a Crystal viewer once the user has picked one of the templates found
 * on disk. Pickers and the template list are built on first access and kept for the life of the
 * screen.
 */
#region Using Directives

using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Commercials;
using ERP.Core.ViewModels.SalesAgents;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using Resources = ERP.Core.Properties.Resources;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows;
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.OnTimeInFullReport;
using ERP.Domain.Services;
using ZetaLongPaths;

#endregion

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter screen for the on-time-in-full report, offering up to four printable templates
    /// depending on which files the client has installed.
    /// </summary>
    public class OnTimeInFullReportViewModel : BaseDynaReportViewModel
    {
        #region Atributos Privados

        /// <summary>
        /// Each picker below is created by its property on first read and then reused, so all
        /// bindings share one instance per screen.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private OrdersSearchListViewModel _ordersSearchListViewModel;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private CommercialSelectionViewModel _commercialSelectionViewModel;
        private SalesAgentSelectionViewModel _salesAgentSelectionViewModel;
        /// <summary>
        /// Filter ids, null until chosen. GetCustomQuery writes an id only when IsNullOrZero is
        /// false for it, so 0 leaves the query's NULL placeholder as it is.
        /// </summary>
        private int? _customerId;
        private int? _orderId;
        private int? _productId;
        private int? _productCategoryId;
        private int? _productGroupId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        /// <summary>
        /// Null until CrystalTemplates is first read; after that it holds whatever template files
        /// existed at that moment.
        /// </summary>
        private List<CrystalTemplate> _crystalTemplates;

        #endregion

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // The base class's Window is passed as it is at the first read of this
                    // property.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
        }

        public OrdersSearchListViewModel OrdersSearchListViewModel
        {
            get
            {
                if (_ordersSearchListViewModel == null)
                {
                    _ordersSearchListViewModel = new OrdersSearchListViewModel(Window);
                }
                return _ordersSearchListViewModel;
            }
        }

        /// <summary>
        /// Unlike the register screen, categories are also filterable here, and creating new
        /// groups, categories or products from the pickers is disabled.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The setter and getter lambdas, for group, category and product in that
                    // order, let the picker read and write this view model's properties directly.
                    // Every selection made in the picker therefore goes through the notifying
                    // setters below and reaches GetCustomQuery and the viewer.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel((value) => ProductGroupId = value, () => ProductGroupId,
                        (value) => ProductCategoryId = value, () => ProductCategoryId, (value) => ProductId = value, () => ProductId, false, true, true, true);
                    _productGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.CanAddPermission = false;
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.CanAddPermission = false;
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        public CommercialSelectionViewModel CommercialSelectionViewModel
        {
            get
            {
                if (_commercialSelectionViewModel == null)
                {
                    // SelectedIds of this selection is used both for the query's table variable
                    // and for the viewer.
                    _commercialSelectionViewModel = new CommercialSelectionViewModel(Resources.EntityTypes_Commercial_Label);
                }
                return _commercialSelectionViewModel;
            }
        }

        public SalesAgentSelectionViewModel SalesAgentSelectionViewModel
        {
            get
            {
                if (_salesAgentSelectionViewModel == null)
                {
                    _salesAgentSelectionViewModel = new SalesAgentSelectionViewModel(Resources.EntityTypes_SalesAgent_Label);
                }
                return _salesAgentSelectionViewModel;
            }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                // No check is made here; any value, including 0, is stored and announced.
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? OrderId
        {
            get { return _orderId; }
            set
            {
                _orderId = value;
                NotifyPropertyChanged(nameof(OrderId));
            }
        }

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        /// <summary>
        /// A start later than the end date is replaced by an empty start, so the range is never
        /// inverted; with no end date any start is accepted.
        /// </summary>
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // Example: with EndDate at 10 March, setting 12 March stores null, while 8 March
                // is kept. A null value compared with a set EndDate also falls to the else branch,
                // which gives the same null.
                if (EndDate == null || value <= EndDate)
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }

                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        /// <summary>
        /// Mirror of StartDate: an end before the start empties the end date.
        /// </summary>
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // Because each setter checks the other date, the one set first wins. For example,
                // StartDate 5 March followed by EndDate 1 March keeps the start and empties the
                // end.
                if (StartDate == null || value >= StartDate)
                {
                    _endDate = value;
                }
                else
                {
                    _endDate = null;
                }

                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        #region Constructores

        /// <summary>
        /// Only the report name is passed on; all pickers and templates are created later, on
        /// demand.
        /// </summary>
        public OnTimeInFullReportViewModel(string dynaReportName) : base(dynaReportName)
        {
            
        }

        #endregion

        #region Métodos Públicos

        public override string GetCustomQuery(string query)
        {
            StringBuilder queryBuilder = new StringBuilder();
            // AppendLine adds a trailing newline to the returned text. Each Replace changes every
            // exact occurrence of its placeholder. If the query text spells a placeholder
            // differently, for example with other spacing, that filter is not applied.
            queryBuilder.AppendLine(query);
            if (!MathExtensions.IsNullOrZero(CustomerId))
            {
                // Example: CustomerId 42 turns "@CustomerId = NULL" into "@CustomerId = 42". The
                // id is written as a plain integer literal.
                queryBuilder.Replace("@CustomerId = NULL", "@CustomerId = " + CustomerId);
            }
            if (!MathExtensions.IsNullOrZero(OrderId))
            {
                queryBuilder.Replace("@OrderId = NULL", "@OrderId = " + OrderId);
            }
            if (!MathExtensions.IsNullOrZero(ProductId))
            {
                queryBuilder.Replace("@ProductId = NULL", "@ProductId = " + ProductId);
            }
            if (!MathExtensions.IsNullOrZero(ProductGroupId))
            {
                queryBuilder.Replace("@ProductGroupId = NULL", "@ProductGroupId = " + ProductGroupId);
            }
            if (!MathExtensions.IsNullOrZero(ProductCategoryId))
            {
                queryBuilder.Replace("@ProductCategoryId = NULL", "@ProductCategoryId = " + ProductCategoryId);
            }
            if (StartDate != null)
            {
                // Style 105 expects dd-mm-yyyy, matching the format used here; the Today fallback
                // never applies since StartDate is non-null in this branch.
                string sqlDate = "CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                queryBuilder.Replace("SET @StartDate = NULL", "SET @StartDate = " + sqlDate);
            }
            if (EndDate != null)
            {
                // ToString with only day, month and year drops the time of day. An end date of 10
                // March 15:30 becomes '10-03-yyyy', which SQL reads as midnight.
                string sqlDate = "CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                queryBuilder.Replace("SET @EndDate = NULL", "SET @EndDate = " + sqlDate);
            }
            // Multi-selections fill a table variable: the commented-out INSERT placeholder is
            // replaced with a live one, e.g. ids 3 and 7 give "VALUES (3),(7)". With no selection
            // the line stays commented and the table stays empty.
            if (CommercialSelectionViewModel.SelectedIds.Any())
            {
                // The placeholder must match exactly, including the leading comment dashes and the
                // empty parentheses, or the table variable stays empty.
                string values = string.Join(",", CommercialSelectionViewModel.SelectedIds.Select(x => $"({x})"));
                queryBuilder.Replace("--INSERT INTO @Commercials (Id) VALUES ()", "INSERT INTO @Commercials (Id) VALUES " + values);
            }
            if (SalesAgentSelectionViewModel.SelectedIds.Any())
            {
                string values = string.Join(",", SalesAgentSelectionViewModel.SelectedIds.Select(x => $"({x})"));
                queryBuilder.Replace("--INSERT INTO @SalesAgents (Id) VALUES ()", "INSERT INTO @SalesAgents (Id) VALUES " + values);
            }
            // Filters that were not set keep their NULL placeholders, so the query sees them as
            // NULL.
            return queryBuilder.ToString();
        }

        /// <summary>
        /// Only the first template is checked; the others are offered through CrystalTemplates when
        /// present.
        /// </summary>
        public override bool CanExportCrystal()
        {
            // The full path is formed by appending a backslash and the relative path to the client
            // templates folder.
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\OnTimeInFullReport\\OnTimeInFullReportProductionCrystal.rpt"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Built once per screen; templates whose file is absent are left out, so the list may be
        /// empty or have gaps in the numbering. Files added later are not picked up until a new
        /// screen is opened.
        /// </summary>
        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();
                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\OnTimeInFullReport\\OnTimeInFullReportProductionCrystal.rpt"))
                    {
                        // The template stores the path relative to the templates folder, without
                        // the leading backslash used in the existence check. Example of the fixed
                        // numbering: if only the two sales files exist, the list holds ids 3 and
                        // 4.
                        CrystalTemplate template1 = new CrystalTemplate(1, "Template 1", Resources.Crystals_OnTimeInFullReportProduction_Description, "OnTimeInFullReport\\OnTimeInFullReportProductionCrystal.rpt");
                        _crystalTemplates.Add(template1);
                    }

                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\OnTimeInFullReport\\OnTimeInFullReportProductionByCustomerCrystal.rpt"))
                    {
                        CrystalTemplate template2 = new CrystalTemplate(2, "Template 2", Resources.Crystals_OnTimeInFullReportProductionByCustomer_Description, "OnTimeInFullReport\\OnTimeInFullReportProductionByCustomerCrystal.rpt");
                        _crystalTemplates.Add(template2);
                    }

                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\OnTimeInFullReport\\OnTimeInFullReportSalesCrystal.rpt"))
                    {
                        CrystalTemplate template3 = new CrystalTemplate(3, "Template 3", Resources.Crystals_OnTimeInFullReportSales_Description, "OnTimeInFullReport\\OnTimeInFullReportSalesCrystal.rpt");
                        _crystalTemplates.Add(template3);
                    }

                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\OnTimeInFullReport\\OnTimeInFullReportSalesByCustomerCrystal.rpt"))
                    {
                        CrystalTemplate template4 = new CrystalTemplate(4, "Template 4", Resources.Crystals_OnTimeInFullReportSalesByCustomer_Description, "OnTimeInFullReport\\OnTimeInFullReportSalesByCustomerCrystal.rpt");
                        _crystalTemplates.Add(template4);
                    }
                }
                return _crystalTemplates;
            }
        }

        /// <summary>
        /// The user picks a template first; an empty path means nothing was chosen and no viewer
        /// opens. Any exception is swallowed, so a failure leaves no window and no message.
        /// </summary>
        public override async void ExportCrystal()
        {
            try
            {
                // The method is async void, so callers cannot await it or see its exceptions.
                // Without the catch, an exception here would be raised on the UI context.
                // GetCrystalTemplatePath, awaited here, supplies the path of the template the user
                // chose.
                string crystalTemplatePath = await GetCrystalTemplatePath();
                if (!string.IsNullOrEmpty(crystalTemplatePath))
                {
                    // The viewer receives the raw filter values rather than the query built by
                    // GetCustomQuery, so it applies them on its own.
                    OnTimeInFullReportCrystalViewerViewModel viewModel = new OnTimeInFullReportCrystalViewerViewModel(crystalTemplatePath, CustomerId, OrderId, ProductId, ProductGroupId, ProductCategoryId, StartDate, EndDate, SalesAgentSelectionViewModel.SelectedIds, CommercialSelectionViewModel.SelectedIds);
                    // Manual SizeToContent stops the window from resizing to its content, so it
                    // opens maximized and centered. The string argument is passed as it stands.
                    WindowsManager.OpenWindow(new CrystalViewerWindow(viewModel)
                    {
                        SizeToContent = SizeToContent.Manual,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        WindowState = WindowState.Maximized
                    }, "Crystals.OnTimeInFullReport.Description");
                }
            }
            catch (Exception) {}
        }

        /// <summary>
        /// This report has no required filters.
        /// </summary>
        public override bool ValidateFilter()
        {
            // Because this always returns true, no validator is created for this screen.
            return true;
        }

        #endregion
    }
}
