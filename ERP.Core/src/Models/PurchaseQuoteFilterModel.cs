/*
 * Holds purchase quote filter criteria: a date range whose setters keep start before end, a status
 * id defaulting to Open, and a supplier id. Each setter raises a change notification.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;

namespace ERP.Core.Models
{
    public class PurchaseQuoteFilterModel : BaseFilterModel<PurchaseQuote, IGenericTable<ITableField>>
    {
        #region Properties

        private DateTime? _startDate;

        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // A start later than EndDate is stored as null instead; for example, a start two
                // days after EndDate clears the start. A null value is also stored as null.
                if (EndDate == null || value <= EndDate)
                    _startDate = value;
                else
                    _startDate = null;

                NotifyPropertyChanged();
            }
        }

        private DateTime? _endDate;

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // Mirror rule: an end earlier than StartDate is stored as null.
                if (StartDate == null || value >= StartDate)
                    _endDate = value;
                else
                    _endDate = null;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Status ids are read from settings on every access, not cached.
        /// </summary>
        public static int Open { get { return AppSettings.GetValue<int>($"Advanced.ComboBoxItemsIds.QuoteStatus:{nameof(Open)}"); } }
        public static int Close { get { return AppSettings.GetValue<int>($"Advanced.ComboBoxItemsIds.QuoteStatus:{nameof(Close)}"); } }

        private int? _statusId;

        public int? StatusId
        {
            get { return _statusId; }
            set
            {
                _statusId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _supplierId;

        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged();
            }
        }

        #endregion Properties

        #region Constructors

        public PurchaseQuoteFilterModel(PurchaseQuote entity = null) : base(entity ?? new PurchaseQuote())
        {
            // The start is cleared first; with both dates null, neither setter's range check can
            // reject the other.
            StartDate = null;
            EndDate = null;
            SupplierId = null;

            // Open Status
            StatusId = Open;
        }

        #endregion Constructors
    }
}
