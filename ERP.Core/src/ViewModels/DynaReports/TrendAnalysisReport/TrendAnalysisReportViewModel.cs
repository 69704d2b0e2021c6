/*
 * Holds the filters for a trend analysis report and copies them into SQL command parameters when
 * the report runs. The start and end dates guard each other: a value that would put the start
 * after the end is stored as null instead. Customer, production order row, quality, category and
 * statistical group are plain nullable ids. They are chosen through search-list view models that
 * are created the first time they are accessed, using the base class's Window. Sales agents and
 * commercials are multi-select pickers whose ids are sent as joined strings. Changing the report
 * template decides whether the exclude-credit-notes option is visible.
 */
using ERP.Core.ViewModels.Commercials;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Core.ViewModels.SalesAgents;
using System;
using System.Data.SqlClient;
using ERP.Database.Helpers;

namespace ERP.Core.ViewModels.DynaReports.TrendAnalysisReport
{
    public class TrendAnalysisReportViewModel : BaseDynaReportViewModel
    {
        #region Filters

        private DateTime? _startDate;

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start date later than the current end date is stored as null rather than
                // rejected. For example, with EndDate on day 10, setting StartDate to day 12
                // clears StartDate. A null on either side lets any value through.
                _startDate = value == null || EndDate == null || value <= EndDate
                    ? value
                    : default(DateTime?);

                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _endDate;

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // This mirrors the StartDate check. An end date earlier than the current start
                // date is stored as null. Because each check only looks at the other field's
                // current value, the order in which the dates are set matters.
                _endDate = value == null || StartDate == null || value >= StartDate
                    ? value
                    : default(DateTime?);

                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        private int? _customerId;

