/*
 * Holds the filter values for a BOM report and turns them into SQL text by filling placeholders in
 * the query string it is given. The user picks a customer, a BOM and a BOM type through lazily
 * built search lists and a combo dictionary, and can also set four date ranges: general, first
 * order, first production and first outbound. Each setter stores its value and raises a
 * property-changed notification. The date setters clear any value that would make its range run
 * backwards. GetCustomQuery copies the query into a StringBuilder and swaps each "NULL"
 * placeholder assignment for the chosen value, leaving placeholders in place for unset filters.
 * The BOM search list reads CustomerId, so choosing a customer narrows the BOMs offered.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels
{
    public class NewBomsReportViewModel : BaseDynaReportViewModel
    {
        
        #region SearchItems

        /// <summary>
        /// Created on first read with this view model's Window, with adding new customers switched
        /// off. Later reads return the same instance.
        /// </summary>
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

        /// <summary>
        /// Built once on first read, with adding new BOMs from the search list switched off.
        /// </summary>
        private BomsDynaSearchListViewModel _bomsDynaSearchListViewModel;
        public BomsDynaSearchListViewModel BomsDynaSearchListViewModel
        {
            get
            {
                if(_bomsDynaSearchListViewModel == null)
                {
                    _bomsDynaSearchListViewModel = new BomsDynaSearchListViewModel(this.Window);
                    _bomsDynaSearchListViewModel.CanAddPermission = false;
                    // The lambda captures this view model and reads CustomerId when the expression
                    // is evaluated, not when it is added. With CustomerId 7 it keeps only BOMs
                    // whose CustomerId is 7; with no customer it yields true, so every BOM passes.
                    _bomsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => CustomerId.HasValue ? x.CustomerId == CustomerId.Value : true);
                }
                return _bomsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Maps each BOM type the installation supports to its display text. It is filled on first
        /// read, so the InstallationUtils checks run once per view model instance.
        /// </summary>
        private Dictionary<BomType, string> _bomTypeComboItems;
        public Dictionary<BomType, string> BomTypeComboItems
        {
            get
            {
                if (_bomTypeComboItems == null)
                {
                    _bomTypeComboItems = new Dictionary<BomType, string>();
                    // Integrated factories get the box, order and assembled types; the order entry
                    // uses the sheet label resource as its text.
                    if(InstallationUtils.IsIntegratedFactory())
                    {
                        _bomTypeComboItems.Add(ERP.Database.BomType.Box, Resources.ComboBoxes_BomTypes_Items_Box);
                        _bomTypeComboItems.Add(ERP.Database.BomType.Order, Resources.Entities_Order_Properties_Sheet_Label);
                        _bomTypeComboItems.Add(ERP.Database.BomType.Assembled, Resources.Entities_ProductTransactionRow_Properties_Assembled_Label);
                    }
                    // Bag is offered only when the bags flag is combined with at least one of
                    // folding carton, box, integrated or sheets, so a bags-only installation gets
                    // no Bag entry. Each enum key is added at most once, so Dictionary.Add cannot
                    // meet a duplicate key here.
                    if(InstallationUtils.IsBagsFactory() &&
                        (InstallationUtils.IsFoldingCartonFactory() ||
                         InstallationUtils.IsBoxFactory() ||
                         InstallationUtils.IsIntegratedFactory() ||
                         InstallationUtils.IsSheetsFactory()))
                    {
                        _bomTypeComboItems.Add(ERP.Database.BomType.Bag, Resources.ComboBoxes_BomTypes_Items_Bag);
                    }
                    // Roll-cut is added for roll installations regardless of the checks above. If
                    // none of the checks match, the dictionary stays empty.
                    if(InstallationUtils.IsRollsFactory())
                    {
                        _bomTypeComboItems.Add(ERP.Database.BomType.RollCut, Resources.NewBomsReport_RollCutBomType_Text);
                    }
                }
                return _bomTypeComboItems;
            }
        }

        #endregion SearchItems

        #region Properties

        private int? _bomId;
        public int? BomId
        {
            get
            {
                return _bomId;
            }
            set
            {
                _bomId = value;
                NotifyPropertyChanged(nameof(BomId));
            }
        }

        private BomType? _bomType;
        public BomType? BomType
        {
            get
            {
                return _bomType;
            }
            set
            {
                _bomType = value;
                NotifyPropertyChanged(nameof(BomType));
            }
        }

        /// <summary>
        /// Besides feeding the query, this value drives the filter on the BOM search list.
        /// </summary>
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

        

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // Because && binds tighter than ||, the value is kept when EndDate is unset or the
                // value is not after EndDate; otherwise the start is cleared. Example: with
                // EndDate on day 10, setting a start on day 12 leaves StartDate null, and the
                // change notification still fires so the view shows the cleared field.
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
                // This mirrors the StartDate rule: an end earlier than the current start is
                // replaced by null, so these setters never store a reversed range.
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





        /// <summary>
        /// The first-order, first-production and first-outbound ranges below repeat the same pair
        /// of guards. Each date is checked only against its own partner date.
        /// </summary>
        private DateTime? _firstOrderStartDate;
        public DateTime? FirstOrderStartDate
        {
            get
            {
                return _firstOrderStartDate;
            }
            set
            {
                if(FirstOrderEndDate != null &&
                   value <= FirstOrderEndDate ||
                   FirstOrderEndDate == null)
                {
                    _firstOrderStartDate = value;
                }
                else
                {
                    _firstOrderStartDate = null;
                }
                NotifyPropertyChanged(nameof(FirstOrderStartDate));
            }
        }

        private DateTime? _firstOrderEndDate;
        public DateTime? FirstOrderEndDate
        {
            get
            {
                return _firstOrderEndDate;
            }
            set
            {
                if(FirstOrderStartDate != null &&
                   value >= FirstOrderStartDate ||
                   FirstOrderStartDate == null)
                {
                    _firstOrderEndDate = value;
                }
                else
                {
                    _firstOrderEndDate = null;
                }
                NotifyPropertyChanged(nameof(FirstOrderEndDate));
            }
        }

        private DateTime? _firstProdStartDate;
        public DateTime? FirstProdStartDate
        {
            get
            {
                return _firstProdStartDate;
            }
            set
            {
                if(FirstProdEndDate != null &&
                   value <= FirstProdEndDate ||
                   FirstProdEndDate == null)
                {
                    _firstProdStartDate = value;
                }
                else
                {
                    _firstProdStartDate = null;
                }
                NotifyPropertyChanged(nameof(FirstProdStartDate));
            }
        }

        private DateTime? _firstProdEndDate;
        public DateTime? FirstProdEndDate
        {
            get
            {
                return _firstProdEndDate;
            }
            set
            {
                if(FirstProdStartDate != null &&
                   value >= FirstProdStartDate ||
                   FirstProdStartDate == null)
                {
                    _firstProdEndDate = value;
                }
                else
                {
                    _firstProdEndDate = null;
                }
                NotifyPropertyChanged(nameof(FirstProdEndDate));
            }
        }

        private DateTime? _firstOutboundStartDate;
        public DateTime? FirstOutboundStartDate
        {
            get
            {
                return _firstOutboundStartDate;
            }
            set
            {
                if(FirstOutboundEndDate != null &&
                   value <= FirstOutboundEndDate ||
                   FirstOutboundEndDate == null)
                {
                    _firstOutboundStartDate = value;
                }
                else
                {
                    _firstOutboundStartDate = null;
                }
                NotifyPropertyChanged(nameof(FirstOutboundStartDate));
            }
        }

        private DateTime? _firstOutboundEndDate;
        public DateTime? FirstOutboundEndDate
        {
            get
            {
                return _firstOutboundEndDate;
            }
            set
            {
                if(FirstOutboundStartDate != null &&
                   value >= FirstOutboundStartDate ||
                   FirstOutboundStartDate == null)
                {
                    _firstOutboundEndDate = value;
                }
                else
                {
                    _firstOutboundEndDate = null;
                }
                NotifyPropertyChanged(nameof(FirstOutboundEndDate));
            }
        }



        #endregion Properties

        #region Constructors

        public NewBomsReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }
        #endregion Constructors

        #region Methods
        public override string GetCustomQuery(string query)
        {
            StringBuilder sb = new StringBuilder();
            // AppendLine adds a trailing line break after the template text.
            sb.AppendLine(query);
            #region Fields
            // The id is written only when IsNullOrZero is false; otherwise the placeholder stays
            // NULL. The integer is concatenated as decimal text, so 42 gives "@CustomerId = 42".
            if (!CustomerId.IsNullOrZero())
            {
                sb.Replace("@CustomerId = NULL", "@CustomerId = " + CustomerId);
            }
            if (!BomId.IsNullOrZero())
            {
                sb.Replace("@BomId = NULL", "@BomId = " + BomId);
            }
            if (BomType != null)
            {
                // The enum is written as its underlying integer, so the SQL side receives a
                // numeric BOM type code.
                sb.Replace("@BomType = NULL", "@BomType = " + (int)BomType);
            }
            // Dates are written as "dd-MM-yyyy" text and parsed back by SQL Server CONVERT style
            // 105, which reads day-month-year with dashes. Only the date part is sent, so any time
            // of day is dropped.
            if (StartDate != null)
            {
                sb.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" +
                    (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) +
                    "', 105)");
            }
            // Same formatting as the start date; only the SET statement for @EndDate is touched.
            if (EndDate != null)
            {
                sb.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" +
                    (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) +
                    "', 105)");
            }

            // The three extra date ranges follow the same pattern, each replacing its own SET
            // placeholder.
            if (FirstOrderStartDate != null)
            {
                sb.Replace("SET @FirstOrderStartDate = NULL", "SET @FirstOrderStartDate = CONVERT(datetime, '" +
                    (FirstOrderStartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + 
                    "', 105)");
            }
            if (FirstOrderEndDate != null)
            {
                sb.Replace("SET @FirstOrderEndDate = NULL", "SET @FirstOrderEndDate = CONVERT(datetime, '" +
                    (FirstOrderEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy"))+ 
                    "', 105)");
            }
            if (FirstProdStartDate != null)
            {
                sb.Replace("SET @FirstProdStartDate = NULL", "SET @FirstProdStartDate = CONVERT(datetime, '" +
                    (FirstProdStartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy"))+ 
                    "', 105)");
            }
            if (FirstProdEndDate != null)
            {
                sb.Replace("SET @FirstProdEndDate = NULL", "SET @FirstProdEndDate = CONVERT(datetime, '" +
                    (FirstProdEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy"))+ 
                    "', 105)");
            }
            if (FirstOutboundStartDate != null)
            {
                sb.Replace("SET @FirstOutboundStartDate = NULL", "SET @FirstOutboundStartDate = CONVERT(datetime, '" +
                    (FirstOutboundStartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy"))+ 
                    "', 105)");
            }
            if (FirstOutboundEndDate != null)
            {
                sb.Replace("SET @FirstOutboundEndDate = NULL", "SET @FirstOutboundEndDate = CONVERT(datetime, '" +
                    (FirstOutboundEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy"))+ 
                    "', 105)");
            }
            #endregion Fields
            // Returns the filled-in text; the incoming query string itself is not modified.
            return sb.ToString();
        }
        
        /// <summary>
        /// Crystal export is turned off for this report, and ExportCrystal below is an empty
        /// override.
        /// </summary>
        public override bool CanExportCrystal()
        {
            return false;
        }

        public override async void ExportCrystal() {}

        /// <summary>
        /// No filter combination is rejected; any field may be left unset.
        /// </summary>
        public override bool ValidateFilter()
        {
             return true;
        }
        #endregion Methods
    }
}
