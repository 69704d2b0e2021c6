using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Province : BaseEntity
    {
        private string _code;
        private decimal? _deliveryDelay;
        private string _name;
        private int? _regionId;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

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

        public int? RegionId
        {
            get { return _regionId; }
            set { SetProperty(ref _regionId, value, nameof(RegionId)); }
        }

        public virtual Region Region { get; set; }
    }
}
