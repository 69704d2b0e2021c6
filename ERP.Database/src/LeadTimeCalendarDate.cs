using System;

namespace ERP.Database
{
    /// <summary>
    /// A date of the lead time calendar, and whether it is a holiday.
    /// </summary>
    public class LeadTimeCalendarDate : BaseEntity
    {
        private DateTime _date;
        private bool _isHoliday;

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public bool IsHoliday
        {
            get { return _isHoliday; }
            set { SetProperty(ref _isHoliday, value); }
        }
    }
}
