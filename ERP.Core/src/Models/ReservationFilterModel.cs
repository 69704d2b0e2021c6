/*
 * Holds a start and end date for filtering Reservation records and keeps the pair in order. A date
 * that would put the start after the end is not stored; the property is cleared instead.
 */
using ERP.Database;
using ERP.Domain;
using System;

namespace ERP.Core.Models
{
    public class ReservationFilterModel : BaseFilterModel<Reservation, IGenericTable<ITableField>>
    {
        private DateTime? _startDate;
        private DateTime? _endDate;

        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }

            set
            {
                // && binds before ||, so the value is kept when there is no end date or when it is
                // on or before the end date. For example, with EndDate on 10 March, setting 12
                // March leaves StartDate null, while 10 March is kept. A notification is sent in
                // either case.
                if (EndDate != null && value <= EndDate || EndDate == null)
                    _startDate = value;
                else
                    _startDate = null;

                NotifyPropertyChanged(nameof(StartDate));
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
                // Mirror rule: the end date is kept only if there is no start date or it is on or
                // after the start date; otherwise EndDate becomes null.
                if (StartDate != null && value >= StartDate || StartDate == null)
                    _endDate = value;
                else
                    _endDate = null;

                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        public ReservationFilterModel(Reservation entity = null) : base(entity ?? new Reservation())
        {
            StartDate = null;
            EndDate = null;
        }
    }
}
