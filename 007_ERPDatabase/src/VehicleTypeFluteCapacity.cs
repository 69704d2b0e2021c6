using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class VehicleTypeFluteCapacity : BaseEntity
    {
        private string _availableM2;
        private int? _fluteId;

        public string AvailableM2
        {
            get { return _availableM2; }
            set { SetProperty(ref _availableM2, value, nameof(AvailableM2)); }
        }

        public int? FluteId
        {
            get { return _fluteId; }
            set { SetProperty(ref _fluteId, value, nameof(FluteId)); }
        }
    }
}
