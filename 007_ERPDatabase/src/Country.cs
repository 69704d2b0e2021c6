using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Country : BaseEntity
    {
        private string _code;
        private decimal? _deliveryDelay;
        private string _isoCode;
        private string _name;
        private string _phonePrefix;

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

        public string IsoCode
        {
            get { return _isoCode; }
            set { SetProperty(ref _isoCode, value, nameof(IsoCode)); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public string PhonePrefix
        {
            get { return _phonePrefix; }
            set { SetProperty(ref _phonePrefix, value, nameof(PhonePrefix)); }
        }
    }
}
