using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class City : BaseEntity
    {
        private int? _deliveryDelay;
        private string _name;
        private int? _provinceId;

        public int? DeliveryDelay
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

        public virtual Province Province { get; set; }
    }
}
