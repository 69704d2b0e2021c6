using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CarrierDriver : BaseEntity
    {
        private int? _carrierId;
        private int? _driverId;

        public int? CarrierId
        {
            get { return _carrierId; }
            set { SetProperty(ref _carrierId, value, nameof(CarrierId)); }
        }

        public int? DriverId
        {
            get { return _driverId; }
            set { SetProperty(ref _driverId, value, nameof(DriverId)); }
        }

        public virtual Carrier Carrier { get; set; }
    }
}
