using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class City : BaseEntity
    {
        private decimal? _deliveryDelay;
        private string _name;
        private int? _provinceId;
        private string _code;
        private int? _vehicleTypeId;
        private decimal? _distance;

        public decimal? DeliveryDelay
        {
            get { return _deliveryDelay; }
            set { SetProperty(ref _deliveryDelay, value, nameof(DeliveryDelay)); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public int? ProvinceId
        {
            get { return _provinceId; }
            set { SetProperty(ref _provinceId, value, nameof(ProvinceId)); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public int? VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set { SetProperty(ref _vehicleTypeId, value, nameof(VehicleTypeId)); }
        }

        public decimal? Distance
        {
            get { return _distance; }
            set { SetProperty(ref _distance, value, nameof(Distance)); }
        }

        public virtual Province Province { get; set; }
        public virtual VehicleType VehicleType { get; set; }
    }
}
