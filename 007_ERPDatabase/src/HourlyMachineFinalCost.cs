using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class HourlyMachineFinalCost : BaseEntity
    {
        private decimal _amortizationCost;
        private decimal _fixCost;
        private int? _machineId;
        private int _month;
        private decimal _variableCost;
        private int _year;

        public decimal AmortizationCost
        {
            get { return _amortizationCost; }
            set { SetProperty(ref _amortizationCost, value, nameof(AmortizationCost)); }
        }

        public decimal FixCost
        {
            get { return _fixCost; }
            set { SetProperty(ref _fixCost, value, nameof(FixCost)); }
        }

        public int? MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value, nameof(MachineId)); }
        }

        public int Month
        {
            get { return _month; }
            set { SetProperty(ref _month, value, nameof(Month)); }
        }

        public decimal VariableCost
        {
            get { return _variableCost; }
            set { SetProperty(ref _variableCost, value, nameof(VariableCost)); }
        }

        public int Year
        {
            get { return _year; }
            set { SetProperty(ref _year, value, nameof(Year)); }
        }

        public virtual Machine Machine { get; set; }
    }
}
