/*
 * Produces the SQL for a producing-customer report by replacing the template's "SET @StartDate =
 * NULL" and "SET @EndDate = NULL" lines with dates taken from the view model. The start date is
 * substituted only when set, but the end date is always written and falls back to today.
 */
using System;
using System.Text;

namespace ERP.Core.ViewModels.DynaReports.ProducingCustomerConaiReport
{
    public class ProducingCustomerConaiReportViewModel : BaseDynaReportViewModel
    {
        private DateTime? _startDate;
        private DateTime? _endDate;

        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // A start after the end is stored as null, as is an end before the start below, so
                // the pair stays ordered.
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
        public ProducingCustomerConaiReportViewModel(string dynaReportName) : base(dynaReportName)
        {



        }
        public override string GetCustomQuery(string query)
        {

            var sb = new StringBuilder();

            sb.AppendLine(query);


            if (StartDate != null)
            {
                // The dd-MM-yyyy text matches SQL Server CONVERT style 105.
                string startDateStr = "CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
                sb.Replace("SET @StartDate = NULL", "SET @StartDate = " + startDateStr);
            }

            // This line is written even with no EndDate: the ?? branch then supplies today's date,
            // so an empty end filter means "up to today" rather than open-ended.
            string endDateStr = "CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) + "', 105)";
            sb.Replace("SET @EndDate = NULL", "SET @EndDate = " + endDateStr);


            return sb.ToString();
        }



        public override bool ValidateFilter()
        {
            return true;
        }

    }
}