        public int? CustomerId
        {
            get => this._customerId;
            set
            {
                this._customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private int? _productionOrderRowId;

        public int? ProductionOrderRowId
        {
            get => this._productionOrderRowId;
            set
            {
                this._productionOrderRowId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        private int? _productionQualityId;

        public int? ProductionQualityId
        {
            get => this._productionQualityId;
            set
            {
                this._productionQualityId = value;
                NotifyPropertyChanged(nameof(ProductionQualityId));
            }
        }

        private int? _customerStatisticalGroupId;

        public int? CustomerStatisticalGroupId
        {
            get => this._customerStatisticalGroupId;
            set
            {
                this._customerStatisticalGroupId = value;
                NotifyPropertyChanged(nameof(CustomerStatisticalGroupId));
            }
        }

        private int? _productCategoryId;

        public int? ProductCategoryId
        {
            get => this._productCategoryId;
            set
            {
                this._productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        private bool _excludeCreditNotes;

        public bool ExcludeCreditNotes
        {
            get => this._excludeCreditNotes;
            set
            {
                this._excludeCreditNotes = value;
                NotifyPropertyChanged(nameof(ExcludeCreditNotes));
            }
        }

        /// <summary>
        /// Each search list below is built once, on its first read, using the Window available at
        /// that time.
        /// </summary>
        private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;
        public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (this._productCategoriesSearchListViewModel == null)
                {
                    this._productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Window);
                    // With CanAddPermission set to false, the list is limited to selecting
                    // existing categories.
                    this._productCategoriesSearchListViewModel.CanAddPermission = false;
                }

                return this._productCategoriesSearchListViewModel;
            }
        }

        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsDynaSearchListViewModel;
        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsDynaSearchListViewModel
        {
            get
            {
                if (this._productionOrderRowsDynaSearchListViewModel == null)
                {
                    this._productionOrderRowsDynaSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                    this._productionOrderRowsDynaSearchListViewModel.CanAddPermission = false;
                    // The lambda reads CustomerId each time it is evaluated, not when it is added.
                    // This means the rows are narrowed to whichever customer is selected at that
                    // moment. When no customer is set, the condition is true for every row.
                    this._productionOrderRowsDynaSearchListViewModel.DefaultWhereExpressions
                        .Add(x => CustomerId.HasValue ? x.CustomerId == CustomerId : true);
                }

                return this._productionOrderRowsDynaSearchListViewModel;
            }
        }

        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if (this._customersDynaSearchListViewModel == null)
                {
                    this._customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    this._customersDynaSearchListViewModel.CanAddPermission = false;
                }

                return this._customersDynaSearchListViewModel;
            }
        }

        private SalesAgentSelectionViewModel _salesAgentSelectionViewModel;
        public SalesAgentSelectionViewModel SalesAgentSelectionViewModel
        {
            get
            {
                if (this._salesAgentSelectionViewModel == null)
                {
                    // The label comes from the customer sales-agent resource. The picker's
                    // SelectedIds feed @SalesAgentIds.
                    this._salesAgentSelectionViewModel = new SalesAgentSelectionViewModel(Properties.Resources.Entities_Customer_Properties_SalesAgent_Label);
                }

                return this._salesAgentSelectionViewModel;
            }
        }

        private CommercialSelectionViewModel _commercialSelectionViewModel;
        public CommercialSelectionViewModel CommercialSelectionViewModel
        {
            get
            {
                if (this._commercialSelectionViewModel == null)
                {
                    // The picker's SelectedIds feed @CommercialIds.
                    this._commercialSelectionViewModel = new CommercialSelectionViewModel(Properties.Resources.Entities_Customer_Properties_Commercial_Label);
                }

                return this._commercialSelectionViewModel;
            }
        }

        private QualitiesDynaSearchListViewModel _qualitiesDynaSearchListViewModel;
        public QualitiesDynaSearchListViewModel QualitiesDynaSearchListViewModel
        {
            get
            {
                if (this._qualitiesDynaSearchListViewModel == null)
                {
                    this._qualitiesDynaSearchListViewModel = new QualitiesDynaSearchListViewModel(Window);
                    this._qualitiesDynaSearchListViewModel.CanAddPermission = false;
                }

                return this._qualitiesDynaSearchListViewModel;
            }
        }

        private CustomersStatisticalGroupsSearchListViewModel _customersStatisticalGroupsSearchListViewModel;
        public CustomersStatisticalGroupsSearchListViewModel CustomersStatisticalGroupsSearchListViewModel
        {
            get
            {
                if (this._customersStatisticalGroupsSearchListViewModel == null)
                {
                    // Only Window is passed here; CanAddPermission is left at its default.
                    this._customersStatisticalGroupsSearchListViewModel = new CustomersStatisticalGroupsSearchListViewModel(Window);
                }

                return this._customersStatisticalGroupsSearchListViewModel;
            }
        }

        #endregion
        /// <summary>
        /// The constructor only forwards the report name; the pickers and search lists build
        /// themselves on demand.
        /// </summary>
        public TrendAnalysisReportViewModel(string dynaReportName) : base(dynaReportName) { }

        /// <summary>
        /// Dates and single ids go out as nullable parameters in the same form the properties hold
        /// them.
        /// </summary>
        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            sqlCommand.Parameters.AddWithNullableValue("@StartDate", StartDate);

            sqlCommand.Parameters.AddWithNullableValue("@EndDate", EndDate);

            sqlCommand.Parameters.AddWithNullableValue("@CustomerId", CustomerId);

            sqlCommand.Parameters.AddWithNullableValue("@ProductCategoryId", ProductCategoryId);

            sqlCommand.Parameters.AddWithNullableValue("@ProductionOrderRowId", ProductionOrderRowId);

            sqlCommand.Parameters.AddWithNullableValue("@ProductionQualityId", ProductionQualityId);

            sqlCommand.Parameters.AddWithNullableValue("@CustomerStatisticalGroupId", CustomerStatisticalGroupId);

            // Reading these picker properties creates the pickers if they do not exist yet. Their
            // ids are joined with semicolons; for example, agents 2, 5 and 9 give "2;5;9".
            sqlCommand.Parameters.AddWithNullableValue("@SalesAgentIds", string.Join(";", SalesAgentSelectionViewModel.SelectedIds));

            sqlCommand.Parameters.AddWithNullableValue("@CommercialIds", string.Join(";", CommercialSelectionViewModel.SelectedIds));

            // The flag is sent whatever CanSeeExcludeCreditNotes says, so a value set under one
            // template is still passed after switching templates.
            sqlCommand.Parameters.AddWithNullableValue("@ExcludeCreditNotes", ExcludeCreditNotes);
        }

        /// <summary>
        /// This is an auto-property, so setting it raises no notification by itself.
        /// OnSelectedTemplateChanged raises one explicitly.
        /// </summary>
        public bool CanSeeExcludeCreditNotes { get; set; }

        /// <summary>
        /// The base handling runs first, and then visibility is worked out from the new template's
        /// UniqueCode.
        /// </summary>
        public override void OnSelectedTemplateChanged(DynaReportMapDynaReportTemplate dynaReportMapDynaReportTemplate)
        {
            base.OnSelectedTemplateChanged(dynaReportMapDynaReportTemplate);
            // The option is visible only for the TrendAnalysis_Shipped and TrendAnalysis_Invoiced
            // codes, compared exactly. Any other code hides it.
            CanSeeExcludeCreditNotes = dynaReportMapDynaReportTemplate.UniqueCode == "TrendAnalysis_Shipped" || dynaReportMapDynaReportTemplate.UniqueCode == "TrendAnalysis_Invoiced";
            NotifyPropertyChanged(nameof(CanSeeExcludeCreditNotes));
        }

        /// <summary>
        /// Every filter combination is accepted, including both dates being null.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
    }
}
