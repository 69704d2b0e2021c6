/*
 * Defines the Distance entity, which records a distance in kilometres for a customer and a
 * supplier, optionally narrowed to one destination. It stores its values in fields set through
 * SetProperty and exposes virtual navigations to Customer, Destination and Supplier that match the
 * id properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace ERP.Database
{
    public class Distance : BaseEntity
    {
        private int _id;
        /// <summary>
        /// CustomerId and SupplierId are non-nullable ints, so both links are required and read 0
        /// until set. DestinationId alone may be null.
        /// </summary>
        private int _customerId;
        /// <summary>
        /// When this is null the row belongs to no particular destination, and its Destination
        /// navigation stays null.
        /// </summary>
        private int? _destinationId;
        private int _supplierId;
        /// <summary>
        /// Non-nullable decimal, so a row always has a distance; an unset row reports 0 km.
        /// </summary>
        private decimal _distanceKm;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        /// <summary>
        /// Only the soft-delete flag gets an explicit value; every id and DistanceKm keep their
        /// type defaults.
        /// </summary>
        public Distance()
        {
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value, nameof(Id)); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value, nameof(CustomerId)); }
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value, nameof(DestinationId)); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }

        public decimal DistanceKm
        {
            get { return _distanceKm; }
            set { SetProperty(ref _distanceKm, value, nameof(DistanceKm)); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value, nameof(IsDeleted)); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value, nameof(CreatedAt)); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value, nameof(UpdatedAt)); }
        }

        public virtual Customer Customer { get; set; }
        /// <summary>
        /// This Destination navigation is the reverse side of Destination.Distances.
        /// </summary>
        public virtual Destination Destination { get; set; }
        public virtual Supplier Supplier { get; set; }
    }
}
