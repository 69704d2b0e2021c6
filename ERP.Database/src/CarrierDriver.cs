/*
 * Links one carrier to one driver through two nullable ids, so a row can exist with either side
 * unset. The Carrier and Driver navigations are held separately and are not filled from the ids
 * here.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a carrier to one of its drivers.
    /// </summary>
    public class CarrierDriver : BaseEntity
    {
        private int? _carrierId;
        private int? _driverId;

        public int? CarrierId
        {
            get { return _carrierId; }
            set { SetProperty(ref _carrierId, value); }
        }

        public int? DriverId
        {
            get { return _driverId; }
            set { SetProperty(ref _driverId, value); }
        }

        public virtual Carrier Carrier { get; set; }
        public virtual Driver Driver { get; set; }
    }
}
