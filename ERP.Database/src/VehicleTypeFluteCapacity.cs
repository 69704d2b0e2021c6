using System;

namespace ERP.Database
{
    /// <summary>
    /// The square metres of a flute that a vehicle type carries.
    /// </summary>
    public class VehicleTypeFluteCapacity : BaseEntity
    {
        private decimal _availableM2;
        private int? _fluteId;

        public decimal AvailableM2
        {
            get { return _availableM2; }
            set { SetProperty(ref _availableM2, value); }
        }

        public int? FluteId
        {
            get { return _fluteId; }
            set { SetProperty(ref _fluteId, value); }
        }
    }
}
