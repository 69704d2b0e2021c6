/*
 * Feeds a named dynamic report with a BOM and an optional period. The properties hold the filter,
 * ValidateFilter checks it, and ManageQueryParams copies it into the report query's parameters.
 */
using ERP.Database.Helpers;
using System;
using System.Data.SqlClient;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Stereos and tools usages report: the uses of a BOM's stereos and tools in a period.
    /// </summary>
    public class StereoAndToolsUsagesReportViewModel : BaseDynaReportViewModel
    {
        private BomsSearchListViewModel _bomsSearchListViewModel;
        private int? _bomId;
        private DateTime? _startDate;
        private DateTime? _endDate;

        /// <summary>
        /// Created on first read with this report's window, then kept for later reads.
        /// </summary>
        public BomsSearchListViewModel BomsSearchListViewModel =>
            _bomsSearchListViewModel ?? (_bomsSearchListViewModel = new BomsSearchListViewModel(Window));

        public int? BomId
        {
            get => _bomId;
            set
            {
                _bomId = value;
                NotifyPropertyChanged(nameof(BomId));
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        public StereoAndToolsUsagesReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        /// <summary>
        /// A period, where given, does not end before it starts.
        /// </summary>
        public override bool ValidateFilter() => !StartDate.HasValue || !EndDate.HasValue || StartDate <= EndDate;

        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            // All three parameters are added on every run, whether set or not, through the
            // nullable helper, so the query always receives them.
            sqlCommand.Parameters.AddWithNullableValue("@BomId", BomId);
            sqlCommand.Parameters.AddWithNullableValue("@StartDate", StartDate);
            sqlCommand.Parameters.AddWithNullableValue("@EndDate", EndDate);
        }
    }
}
