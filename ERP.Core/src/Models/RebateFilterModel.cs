/*
 * Filter values for rebates: an optional customer id and a date range, each setter raising a
 * change notification for its property.
 */
using ERP.Database;
using System;

namespace ERP.Core.Models
{
    public class RebateFilterModel : Domain.BaseFilterModel<Database.Rebate, IGenericTable<ITableField>>
    {
        private int? _customerId;
        
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private DateTime? _startDate;

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // Rejects a start after EndDate by storing null: with EndDate 31 January, a start
                // of 1 February becomes null, while 15 January is kept.
                _startDate = (value <= EndDate || EndDate == null) ? value : null;

                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _endDate;

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Same guard in reverse: an end before StartDate is stored as null.
                _endDate = (value >= StartDate || StartDate == null) ? value : null;

                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        public RebateFilterModel(Rebate entity = null) : base(entity ?? new Rebate())
        {
            CustomerId = null;
            StartDate = null;
            EndDate = null;
            }
    }
}
