/*
 * Holds one monthly budget amount for a cost center, keyed by a required Month and a nullable
 * Year.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The budget of a cost center for one month.
    /// </summary>
    public class CostCenterBudget : BaseEntity
    {
        /// <summary>
        /// Nullable id with no navigation property.
        /// </summary>
        private int? _costCenterId;
        /// <summary>
        /// Nullable amount, so a missing budget and a budget of 0 are distinct values.
        /// </summary>
        private decimal? _budget;
        /// <summary>
        /// Plain int with no range check; a new instance holds 0 here.
        /// </summary>
        private int _month;
        private int? _year;

        public int? CostCenterId
        {
            get { return _costCenterId; }
            set { SetProperty(ref _costCenterId, value); }
        }

        public decimal? Budget
        {
            get { return _budget; }
            set { SetProperty(ref _budget, value); }
        }

        public int Month
        {
            get { return _month; }
            set { SetProperty(ref _month, value); }
        }

        public int? Year
        {
            get { return _year; }
            set { SetProperty(ref _year, value); }
        }
    }
}
