/*
 * Stores a region's code, name, optional country and optional delivery delay, with each setter
 * routed through BaseEntity's SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A region with its country and delivery delay.
    /// </summary>
    public class Region : BaseEntity
    {
        private string _code;
        private int? _countryId;
        /// <summary>
        /// Nullable, so a region can have no delay at all, which differs from a delay of 0.
        /// </summary>
        private decimal? _deliveryDelay;
        private string _name;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public int? CountryId
        {
            get { return _countryId; }
            set { SetProperty(ref _countryId, value); }
        }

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

        /// <summary>
        /// Navigation for CountryId. It is declared virtual so a derived type can override it, and
        /// it is set independently of the id.
        /// </summary>
        public virtual Country Country { get; set; }
    }
}
