/*
 * Holds the filter choices for an inventory report and turns them into parameters on a SQL
 * command. Scalar filters (date range, customer, production order row, product group, category and
 * product, stock type) are plain nullable fields that raise a change notification when set. The
 * picker view models are built on first read and cached, and two of them are wired back into this
 * class: the product picker writes ProductGroupId, ProductCategoryId and ProductId through
 * delegates, and the order-row list filters itself by CustomerId. ManageQueryParams reads the
 * filters when a report runs, sending multi-selections as ";"-joined id strings.
 * OnSelectedTemplateChanged decides whether the order-row and customer filters are visible.
 */
using ERP.Database.Helpers;
using ERP.Core.Models;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductionOrderRows;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ERP.Core.ViewModels.DynaReports.InventoryReport
{
    /// <summary>
    /// Filter state for the inventory report, covering date range, product hierarchy, deposits and
    /// fiscal or management stock type.
    /// </summary>
    public class InventoryReportViewModel : BaseDynaReportViewModel
    {
        #region Filters

        /// <summary>
        /// Null when no start date is chosen; the StartDate setter keeps it from falling after a
        /// set EndDate.
        /// </summary>
        private DateTime? _startDate;

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // Same rule as EndDate below: a start after the end clears the field instead of
                // storing an inverted range.
                _startDate = value == null || EndDate == null || value <= EndDate
                    ? value
                    : default(DateTime?);

                // The notification is raised even when the value was rejected, so bindings see the
                // cleared field rather than the date that was typed.
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _endDate;

        public DateTime? EndDate
        {
            get => _endDate;
            // Worked case: with StartDate on the 10th, an EndDate on the 5th is stored as null,
            // while the 10th itself is kept because equal dates pass the >= check. Each setter
            // only checks against the other field's current value, so clearing StartDate later
            // does not revisit EndDate.
            set
            {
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

        /// <summary>
        /// This field, _productGroupId and _productCategoryId are written through the delegates
        /// handed to ProductGroupsProductCategoriesViewModel, so a change in that picker updates
        /// them and raises their notifications.
        /// </summary>
        private int? _productId;

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        private int? _productGroupId;

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        private int? _productCategoryId;

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        /// <summary>
        /// Holds the enum's zero value until a choice is made; only Fiscal and Management turn into
        /// a true flag in ManageQueryParams.
        /// </summary>
        private InventoryReportType _inventoryReportType;

        public InventoryReportType InventoryReportType
        {
            get { return _inventoryReportType; }
            set
            {
                _inventoryReportType = value;
                NotifyPropertyChanged(nameof(InventoryReportType));
            }
        }

        /// <summary>
        /// Stays false until OnSelectedTemplateChanged sets it from the chosen template's unique
        /// code.
        /// </summary>
        private bool _canSeeProductionOrderRowRelatedFilters;

        public bool CanSeeProductionOrderRowRelatedFilters
        {
            get { return _canSeeProductionOrderRowRelatedFilters; }
            set 
            { 
                _canSeeProductionOrderRowRelatedFilters = value;
                NotifyPropertyChanged(nameof(CanSeeProductionOrderRowRelatedFilters));
            }
        }

        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsDynaSearchListViewModel;
        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsDynaSearchListViewModel
        {
            get
            {
                // The list is created once and then reused, so the customer where-expression below
                // is added a single time rather than on every read.
                if (this._productionOrderRowsDynaSearchListViewModel == null)
                {
                    this._productionOrderRowsDynaSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                    // Adding new production order rows from this report's picker is switched off.
                    this._productionOrderRowsDynaSearchListViewModel.CanAddPermission = false;
                    // CustomerId is read when each search runs, so the order-row list follows the
                    // currently chosen customer and shows all rows when none is set.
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
                // Built on first read like the other pickers; adding customers from here is
                // switched off, and no extra where-expression is added, so every customer is
                // listed.
                if (this._customersDynaSearchListViewModel == null)
                {
                    this._customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    this._customersDynaSearchListViewModel.CanAddPermission = false;
                }

                return this._customersDynaSearchListViewModel;
            }
        }

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The shared picker reads and writes the three product filters through these
                    // delegates, so its selections land directly in ProductGroupId,
                    // ProductCategoryId and ProductId. The getters hand it 0 when a filter is
                    // null.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                                    value => ProductGroupId = value, 
                                    () => ProductGroupId ?? default(int), 
                                    value => ProductCategoryId = value,
                                    () => ProductCategoryId ?? default(int), 
                                    value => ProductId = value, 
                                    () => ProductId ?? default, 
                                    productGroupEnabled: true, 
                                    productCategoryEnabled: true,
                                    productEnabled: true);
                    // The nested search lists are reached only after construction, so disabling
                    // "add" has to follow the constructor call.
                    _productGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.CanAddPermission = false;
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

		/// <summary>
		/// Built on first read; each key is a stock type and each value is its localized label for
		/// the combo box.
		/// </summary>
		private Dictionary<InventoryReportType, string> _inventoryReportTypeComboItems;
		public Dictionary<InventoryReportType, string> InventoryReportTypeComboItems
		{
			get
			{
                if (_inventoryReportTypeComboItems == null)
                {
                    // Only the two stock types listed are offered; any other enum value would send
                    // false for both @IsFiscal and @IsManagement.
                    _inventoryReportTypeComboItems = new Dictionary<InventoryReportType, string>();
                    _inventoryReportTypeComboItems.Add(InventoryReportType.Fiscal, Properties.Resources.Entities_ProductStock_Properties_FiscalStock_Label);
                    _inventoryReportTypeComboItems.Add(InventoryReportType.Management, Properties.Resources.Entities_ProductStock_Properties_AdministrativeStock_Label);
                }

                return _inventoryReportTypeComboItems;
			}
		}

        private ProductStatusSelectionViewModel _productStatus;
        public ProductStatusSelectionViewModel ProductStatus
        {
            get
            {
                if (_productStatus == null)
                {
                    // Created once with a localized caption; its SelectedIds become the ";"-joined
                    // @ProductStatusIds parameter.
                    _productStatus = new ProductStatusSelectionViewModel(Properties.Resources.Views_MainWindow_Menu_Items_ProductStatus_Text);
                }
                return _productStatus;
            }
        }

        private ComboBoxItemSelectionViewModel _depositTypesSelectionViewModel;
        public ComboBoxItemSelectionViewModel DepositTypesSelectionViewModel
        {
            get
            {
                if (_depositTypesSelectionViewModel == null)
                {
                    // Its SelectedIds become the ";"-joined @DepositTypeIds parameter.
                    _depositTypesSelectionViewModel = new ComboBoxItemSelectionViewModel(Properties.Resources.Entities_Deposit_Properties_DepositType_Label, "DepositTypes");
                }
                return _depositTypesSelectionViewModel;
            }
        }

        private DepositSelectionViewModel _internalDeposits;
        public DepositSelectionViewModel InternalDeposits
        {
            get
            {
                if (_internalDeposits == null)
                {
                    // Each deposit list is restricted to one deposit type id, so the four pickers
                    // show disjoint groups of deposits.
                    _internalDeposits = new DepositSelectionViewModel(Properties.Resources.ComboBoxes_DepositTypes_Items_Internal, depositTypeId: DepositModel.InternalDepositTypesId);
                }
                return _internalDeposits;
            }
        }

        private DepositSelectionViewModel _externalDeposits;
        public DepositSelectionViewModel ExternalDeposits
        {
            get
            {
                // Built once, like the internal list, and limited to the external deposit type id;
                // its selections are merged into @DepositIds.
                if (_externalDeposits == null)
                {
                    _externalDeposits = new DepositSelectionViewModel(Properties.Resources.ComboBoxes_DepositTypes_Items_Extern, depositTypeId: DepositModel.ExternDepositTypesId);
                }
                return _externalDeposits;
            }
        }

		private DepositSelectionViewModel _qualityDeposits;
		public DepositSelectionViewModel QualityDeposits
		{
			get
			{
                if (_qualityDeposits == null)
                {
                    _qualityDeposits = new DepositSelectionViewModel(Properties.Resources.ComboBoxes_DepositTypes_Items_Quality, depositTypeId: DepositModel.QualityDepositTypesId);
                }
                return _qualityDeposits;
			}
		}

        private DepositSelectionViewModel _subContractorDeposits;
        public DepositSelectionViewModel SubContractorDeposits
        {
            get
            {
                if (_subContractorDeposits == null)
                {
                    _subContractorDeposits = new DepositSelectionViewModel(Properties.Resources.ComboBoxes_DepositTypes_Items_SubcontractorWorkAlternativeLabel, depositTypeId: DepositModel.SubcontractorWorkDepositTypesId);
                }
                return _subContractorDeposits;
            }
        }

        #endregion

        /// <summary>
        /// Only passes the report name to the base class; every picker stays unbuilt until its
        /// property is first read.
        /// </summary>
        public InventoryReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        /// <summary>
        /// Each filter maps to one named parameter, so the names here have to match those the
        /// report query uses. Reading the picker properties here creates any picker that was never
        /// opened before its SelectedIds are read.
        /// </summary>
        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            sqlCommand.Parameters.AddWithNullableValue("@StartDate", StartDate);

            sqlCommand.Parameters.AddWithNullableValue("@EndDate", EndDate);

            // Multi-selections are joined with ";" into a single string parameter; an empty
            // selection sends an empty string.
            sqlCommand.Parameters.AddWithNullableValue("@ProductStatusIds", string.Join(";", ProductStatus.SelectedIds));

            sqlCommand.Parameters.AddWithNullableValue("@DepositTypeIds", string.Join(";", DepositTypesSelectionViewModel.SelectedIds));

            // Ids picked across the four deposit pickers are merged into one list; Union also
            // drops duplicates, so 2 and 5 chosen in two pickers yield "2;5".
            sqlCommand.Parameters.AddWithNullableValue("@DepositIds", string.Join(";", InternalDeposits.SelectedIds.Union(ExternalDeposits.SelectedIds).Union(QualityDeposits.SelectedIds).Union(SubContractorDeposits.SelectedIds)));

            // Product filters are sent as single ids from the nullable fields, so an unset filter
            // goes out as null rather than the 0 that the product picker's getters report.
            sqlCommand.Parameters.AddWithNullableValue("@ProductGroupId", ProductGroupId);

            sqlCommand.Parameters.AddWithNullableValue("@ProductId", ProductId);

            sqlCommand.Parameters.AddWithNullableValue("@ProductCategoryId", ProductCategoryId);

            sqlCommand.Parameters.AddWithNullableValue("@ProductionOrderRowId", ProductionOrderRowId);

            sqlCommand.Parameters.AddWithNullableValue("@CustomerId", CustomerId);

            // The single enum choice is split into two bit flags; with Fiscal selected the query
            // receives @IsFiscal = true and @IsManagement = false.
            sqlCommand.Parameters.AddWithNullableValue("@IsFiscal", InventoryReportType == InventoryReportType.Fiscal);

            sqlCommand.Parameters.AddWithNullableValue("@IsManagement", InventoryReportType == InventoryReportType.Management);
        }

        /// <summary>
        /// Base handling runs first with the new template, then the visibility flag is recomputed
        /// from that template.
        /// </summary>
        public override void OnSelectedTemplateChanged(DynaReportMapDynaReportTemplate dynaReportMapDynaReportTemplate)
        {
            base.OnSelectedTemplateChanged(dynaReportMapDynaReportTemplate);
            // Order-row and customer filters are shown only for the template with this exact
            // unique code; their values are still sent for other templates.
            CanSeeProductionOrderRowRelatedFilters = dynaReportMapDynaReportTemplate.UniqueCode == "Inventory_ProductionOrderRow";
            NotifyPropertyChanged(nameof(CanSeeProductionOrderRowRelatedFilters));
        }

        /// <summary>
        /// No filter is required, so any combination, including every filter left empty, is
        /// accepted.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
    }
}
