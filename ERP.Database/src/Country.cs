/*
 * Stores a country's codes, name, phone prefix and delivery delay as independent values with no
 * links to other entities.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A country with its ISO code, phone prefix and delivery delay.
    /// </summary>
    public class Country : BaseEntity
    {
        /// <summary>
        /// Code and IsoCode are two separate strings; nothing here derives one from the other or
        /// checks either.
        /// </summary>
        private string _code;
        /// <summary>
        /// Nullable decimal, so null and 0 are distinct values.
        /// </summary>
        private decimal? _deliveryDelay;
        private string _isoCode;
        private string _name;
        /// <summary>
        /// Held as text, so leading symbols or zeros stay as entered.
        /// </summary>
        private string _phonePrefix;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public decimal? DeliveryDelay
        {
            get { return _deliveryDelay; }
            set { SetProperty(ref _deliveryDelay, value); }
        }

        public string IsoCode
        {
            get { return _isoCode; }
            set { SetProperty(ref _isoCode, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string PhonePrefix
        {
            get { return _phonePrefix; }
            set { SetProperty(ref _phonePrefix, value); }
        }
    }
}
