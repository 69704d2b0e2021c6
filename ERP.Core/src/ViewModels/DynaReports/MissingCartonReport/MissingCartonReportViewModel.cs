/*
 * Builds the SQL for a missing-carton report by taking the stored report query and swapping fixed
 * "SET @Name = NULL" lines for the supplier and date range chosen in the UI. The date setters keep
 * the range ordered. The supplier search list is built on first use from the current SupplierId.
 * GetCustomQuery reads these properties when the report runs, and any filter left empty keeps its
 * NULL assignment in the query.
 */
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.DynaReports.MissingCartonReport
{
    public class MissingCartonReportViewModel : BaseDynaReportViewModel
    {
        private Nullable<DateTime> _startDate;
        private Nullable<DateTime> _endDate;
        private int? _supplierId;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // A start date later than the current end date is refused and stored as null. For
                // example, with the end set to 10 March, a start of 12 March leaves StartDate
                // null, and the change is still announced so the bound control clears.
                _startDate = (this.EndDate == null || (this.EndDate >= value)) ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // This mirrors the StartDate rule: an end date earlier than the current start date
                // is stored as null.
                _endDate = (this.StartDate == null || (value >= this.StartDate)) ? value : null;
                NotifyPropertyChanged(nameof(EndDate));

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

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (this._suppliersSearchListViewModel == null)
                {
                    // The list is created once, with the SupplierId held at first access, or 0
                    // when none is set; later SupplierId changes do not rebuild it.
                    this._suppliersSearchListViewModel = new SuppliersSearchListViewModel(SupplierId.GetValueOrDefault(), this.Window);
                }
                return this._suppliersSearchListViewModel;
            }
        }

        public MissingCartonReportViewModel(string dynareportName) : base (dynareportName)
        {
            
           
        }
        public override string GetCustomQuery(string query)
        {
            var sb = new StringBuilder();

            sb.AppendLine(query);


            // The supplier line is rewritten only when IsNullOrZero is false for SupplierId, so
            // otherwise the query keeps its NULL supplier.
            if (!SupplierId.IsNullOrZero())
            { 
                // StringBuilder.Replace matches the exact text, spacing included, so a template
                // that writes the line differently is left unchanged.
                sb.Replace("SET @SupplierId = NULL", "SET @SupplierId = " + SupplierId);
            }

            if (StartDate != null)
            {
                // SQL Server CONVERT style 105 reads dd-mm-yyyy, matching the format written here,
                // so the 5th of March is sent as '05-03-' followed by the four-digit year.
                string startDateStr = "CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)";
                sb.Replace("SET @StartDate = NULL", "SET @StartDate = " + startDateStr);
            }

            if (EndDate != null)
            {
                string endDateStr = "CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)";
                sb.Replace("SET @EndDate = NULL", "SET @EndDate = " + endDateStr);
            }

             
            return sb.ToString();
        }

        public override bool ValidateFilter()
        {
            return true;
        }

    }
}
