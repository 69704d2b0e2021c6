/*
 * Stores one city's data, with province and vehicle type each linked both by a nullable id and by
 * a navigation property.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A city with its province, code, delivery delay, distance and vehicle type.
    /// </summary>
    public class City : BaseEntity
    {
        /// <summary>
        /// Nullable decimal, so fractional delays are allowed, and null and 0 are distinct values.
        /// </summary>
        private decimal? _deliveryDelay;
        private string _name;
        private int? _provinceId;
        /// <summary>
        /// Free text kept apart from Name; nothing here checks that it is unique or well formed.
        /// </summary>
        private string _code;
        private int? _vehicleTypeId;
        /// <summary>
        /// Nullable decimal with no unit stored alongside it.
        /// </summary>
        private decimal? _distance;

        public decimal? DeliveryDelay
        {
            get { return _deliveryDelay; }
            set { SetProperty(ref _deliveryDelay, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public int? ProvinceId
        {
            get { return _provinceId; }
            set { SetProperty(ref _provinceId, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public int? VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set { SetProperty(ref _vehicleTypeId, value); }
        }

        public decimal? Distance
        {
            get { return _distance; }
            set { SetProperty(ref _distance, value); }
        }

        /// <summary>
        /// Navigation objects for ProvinceId and VehicleTypeId. Setting the id does not update the
        /// object here, and setting the object does not update the id.
        /// </summary>
        public virtual Province Province { get; set; }
        public virtual VehicleType VehicleType { get; set; }
    }
}
