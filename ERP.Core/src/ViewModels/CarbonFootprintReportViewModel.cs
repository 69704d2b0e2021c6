/*
 * Builds the SQL for a carbon footprint dyna report by editing the text of the query passed in.
 * The bound properties hold the supplier, city, vehicle type, date range and carrier choices. The
 * child search lists, the carrier picker and the vehicle type items that supply those choices are
 * built the first time they are read. GetCustomQuery replaces each NULL placeholder assignment in
 * the query with the chosen value, and any filter left unset keeps its NULL. The date setters keep
 * the start no later than the end.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Carriers;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ERP.Core.ViewModels
{
    public class CarbonFootprintReportViewModel : BaseDynaReportViewModel
    {
        /// <summary>
        /// The child search lists and the carrier picker are created the first time they are read
        /// and then reused, so each later read returns the same instance with its selection state.
        /// </summary>
        private SuppliersDynaSearchListViewModel _suppliersSearchListViewModel;
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        private Dictionary<int, string> _vehicleTypesComboItems;
        private int? _supplierId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _vehicleTypeId;
        private int? _cityId;
        private CarrierSelectionViewModel _carrierSelectionViewModel;

        public SuppliersDynaSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                    _suppliersSearchListViewModel.CanAddPermission = false;
                }

                return _suppliersSearchListViewModel;
            }
        }

        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                if (_geographicsSearchListViewModel == null)
                {
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Window);
                }

                return _geographicsSearchListViewModel;
            }
        }

        public Dictionary<int, string> VehicleTypesComboItems
        {
            get
            {
                if (_vehicleTypesComboItems == null)
                {
                    // ToDictionary runs inside the using block, so the rows are read before the
                    // model is disposed.
                    using (VehicleTypeModel vehicleTypeModel = new VehicleTypeModel())
                    {
                        // This queries VehicleTypeModel once and skips deleted rows. Each entry
                        // maps the type Id to "Code - Description", so code V1 with description
                        // Van gives "V1 - Van". ToDictionary throws if two rows share an Id.
                        _vehicleTypesComboItems = vehicleTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _vehicleTypesComboItems;
            }
        }

        public int? SupplierId
        {
            get
            {
                return _supplierId;
            }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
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
                // A start is kept only if it is not after the current EndDate; null or a later
                // value clears it. The order of assignment matters: with EndDate on the 10th,
                // setting the 12th leaves StartDate null.
                if (value != null && (EndDate == null || value <= EndDate))
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }

                // The notification is raised even when the value was rejected, so listeners also
                // see the cleared value.
                NotifyPropertyChanged("StartDate");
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
                // This mirrors the StartDate rule: an end before the current start, or null,
                // clears EndDate, and equal dates are allowed.
                if (value != null && (StartDate == null || value >= StartDate))
                {
                    _endDate = value;
                }
                else
                {
                    _endDate = null;
                }

                NotifyPropertyChanged("EndDate");
            }
        }

        public int? VehicleTypeId
        {
            get
            {
                return _vehicleTypeId;
            }
            set
            {
                _vehicleTypeId = value;
                NotifyPropertyChanged("VehicleTypeId");
            }
        }

        public int? CityId
        {
            get
            {
                return _cityId;
            }
            set
            {
                _cityId = value;
                NotifyPropertyChanged("CityId");
            }
        }

        public CarrierSelectionViewModel CarrierSelectionViewModel
        {
            get
            {
                if (_carrierSelectionViewModel == null)
                {
                    // The picker receives the carriers menu text from resources. Its SelectedIds
                    // feed the @Carriers insert in GetCustomQuery.
                    _carrierSelectionViewModel = new CarrierSelectionViewModel(Core.Properties.Resources.Views_MainWindow_Menu_Items_Carriers_Text);
                }

                return _carrierSelectionViewModel;
            }
        }

        public CarbonFootprintReportViewModel(string dynaReportName)
            : base(dynaReportName)
        {
        }

        /// <summary>
        /// StringBuilder.Replace swaps every exact occurrence of a placeholder. A substitution
        /// therefore only takes effect if the query contains that text character for character, and
        /// a missing placeholder is passed over without any error.
        /// </summary>
        public override string GetCustomQuery(string query)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(query);

            if (StartDate != null)
            {
                // The date is written as a two-digit day, two-digit month and four-digit year
                // joined by hyphens. This matches SQL Server CONVERT style 105, so the server
                // reads the day before the month.
                sb.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }
            if (EndDate != null)
            {
                sb.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (!CityId.IsNullOrZero())
            {
                // This is skipped when IsNullOrZero reports true, so an id of zero is treated like
                // no choice and the query keeps NULL.
                sb.Replace("@CityId = NULL", "@CityId = " + CityId.ToString());
            }

            if (CarrierSelectionViewModel.SelectedIds.Any())
            {
                // This builds one parenthesised row per selected carrier and drops the leading
                // comment marker so the insert runs. With ids 3 and 7 the line becomes INSERT INTO
                // @Carriers (Id) VALUES (3),(7). With nothing selected, the line stays commented
                // out.
                var values = string.Join(",", CarrierSelectionViewModel.SelectedIds.Select(x => $"({x})"));
                sb.Replace("--INSERT INTO @Carriers (Id) VALUES ()", $"INSERT INTO @Carriers (Id) VALUES {values}");
            }

            if (!SupplierId.IsNullOrZero())
            {
                sb.Replace("@SupplierId = NULL", "@SupplierId = " + SupplierId.ToString());
            }

            if (!VehicleTypeId.IsNullOrZero())
            {
                sb.Replace("@VehicleTypeId = NULL", "@VehicleTypeId = " + VehicleTypeId.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Crystal export is reported as unavailable for this report.
        /// </summary>
        public override bool CanExportCrystal()
        {
            return false;
        }

        public override async void ExportCrystal()
        {
        }

        /// <summary>
        /// Any combination of filters is accepted, including none at all, so the report can run
        /// unfiltered.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
    }
}
