/*
 * Collects product, customer, production order row and order date filters for a sheet waste
 * control report, and appends them as a WHERE clause to the query it is given. Products offered
 * for selection are restricted to finished goods, and none of the three search lists allows adding
 * records. Each property setter stores its value and raises a change notification, and the date
 * pair clears any value that would make the range run backwards. GetCustomQuery expects a query
 * without its own WHERE, since it always adds "WHERE 1=1" and then one AND condition for each
 * filter that is set.
 */
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.CustomersView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using System;
using System.Linq.Expressions;
using System.Text;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.ComboBoxItems;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels
{
    public class OrdersSheetWasteControlReportViewModel : BaseDynaReportViewModel
    {
        #region ViewModels

        
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if(_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(this.Window);
                    _productsDynaSearchListViewModel.CanAddPermission = false;
                    // Only products whose ProductTypeId equals the finished-good type from
                    // ProductGroupProductTypes can be picked.
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == ProductGroupProductTypes.FinishedGood);
                }
                return _productsDynaSearchListViewModel;
            }
        }
        
        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if(_customersDynaSearchListViewModel == null)
                {
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(this.Window);
                    _customersDynaSearchListViewModel.CanAddPermission = false;
                }
                return _customersDynaSearchListViewModel;
            }
        }
        
        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsDynaSearchListViewModel;
        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsDynaSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsDynaSearchListViewModel == null)
                {
                    _productionOrderRowsDynaSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(this.Window);
                    _productionOrderRowsDynaSearchListViewModel.CanAddPermission = false;
                }
                return _productionOrderRowsDynaSearchListViewModel;
            }
        }
        #endregion ViewModels

        #region Properties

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
        
        private int? _productionOrderRowId;
        public int? ProductionOrderRowId
        {
            get
            {
                return _productionOrderRowId;
            }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }
        
        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // The value is kept only if EndDate is unset or the value is not after it;
                // otherwise the start is cleared to null.
                if(EndDate != null &&
                   value <= EndDate ||
                   EndDate == null)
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

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // Same check from the other side: an end before the current start is stored as
                // null.
                if(StartDate != null &&
                   value >= StartDate ||
                   StartDate == null)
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

        
        #endregion Properties

        #region Constructors

        public OrdersSheetWasteControlReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        #endregion Constructors

        #region Methods
        public override string GetCustomQuery(string query)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(query);
            // WHERE 1=1 is true for every row, so each following filter can start with AND no
            // matter which filters are set. The query text must therefore end where a WHERE clause
            // can follow.
            sb.AppendLine("WHERE 1=1");
            #region Fields
            // Each id is appended as a decimal literal; for example, ProductId 15 adds " AND
            // ProductId = 15". Ids that IsNullOrZero flags are skipped, leaving that column
            // unfiltered.
            if (!ProductId.IsNullOrZero())
            {
                sb.AppendLine(" AND ProductId = " + ProductId);
            }
            if (!CustomerId.IsNullOrZero())
            {
                sb.AppendLine(" AND CustomerId = " + CustomerId);
            }
            if (!ProductionOrderRowId.IsNullOrZero())
            {
                sb.AppendLine(" AND ProductionOrderRowId = " + ProductionOrderRowId);
            }
            if (StartDate != null)
            {
                // Dates go through "dd-MM-yyyy" and CONVERT style 105. The comparison is >=, so
                // orders on the start day itself are included.
                sb.AppendLine(" AND OrderDate >= CONVERT(datetime, '"
                    + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }
            if (EndDate != null)
            {
                // Adding one day and comparing with < includes every time on the end day. An
                // EndDate of day 20 keeps orders up to, but not including, midnight at the start
                // of day 21.
                sb.AppendLine(" AND OrderDate < DATEADD(day, 1, CONVERT(datetime, '" +
                    (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105))");
            }

            #endregion Fields
            return sb.ToString();
        }
        
        /// <summary>
        /// Crystal export is not available here: ExportCrystal is an empty override, and
        /// ValidateFilter accepts any input.
        /// </summary>
        public override bool CanExportCrystal()
        {
            return false;
        }

        public override async void ExportCrystal() {}

        public override bool ValidateFilter()
        {
             return true;
        }
        #endregion Methods
    }
}
