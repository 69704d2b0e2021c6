/*
 * Describes a province by code and name, with an optional region and an optional delivery delay;
 * each setter hands its backing field to the inherited SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A province with its region and delivery delay.
    /// </summary>
    public class Province : BaseEntity
    {
        private string _code;
        /// <summary>
        /// Nullable decimal, so a province can have no delay at all, which differs from a delay of
        /// zero; fractional values are allowed.
        /// </summary>
        private decimal? _deliveryDelay;
        private string _name;
        /// <summary>
        /// Null leaves the province outside any region; Region is the navigation object for the
        /// same key.
        /// </summary>
        private int? _regionId;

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

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public int? RegionId
        {
            get { return _regionId; }
            set { SetProperty(ref _regionId, value); }
        }

        public virtual Region Region { get; set; }
    }
}
