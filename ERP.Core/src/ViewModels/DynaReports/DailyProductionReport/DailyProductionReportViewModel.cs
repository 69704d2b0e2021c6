/*
 * Holds the filter choices for a daily production report and turns them into SQL parameters for
 * the report query. The user picks a machine, a department, a date range and a product group,
 * category or product. The product choices come from a child view model that is built on first use
 * and writes straight into this class's nullable ID properties through setter and getter
 * callbacks. The machine and department lists for the combo boxes are built on first read and then
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ERP.Core.Models;
using ERP.Database.Helpers;
using ERP.Database;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.DynaReports.DailyProductionReport
{
    public class DailyProductionReportViewModel : BaseDynaReportViewModel
    {
        #region Properties ---------------------------------------------------
        
        #region Child view model
        
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The callbacks make the child read and write ProductGroupId,
                    // ProductCategoryId and ProductId on this object. Its getters turn a null ID
                    // into the int default, so the child sees 0 when nothing is chosen.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => { ProductGroupId = value; },
                        () => ProductGroupId ?? default,
                        value => { ProductCategoryId = value; },
                        () => ProductCategoryId ?? default,
                        value => { ProductId = value; },
                        () => ProductId ?? default,
                        false, true, true, true);

                    // These are set after construction, so the search lists in this report offer
                    // no add action for products or categories.
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                    _productGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.CanAddPermission = false;
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        #endregion

        #region Combo box items
        
        private Dictionary<int, string> _machineComboItems;
        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    using (MachineModel model = new MachineModel())
                    {
                        // Only machines not flagged as deleted are listed, keyed by Id and shown
                        // as "Code - Description", so code M1 with description Cutter reads "M1 -
                        // Cutter". ToDictionary throws if two machines share an Id. The model is
                        // disposed once the list is built, and the cache means the machines are
                        // read only once for each instance of this view model.
                        _machineComboItems = model.GetEntities(x => !x.IsDeleted, null).Select(x => new
                        {
                            x.Id,
                            Description = $"{x.Code} - {x.Description}"
                        }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _machineComboItems;
            }
        }

        public enum Departments
        {
            IsBoxesDepartment = 0,
            IsSheetDepartment = 1,
        }
        private Dictionary<Departments, string> _departmentsComboItems;
        public Dictionary<Departments, string> DepartmentsComboItems
        {
            get
            {
                if (_departmentsComboItems == null)
                {
                    _departmentsComboItems = new Dictionary<Departments, string>();
                    _departmentsComboItems.Add(Departments.IsSheetDepartment, Resources.Boms_TabControls_Paper_Scores_Corrugator_Label);
                    _departmentsComboItems.Add(Departments.IsBoxesDepartment, Resources.Boms_TabControls_Paper_Scores_BoxFactory_Label);
                }
                return _departmentsComboItems;
            }
        }
        #endregion

        #region GET/SET Properties

        private Departments? _department;
        public Departments? Department
        {
            get { return _department; }
            set
            {
                _department = value;
                NotifyPropertyChanged(nameof(Department));
            }
        }

        private int? _machineId;
        public int? MachineId
        {
            get { return _machineId; }
            set
            {
                _machineId = value;
                NotifyPropertyChanged(nameof(MachineId));
            }
        }

        private DateTime? _startDate = DateTime.Today;
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // A start date later than the current EndDate is stored as null instead of the
                // value. For example, with EndDate on the 10th, setting the 12th leaves StartDate
                // null. When EndDate is null, any value is kept.
                _startDate = EndDate == null || value <= EndDate
                    ? value
                    : null;

                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _endDate = DateTime.Today;
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // This mirrors the StartDate rule: an end date earlier than StartDate becomes
                // null. Because both dates start at today, a one-day range is the default.
                _endDate = StartDate == null || value >= StartDate
                    ? value
                    : null;

                NotifyPropertyChanged(nameof(EndDate));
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

        #endregion

        #endregion

        #region Constructor -------------------------------------------------
        public DailyProductionReportViewModel(string dynareportName) : base(dynareportName)
        {
        }
        #endregion

        #region Methods -----------------------------------------------------

        /// <summary>
        /// Adds one parameter for each filter property under a fixed name, whether or not the
        /// property is set. The names have to match the parameters that the report query declares.
        /// </summary>
        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            sqlCommand.Parameters.AddWithNullableValue("@MachineId", MachineId);
            // The enum is cast to its number, so @Sheets gets 1 for the sheet department, 0 for
            // boxes and null when no department is chosen.
            sqlCommand.Parameters.AddWithNullableValue("@Sheets", Department != null ? (int?)Department : null);
            sqlCommand.Parameters.AddWithNullableValue("@StartDate", StartDate);
            sqlCommand.Parameters.AddWithNullableValue("@EndDate", EndDate);
            sqlCommand.Parameters.AddWithNullableValue("@ProductGroupId", ProductGroupId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductId", ProductId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductCategoryId", ProductCategoryId);
        }

        /// <summary>
        /// No checks are made, so any mix of filters is accepted, including none at all and dates
        /// left null by the setters.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
        #endregion
    }
}
