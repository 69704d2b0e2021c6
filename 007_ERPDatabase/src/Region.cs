using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Region : BaseEntity
    {
        private string _code;
        private int? _countryId;
        private decimal? _deliveryDelay;
        private string _name;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public int? CountryId
        {
            get { return _countryId; }
            set { SetProperty(ref _countryId, value, nameof(CountryId)); }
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

        public virtual Country Country { get; set; }
    }
}
