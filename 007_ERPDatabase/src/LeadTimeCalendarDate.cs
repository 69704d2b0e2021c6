using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class LeadTimeCalendarDate : BaseEntity
    {
        private DateTime _date;
        private bool _isHoliday;

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value, nameof(Date)); }
        }

        public bool IsHoliday
        {
            get { return _isHoliday; }
            set { SetProperty(ref _isHoliday, value, nameof(IsHoliday)); }
        }
    }
}
