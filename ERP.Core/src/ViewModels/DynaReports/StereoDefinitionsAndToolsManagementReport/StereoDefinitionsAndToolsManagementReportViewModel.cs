/*
 * Drives a report on stereo definitions and tools. It holds the filter values (supplier, customer,
 * product group, order status, two date ranges and a multi-select of product groups), feeds lookup
 * lists to the UI, and turns the filters into SQL by replacing fixed "SET @Name = NULL" lines and
 * a commented INSERT placeholder in the stored query. Choosing a product group also switches the
 * selected report template according to the group's material type. ValidateFilter creates a
 * FluentValidation validator on its first call, and that validator requires both StartDate and
 * EndDate. A periodic tick refreshes the commands that depend on validation, and Crystal export
 * also needs a template file on disk.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.DynaReports;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ZetaLongPaths;
using Resources = ERP.Core.Properties.Resources;
using FluentValidation;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.ViewModels.DynaReports.StereoDefinitionsAndToolsManagementReport
{
    class StereoDefinitionsAndToolsManagementReportViewModel : BaseDynaReportViewModel
    {

        #region Fields

        /// <summary>
        /// These fields hold lazily created child view models and cached lookup lists; each is
        /// built on the first read of its property and reused after that.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private ProductGroupsSelectionViewModel _productGroupsSelectionViewModel;
        private Dictionary<int, string> _productGroupsComboItems;

        private Dictionary<int, string> _purchaseOrderRowsEditableListFilterComboItems;

        private int? _supplierId;
        private int? _productGroupId;
        private int? _customerId;
        private int? _orderStatusId;

        private DateTime? _startDate;
        private DateTime? _endDate;

        private DateTime? _startDeliveryDate;
        private DateTime? _endDeliveryDate;
        #endregion

        #region Properties


        /// <summary>
        /// Both search-list getters create their list on first read with the report's Window; the
        /// setters let a caller replace the instance.
        /// </summary>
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
            set { _customersSearchListViewModel = value; }
        }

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
            set { _suppliersSearchListViewModel = value; }
        }

        public ProductGroupsSelectionViewModel ProductGroupsSelectionViewModel
        {
            get
            {
                if (_productGroupsSelectionViewModel == null)
                {
                    _productGroupsSelectionViewModel = new ProductGroupsSelectionViewModel();
                }
                return _productGroupsSelectionViewModel;
            }
        }

        /// <summary>
        /// This lookup of product groups, keyed by group Id, is loaded once and then served from
        /// the cache.
        /// </summary>
        public Dictionary<int, string> ProductGroupsComboItems
        {
            get
            {
                if (_productGroupsComboItems == null)
                {
                    // Only groups whose material has the Cliche, Cutter or PlantMaterial product
                    // type are offered; these are the same three types that pick a template in
                    // ProductGroupId.
                    var productGroupTypeIds = new List<int>() { ProductGroupProductTypes.Cliche, ProductGroupProductTypes.Cutter, ProductGroupProductTypes.PlantMaterial };
                    // A short-lived context is opened here and disposed once the dictionary is
                    // built, so the cached values do not depend on it.
                    using (ErpDatabaseContainer ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _productGroupsComboItems = ctx.ProductGroups.Where(x => !x.IsDeleted && productGroupTypeIds.Contains(x.Material.ProductTypeId)).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);

                    }
                }
                return _productGroupsComboItems;
            }
        }

        public Dictionary<int, string> PurchaseOrderRowsEditableListFilterComboItems
        {
            get
            {

                if (_purchaseOrderRowsEditableListFilterComboItems == null)
                {
                    using (var cbi = new ComboBoxItemModel())
                    {
                        // This reads the non-deleted items of the combo box whose Description is
                        // PurchaseOrderRowsEditableListFilters, with the ComboBox relation named
                        // for inclusion.
                        var comboItems = cbi.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PurchaseOrderRowsEditableListFilters", new List<string>() { nameof(ComboBoxItem.ComboBox) });
                        // Each display text is looked up by the item's resource key, so the labels
                        // follow the application's resources.
                        _purchaseOrderRowsEditableListFilterComboItems = comboItems.Select(x => new { x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Value);

                    }
                }
                return _purchaseOrderRowsEditableListFilterComboItems;
            }
        }



        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                // Template switching runs only when templates are loaded; the group id is stored
                // and announced either way.
                if (Templates.Any())
                {
                    // When no group matches the id, FirstOrDefault returns the default value,
                    // which keeps STR_4 unless one of the type constants equals that default.
                    var productTypeId = DbContext.ProductGroups.Include(nameof(ProductGroup.Material)).Where(x => x.Id == _productGroupId).Select(x => x.Material.ProductTypeId).FirstOrDefault();
                    // STR_4 is the fallback, and the checks below replace it with STR_1 for
                    // PlantMaterial, STR_2 for Cutter and STR_3 for Cliche. If no template carries
                    // the chosen code, SelectedTemplate becomes null.
                    SelectedTemplate = Templates.Where(x => x.UniqueCode == "STR_4")
                                                .FirstOrDefault();
                    if (productTypeId == ProductGroupProductTypes.PlantMaterial)
                    {
                        SelectedTemplate = Templates.Where(x => x.UniqueCode == "STR_1")
                                                .FirstOrDefault();
                    }
                    if (productTypeId == ProductGroupProductTypes.Cutter)
                    {
                        SelectedTemplate = Templates.Where(x => x.UniqueCode == "STR_2")
                                                .FirstOrDefault();
                    }
                    if (productTypeId == ProductGroupProductTypes.Cliche)
                    {
                        SelectedTemplate = Templates.Where(x => x.UniqueCode == "STR_3")
                                                .FirstOrDefault();
                    }
                }
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set
            {

                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? OrderStatusId
        {
            get { return _orderStatusId; }
            set
            {
                _orderStatusId = value;
                NotifyPropertyChanged(nameof(OrderStatusId));
            }
        }





        /// <summary>
        /// Both date pairs follow one rule: a start after its end, or an end before its start, is
        /// stored as null, and the change is still announced so the control clears.
        /// </summary>
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = EndDate == null || EndDate >= value ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = StartDate == null || value >= StartDate ? value : null;
                NotifyPropertyChanged(nameof(EndDate));

            }
        }

        public DateTime? StartDeliveryDate
        {
            get { return _startDeliveryDate; }
            set
            {
                _startDeliveryDate = EndDeliveryDate == null || EndDeliveryDate >= value ? value : null;
                NotifyPropertyChanged(nameof(StartDeliveryDate));
            }
        }

        public DateTime? EndDeliveryDate
        {
            get { return _endDeliveryDate; }
            set
            {
                _endDeliveryDate = StartDeliveryDate == null || value >= StartDeliveryDate ? value : null;
                NotifyPropertyChanged(nameof(EndDeliveryDate));

            }
        }


        #endregion

        #region Constructors ==================================================================

        public StereoDefinitionsAndToolsManagementReportViewModel(string dynaReportName) : base(dynaReportName)
        {



        }

        #endregion
        /// <summary>
        /// Each filter is applied by exact text replacement of its NULL assignment. Filters left
        /// null keep the template's NULL, so the stored query decides what an unset filter means.
        /// </summary>
        public override string GetCustomQuery(string query)
        {

            var sb = new StringBuilder();

            sb.AppendLine(query);


            if (StartDate != null)
            {
                // The dd-MM-yyyy text matches SQL Server CONVERT style 105, which reads day,
                // month, then four-digit year.
                string startDateStr = "CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                sb.Replace("SET @StartDate = NULL", "SET @StartDate = " + startDateStr);
            }

            if (EndDate != null)
            {
                string endDateStr = "CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                sb.Replace("SET @EndDate = NULL", "SET @EndDate = " + endDateStr);
            }

            if (StartDeliveryDate != null)
            {
                string startDeliveryDateStr = "CONVERT(datetime, '" + (StartDeliveryDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                sb.Replace("SET @StartDeliveryDate = NULL", "SET @StartDeliveryDate = " + startDeliveryDateStr);
            }

            if (EndDeliveryDate != null)
            {
                string endDeliveryDateStr = "CONVERT(datetime, '" + (EndDeliveryDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                sb.Replace("SET @EndDeliveryDate = NULL", "SET @EndDeliveryDate = " + endDeliveryDateStr);
            }
            // Ids are written as plain integers through interpolation; for example, SupplierId 42
            // gives "SET @SupplierId = 42".
            if (SupplierId != null)
            {
                sb.Replace("SET @SupplierId = NULL", $"SET @SupplierId = {SupplierId}");
            }

            if (ProductGroupId != null)
            {
                sb.Replace("SET @ProductGroupId = NULL", $"SET @ProductGroupId = {ProductGroupId}");
            }

            if (CustomerId != null)
            {
                sb.Replace("SET @CustomerId = NULL", $"SET @CustomerId = {CustomerId}");
            }

            if (OrderStatusId != null)
            {
                sb.Replace("SET @OrderStatusId = NULL", $"SET @OrderStatusId = {OrderStatusId}");
            }


            // Selected product groups become SQL row values. Ids 3 and 7 give "(3), (7)", and the
            // commented placeholder is replaced by an active "INSERT @ProductGroups(Id) VALUES
            // (3), (7)".
            List<string> productGroupIds = new List<string>();
            if (ProductGroupsSelectionViewModel.ProductGroupsItems.Any(x => x.IsSelected))
            {
                productGroupIds = ProductGroupsSelectionViewModel.ProductGroupsItems.Where(x => x.IsSelected).Select(x => $"({x.ProductGroup.Id})").ToList();
            }

            string stringIds = string.Join(", ", productGroupIds);
            // With nothing selected the join is empty, so the placeholder stays commented out and
            // no rows are inserted by this text.
            if (stringIds != string.Empty)
            {
                sb.Replace("--INSERT @ProductGroups(Id) VALUES ()", $"INSERT @ProductGroups(Id) VALUES {stringIds}");
            }
            return sb.ToString();
        }

        /// <summary>
        /// On each validation tick, the two commands re-query their can-execute state so the
        /// buttons follow the current filters; then the base tick runs.
        /// </summary>
        public async override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            BuildDataTableCommand.RaiseCanExecuteChanged();
            ExportCrystalCommand.RaiseCanExecuteChanged();
            await base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Export is possible only when the Crystal template file exists under the client templates
        /// folder and the filters validate. The file check runs first, so validation is not
        /// evaluated while the file is missing.
        /// </summary>
        public override bool CanExportCrystal()
        {
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\StereoDefinitionsAndToolsManagementReport" + @"\StereoDefinitionsAndToolsManagementCrystal.rpt"))
            {
                return false;
            }
            return ValidateFilter();
        }
        public async override void ExportCrystal()
        {


        }

        /// <summary>
        /// This view model's validator is assigned on first use only, then the result comes from
        /// base.Validate.
        /// </summary>
        public override bool ValidateFilter()
        {

            if (Validator == null)
            {
                Validator = new StereoDefinitionsAndToolsManagementReportValidator();
            }

            return base.Validate();
        }

    }

    /// <summary>
    /// Validates the base report type by casting each report to this view model. Both StartDate and
    /// EndDate must be set, and failures use the From and To labels from resources as field names.
    /// </summary>
    public class StereoDefinitionsAndToolsManagementReportValidator : FluentValidation.AbstractValidator<BaseDynaReportViewModel>
    {
        public StereoDefinitionsAndToolsManagementReportValidator()
        {
            RuleFor(report => (report as StereoDefinitionsAndToolsManagementReportViewModel).StartDate).NotNull().WithName(Resources.Entities_Default_Properties_From_Label);
            RuleFor(report => (report as StereoDefinitionsAndToolsManagementReportViewModel).EndDate).NotNull().WithName(Resources.Entities_Default_Properties_To_Label);

        }
    }
}
