using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CostCenterBudget : BaseEntity
    {
        private int? _costCenterId;
        private decimal? _budget;
        private int _month;
        private int? _year;

        public int? CostCenterId
        {
            get { return _costCenterId; }
            set { SetProperty(ref _costCenterId, value, nameof(CostCenterId)); }
        }

        public decimal? Budget
        {
            get { return _budget; }
            set { SetProperty(ref _budget, value, nameof(Budget)); }
        }

        public int Month
        {
            get { return _month; }
            set { SetProperty(ref _month, value, nameof(Month)); }
        }

        public int? Year
        {
            get { return _year; }
            set { SetProperty(ref _year, value, nameof(Year)); }
        }
    }
}
