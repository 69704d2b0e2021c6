/*
 * Collects the filters for a dynamic report on shipments per production quality and turns them
 * into SQL parameters for the report query. The product picker writes its group, category and
 * product choices back into the nullable id properties through the setter delegates it receives.
 * The customer, production-quality and flute pickers are created on first access and then cached.
 * The start and end date setters check each other, so a range that runs backwards is never stored.
 * ManageQueryParams reads every filter and the flute selection at the moment it is called, and
 * ValidateFilter accepts any combination.
 */
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using ERP.Core.Properties;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database.DynaSearchs;
using ERP.Database.Helpers;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels.DynaReports.ShippedPerProductionQualityReport
{
    /// <summary>
    /// ViewModel per il report dinamico "ShippedPerProductionQualityReport".
    /// </summary>
    public class ShippedPerProductionQualityReportViewModel : BaseDynaReportViewModel
    {
        #region Members
        /// <summary>
        /// Created on first access; it reports its group, category and product selections through
        /// delegates into the id properties below.
        /// </summary>
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        private QualitiesDynaSearchListViewModel _productionQualitiesSearchListViewModel;
        private FluteDefinitionSelectionViewModel _flutesSelectionViewModel;

        /// <summary>
        /// Null means the filter is not set; each value is passed unchanged to the matching SQL
        /// parameter.
        /// </summary>
        private int? _productGroupId;
        private int? _productId;
        private int? _productCategoryId;
        private int? _customerId;
        private int? _productionQualityId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        #endregion //Members

        #region Properties
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel is null)
                {
                    // The three setter delegates write the picker's choices into the id properties
                    // and raise their change notifications. The getters return 0 for an unset id,
                    // so a null ProductCategoryId reads as 0 inside the picker while the property
                    // itself stays null.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(v => ProductGroupId = v,
                                                                                                           () => ProductGroupId ?? 0,
                                                                                                           v => ProductCategoryId = v,
                                                                                                           () => ProductCategoryId ?? 0,
                                                                                                           v => ProductId = v,
                                                                                                           () => ProductId ?? 0,
                                                                                                           false,
                                                                                                           true,
                                                                                                           true,
                                                                                                           true);

                    // Adding is disabled on both nested search lists, so this filter only selects
                    // existing products and categories.
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                    _productGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.CanAddPermission = false;
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel is null)
                {
                    // Window comes from the base class and is read only at this first access.
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    _customersSearchListViewModel.CanAddPermission = false;
                }

                return _customersSearchListViewModel;
            }
        }

        public QualitiesDynaSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel is null)
                {
                    _productionQualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Window);
                    // Adds a default condition so the search offers only qualities flagged
                    // IsProductionQuality.
                    _productionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                    _productionQualitiesSearchListViewModel.CanAddPermission = false;
                }

                return _productionQualitiesSearchListViewModel;
            }
        }

        public FluteDefinitionSelectionViewModel FlutesSelectionViewModel
        {
            get
            {
                if (_flutesSelectionViewModel is null)
                {
                    // Built with a localized label; its SelectedIds feed the @FluteIds parameter.
                    _flutesSelectionViewModel = new FluteDefinitionSelectionViewModel(Resources.EntityTypes_FluteDefinition_Label);
                }

                return _flutesSelectionViewModel;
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
                NotifyPropertyChanged("ProductGroupId");
                return;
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
                NotifyPropertyChanged("ProductId");
                return;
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
                NotifyPropertyChanged("ProductCategoryId");
                return;
            }
        }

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
                return;
            }
        }

        public int? ProductionQualityId
        {
            get
            {
                return _productionQualityId;
            }

            set
            {
                _productionQualityId = value;
                NotifyPropertyChanged("ProductionQualityId");
                return;
            }
        }

        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }

            set
            {
                // A start later than the current end is stored as null. With EndDate on 10 March,
                // setting 15 March leaves StartDate null, while 5 March is kept. With no end date
                // set, any value is stored.
                _startDate = EndDate is null || value <= EndDate ? value : null;
                NotifyPropertyChanged("StartDate");
                return;
            }
        }

        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }

            set
            {
                // Same rule from the other side: an end earlier than StartDate is stored as null,
                // and with no start date any value is kept.
                _endDate = StartDate is null || value >= StartDate ? value : null;
                NotifyPropertyChanged("EndDate");
                return;
            }
        }
        #endregion //Properties

        #region Constructors
        /// <summary>
        /// Costruttore principale della classe.
        /// </summary>
        /// <param name="dynaReportName">Il nome del report dinamico.</param>
        public ShippedPerProductionQualityReportViewModel(string dynaReportName)
            : base(dynaReportName)
        {
            return;
        }
        #endregion //Constructors

        #region Methods
        /// <inheritdoc/>
        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            // Each nullable filter is handed to AddWithNullableValue as it stands, so an unset
            // filter reaches the helper as null.
            sqlCommand.Parameters.AddWithNullableValue("@ProductGroupId", ProductGroupId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductId", ProductId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductCategoryId", ProductCategoryId);
            sqlCommand.Parameters.AddWithNullableValue("@CustomerId", CustomerId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductionQualityId", ProductionQualityId);
            sqlCommand.Parameters.AddWithNullableValue("@StartDate", StartDate);
            sqlCommand.Parameters.AddWithNullableValue("@EndDate", EndDate);
            // The selected flute ids travel as one semicolon-separated string, so ids 3 and 7
            // become "3;7".
            sqlCommand.Parameters.AddWithNullableValue("@FluteIds", string.Join(";", FlutesSelectionViewModel.SelectedIds));
            return;
        }
        #endregion

        /// <summary>
        /// Accepts every filter state, including all filters empty and no date range.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }

    } //ShippedPerProductionQualityReportViewModel
} //ERP.Core.ViewModels.DynaReports.ShippedPerProductionQualityReport
