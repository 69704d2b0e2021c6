/*
 * Collects the filters for a warehouse valuation report and turns them into SQL parameters for the
 * report query. Dates, customer, production order row and product ids are nullable properties that
 * raise change notifications. The product picker writes into them through delegates, and the date
 * setters keep the start from falling after the end. The search lists, valuation-mode items,
 * status selector and deposit selectors are built on first access and cached. ManageQueryParams
 * reads them all at call time and merges the four deposit selectors into one id list.
 * OnSelectedTemplateChanged turns on the production-order-row flag for one template code only.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Database.DynaSearchs;
using ERP.Database.Helpers;
using ERP.Domain.Helpers.WarehouseValuationHelpers;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels.DynaReports.WarehouseValuationReport
{
    /// <summary>
    /// ViewModel per il report dinamico "WarehouseValuationReport".
    /// </summary>
    public class WarehouseValuationReportViewModel : BaseDynaReportViewModel
    {
        #region Members
        /// <summary>
        /// Null means no bound; the two setters below reject a value that would put the start after
        /// the end.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _endDate;

        /// <summary>
        /// Nullable filter ids; null means the filter is unset. Product group, category and product
        /// are filled by the picker's delegates.
        /// </summary>
        private int? _customerId;
        private int? _productionOrderRowId;
        private int? _productId;
        private int? _productGroupId;
        private int? _productCategoryId;

        private WarehouseValuationMode _warehouseValuationMode;

        /// <summary>
        /// Recomputed in OnSelectedTemplateChanged each time the template changes, and exposed with
        /// change notification for binding.
        /// </summary>
        private bool _canSeeProductionOrderRowRelatedFilters;

        /// <summary>
        /// Created on first access with the customer-dependent condition set up in its property.
        /// </summary>
        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsDynaSearchListViewModel;
        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        private Dictionary<WarehouseValuationMode, string> _warehouseValuationModeComboItems;
        private ProductStatusSelectionViewModel _productStatus;

        /// <summary>
        /// The deposit type selector and the four deposit selectors below each keep their own
        /// SelectedIds. ManageQueryParams sends the types on their own and merges the deposits.
        /// </summary>
        private ComboBoxItemSelectionViewModel _depositTypesSelectionViewModel;
        private DepositSelectionViewModel _internalDeposits;
        private DepositSelectionViewModel _externalDeposits;
        private DepositSelectionViewModel _qualityDeposits;
        private DepositSelectionViewModel _subContractorDeposits;
        #endregion //Members

        #region Properties
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }

            set
            {
                // A start after EndDate is stored as null. With EndDate on 31 January, setting 1
                // February leaves StartDate null, while any value is kept when EndDate is null.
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
                // Same rule from the other side: an end earlier than StartDate is stored as null.
                _endDate = StartDate is null || value >= StartDate ? value : null;
                NotifyPropertyChanged("EndDate");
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

        public int? ProductionOrderRowId
        {
            get
            {
                return _productionOrderRowId;
            }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged("ProductionOrderRowId");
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

        public WarehouseValuationMode WarehouseValuationMode
        {
            get
            {
                return _warehouseValuationMode;
            }

            set
            {
                _warehouseValuationMode = value;
                NotifyPropertyChanged("WarehouseValuationMode");
                return;
            }
        }

        public bool CanSeeProductionOrderRowRelatedFilters
        {
            get
            {
                return _canSeeProductionOrderRowRelatedFilters;
            }
            set
            {
                _canSeeProductionOrderRowRelatedFilters = value;
                NotifyPropertyChanged("CanSeeProductionOrderRowRelatedFilters");
                return;
            }
        }

        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsDynaSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsDynaSearchListViewModel is null)
                {
                    _productionOrderRowsDynaSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                    _productionOrderRowsDynaSearchListViewModel.CanAddPermission = false;
                    // The lambda reads CustomerId of this view model when the expression is
                    // evaluated, not a copy taken here. With a customer set, only that customer's
                    // rows match; with none, every row passes the condition.
                    _productionOrderRowsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => CustomerId.HasValue ? x.CustomerId == CustomerId : true);
                }

                return _productionOrderRowsDynaSearchListViewModel;
            }
        }

        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if (_customersDynaSearchListViewModel is null)
                {
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    _customersDynaSearchListViewModel.CanAddPermission = false;
                }

                return _customersDynaSearchListViewModel;
            }
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel is null)
                {
                    // The setter delegates write the picker's choices into the id properties and
                    // raise their notifications. The getters give 0 when an id is null, so the
                    // picker never sees null.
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

                    // Adding new categories or products is disabled from within this filter.
                    _productGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.CanAddPermission = false;
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        public Dictionary<WarehouseValuationMode, string> WarehouseValuationModeComboItems
        {
            get
            {
                if (_warehouseValuationModeComboItems is null)
                {
                    // Keys are the valuation modes offered in the combo and values are the labels
                    // shown. The dictionary is built once and then reused, and its four keys are
                    // the only modes offered.
                    _warehouseValuationModeComboItems = new Dictionary<WarehouseValuationMode, string>();
                    _warehouseValuationModeComboItems.Add(WarehouseValuationMode.MedioPonderatoCaricoMensile, "Medio Ponderato Carico (Mensile)");
                    _warehouseValuationModeComboItems.Add(WarehouseValuationMode.MedioPonderatoCaricoAnnuale, "Medio Ponderato Carico (Annuale)");
                    _warehouseValuationModeComboItems.Add(WarehouseValuationMode.MedioAcquisto, "Medio Acquisto");
                    _warehouseValuationModeComboItems.Add(WarehouseValuationMode.UltimoAcquisto, "Ultimo Acquisto");
                }

                return _warehouseValuationModeComboItems;
            }
        }

        public ProductStatusSelectionViewModel ProductStatus
        {
            get
            {
                if (_productStatus is null)
                {
                    // Its SelectedIds become the @ProductStatusIds parameter.
                    _productStatus = new ProductStatusSelectionViewModel(Resources.Views_MainWindow_Menu_Items_ProductStatus_Text);
                }

                return _productStatus;
            }
        }

        public ComboBoxItemSelectionViewModel DepositTypesSelectionViewModel
        {
            get
            {
                if (_depositTypesSelectionViewModel is null)
                {
                    // Its SelectedIds become @DepositTypeIds, separate from the deposit id list.
                    _depositTypesSelectionViewModel = new ComboBoxItemSelectionViewModel(Resources.Entities_Deposit_Properties_DepositType_Label, "DepositTypes", false);
                }

                return _depositTypesSelectionViewModel;
            }
        }

        public DepositSelectionViewModel InternalDeposits
        {
            get
            {
                if (_internalDeposits is null)
                {
                    // Each deposit selector is tied to one deposit type id from DepositModel.
                    // ManageQueryParams merges the selections of all four into @DepositIds.
                    _internalDeposits = new DepositSelectionViewModel(Resources.ComboBoxes_DepositTypes_Items_Internal, DepositModel.InternalDepositTypesId, null);
                }

                return _internalDeposits;
            }
        }

        public DepositSelectionViewModel ExternalDeposits
        {
            get
            {
                if (_externalDeposits is null)
                {
                    _externalDeposits = new DepositSelectionViewModel(Resources.ComboBoxes_DepositTypes_Items_Extern, DepositModel.ExternDepositTypesId, null);
                }

                return _externalDeposits;
            }
        }

        public DepositSelectionViewModel QualityDeposits
        {
            get
            {
                if (_qualityDeposits is null)
                {
                    _qualityDeposits = new DepositSelectionViewModel(Resources.ComboBoxes_DepositTypes_Items_Quality, DepositModel.QualityDepositTypesId, null);
                }

                return _qualityDeposits;
            }
        }

        public DepositSelectionViewModel SubContractorDeposits
        {
            get
            {
                if (_subContractorDeposits is null)
                {
                    // Uses the alternative subcontractor label resource while filtering on the
                    // subcontractor work deposit type.
                    _subContractorDeposits = new DepositSelectionViewModel(Resources.ComboBoxes_DepositTypes_Items_SubcontractorWorkAlternativeLabel, DepositModel.SubcontractorWorkDepositTypesId, null);
                }

                return _subContractorDeposits;
            }
        }
        #endregion //Properties

        #region Constructors
        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="dynaReportName">Il nome del report dinamico.</param>
        public WarehouseValuationReportViewModel(string dynaReportName)
            : base(dynaReportName)
        {
            return;
        }
        #endregion //Constructors

        #region Methods
        /// <inheritdoc/>
        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            sqlCommand.Parameters.AddWithNullableValue("@StartDate", StartDate);
            sqlCommand.Parameters.AddWithNullableValue("@EndDate", EndDate);
            // Multi-select filters are sent as semicolon-separated strings, so status ids 2 and 4
            // give "2;4".
            sqlCommand.Parameters.AddWithNullableValue("@ProductStatusIds", string.Join(";", ProductStatus.SelectedIds));
            sqlCommand.Parameters.AddWithNullableValue("@DepositTypeIds", string.Join(";", DepositTypesSelectionViewModel.SelectedIds));
            // Union drops duplicates and keeps the order in which ids are first seen. Internal {1,
            // 2} and quality {2, 5}, with nothing else selected, give "1;2;5".
            sqlCommand.Parameters.AddWithNullableValue("@DepositIds", string.Join(";", InternalDeposits.SelectedIds.Union(ExternalDeposits.SelectedIds).Union(QualityDeposits.SelectedIds).Union(SubContractorDeposits.SelectedIds)));
            sqlCommand.Parameters.AddWithNullableValue("@ProductGroupId", ProductGroupId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductId", ProductId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductCategoryId", ProductCategoryId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductionOrderRowId", ProductionOrderRowId);
            sqlCommand.Parameters.AddWithNullableValue("@CustomerId", CustomerId);
            // The enum is cast so the parameter carries its underlying integer rather than the
            // enum type.
            sqlCommand.Parameters.AddWithNullableValue("@ValuationMode", (int)WarehouseValuationMode);
            return;
        }

        /// <inheritdoc/>
        public override void OnSelectedTemplateChanged(DynaReportMapDynaReportTemplate dynaReportMapDynaReportTemplate)
        {
            // Base handling runs first, then the flag is derived from the newly selected template.
            base.OnSelectedTemplateChanged(dynaReportMapDynaReportTemplate);
            // True only when UniqueCode is exactly "WarehouseValuation_ProductionOrderRow"; any
            // other template clears the flag.
            CanSeeProductionOrderRowRelatedFilters = dynaReportMapDynaReportTemplate.UniqueCode == "WarehouseValuation_ProductionOrderRow";
            NotifyPropertyChanged("CanSeeProductionOrderRowRelatedFilters");
            return;
        }
        #endregion //Methods

        /// <summary>
        /// Accepts every filter state, so the report can run with no dates, no customer and no
        /// deposits selected.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
    } //WarehouseValuationReportViewModel
} //ERP.Core.ViewModels.DynaReports.WarehouseValuationReport
