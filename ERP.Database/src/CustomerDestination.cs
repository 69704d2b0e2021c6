/*
 * Links a customer to a destination and can also name a city; IsDefault marks one such link. It
 * follows the same field-plus-SetProperty pattern as the other customer entities and exposes
 * Destination, Customer and City as virtual navigations.
 */
using System;

namespace ERP.Database
{
    public class CustomerDestination : BaseEntity
    {
        private int _id;
        private int _customerId;
        private int _destinationId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private bool _isDefault;
        private int? _cityId;

        /// <summary>
        /// A new link starts with IsDeleted false; IsDefault is left at the bool default of false.
        /// </summary>
        public CustomerDestination()
        {
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public int DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        /// <summary>
        /// The flag is stored on each row separately, and this class never compares it with the
        /// customer's other destination rows.
        /// </summary>
        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }

        /// <summary>
        /// This id is nullable, so a link may name no city at all. Unlike most setters here, it
        /// passes the property name to SetProperty explicitly through nameof.
        /// </summary>
        public int? CityId
        {
            get { return _cityId; }
            set { SetProperty(ref _cityId, value, nameof(CityId)); }
        }

        public virtual Destination Destination { get; set; }
        public virtual Customer Customer { get; set; }
        public virtual City City { get; set; }
    }
}
