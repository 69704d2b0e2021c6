/*
 * Holds one machine's final hourly costs for a single month, split into variable, fixed and
 * amortization parts. The record is keyed by MachineId, Month and Year. Every setter stores
 * through SetProperty, inherited from BaseEntity, rather than writing its field directly.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The final hourly costs of a machine for one month: variable, fixed and amortization.
    /// </summary>
    public class HourlyMachineFinalCost : BaseEntity
    {
        private decimal _amortizationCost;
        private decimal _fixCost;
        /// <summary>
        /// Nullable, so a cost record can exist without a machine. The Machine navigation below is
        /// set separately, and this class does not keep the two in step.
        /// </summary>
        private int? _machineId;
        /// <summary>
        /// Month and Year are plain ints with no range check here, so a value such as Month = 13 or
        /// Year = 0 is stored as given. A new instance starts at 0 for both.
        /// </summary>
        private int _month;
        private decimal _variableCost;
        private int _year;

        public decimal AmortizationCost
        {
            get { return _amortizationCost; }
            set { SetProperty(ref _amortizationCost, value); }
        }

        public decimal FixCost
        {
            get { return _fixCost; }
            set { SetProperty(ref _fixCost, value); }
        }

        public int? MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value); }
        }

        public int Month
        {
            get { return _month; }
            set { SetProperty(ref _month, value); }
        }

        public decimal VariableCost
        {
            get { return _variableCost; }
            set { SetProperty(ref _variableCost, value); }
        }

        public int Year
        {
            get { return _year; }
            set { SetProperty(ref _year, value); }
        }

        public virtual Machine Machine { get; set; }
    }
}
