/*
 * Holds the filters for a dynamic report of corrugated sheet purchase order rows and turns them
 * into SQL by text substitution. The filters are a supplier id and two date ranges, order and
 * delivery. Each range's setters keep its start no later than its end. GetCustomQuery then
 * rewrites the NULL assignments in the report's query template with the chosen values.
 * ValidateFilter accepts any combination, so an empty filter runs the template unchanged.
 */
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Text;

namespace ERP.Core.ViewModels.DynaReports
{
    public class CorrugatedSheetPurchaseOrderRowsReportViewModel : BaseDynaReportViewModel
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private int? _supplierId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private DateTime? _deliveryStartDate;
        private DateTime? _deliveryEndDate;

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // Created on first access and reused afterwards, bound to the base class Window.
                if (_suppliersSearchListViewModel == null)
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                return _suppliersSearchListViewModel;
            }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { _supplierId = value; NotifyPropertyChanged(nameof(SupplierId)); }
        }
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // Keeps StartDate no later than EndDate: a value after the current EndDate is
                // discarded and StartDate becomes null, and the range is not swapped. Assigning
                // null always clears it, because a comparison with null is false.
                if (EndDate == null || (value <= EndDate && EndDate != null))
                    _startDate = value;
                else
                    _startDate = null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // Mirror of the StartDate rule, so the order in which an inverted pair is set
                // decides which of the two survives.
                if (StartDate == null || (value >= StartDate && StartDate != null))
                    _endDate = value;
                else
                    _endDate = null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }
        public DateTime? DeliveryStartDate
        {
            get { return _deliveryStartDate; }
            set
            {
                // Same ordering rule for the delivery range, independent of the order-date range.
                if (DeliveryEndDate == null || (value <= DeliveryEndDate && DeliveryEndDate != null))
                    _deliveryStartDate = value;
                else
                    _deliveryStartDate = null;
                NotifyPropertyChanged(nameof(DeliveryStartDate));
            }
        }
        public DateTime? DeliveryEndDate
        {
            get { return _deliveryEndDate; }
            set
            {
                if (DeliveryStartDate == null || (value >= DeliveryStartDate && DeliveryStartDate != null))
                    _deliveryEndDate = value;
                else
                    _deliveryEndDate = null;
                NotifyPropertyChanged(nameof(DeliveryEndDate));
            }
        }
        public CorrugatedSheetPurchaseOrderRowsReportViewModel(string dynareport) : base(dynareport)
        {
        }
        public override string GetCustomQuery(string query)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.AppendLine(query);

            // Only a set supplier replaces the template text; for example, SupplierId 42 turns
            // '@SupplierId = NULL' into '@SupplierId = 42'. Replace changes every occurrence and
            // leaves the SQL unchanged when the exact text is absent.
            if (!SupplierId.IsNullOrZero())
            {
                queryBuilder.Replace("@SupplierId = NULL", "@SupplierId = " + SupplierId.ToString());
            }

            if (StartDate != null)
            {
                // Dates are written as dd-MM-yyyy to match SQL Server CONVERT style 105, which
                // parses that day-month-year form.
                queryBuilder.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (EndDate != null)
            {
                queryBuilder.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (DeliveryStartDate != null)
            {
                // The delivery dates fill @StartDeliveryDate and @EndDeliveryDate, whose names
                // differ from the property names.
                queryBuilder.Replace("SET @StartDeliveryDate = NULL", "SET @StartDeliveryDate = CONVERT(datetime, '" + (DeliveryStartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (DeliveryEndDate != null)
            {
                queryBuilder.Replace("SET @EndDeliveryDate = NULL", "SET @EndDeliveryDate = CONVERT(datetime, '" + (DeliveryEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            return queryBuilder.ToString();
        }
        public override bool ValidateFilter()
        {
            // No filter is required, so the report may run for all suppliers and dates.
            return true;
        }
    }
}
