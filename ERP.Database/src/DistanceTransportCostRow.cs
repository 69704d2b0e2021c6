/*
 * Defines DistanceTransportCostRow, one line under a DistanceTransportCost header that pairs a
 * vehicle type and a distance with a cost. Every field is written through SetProperty, and the two
 * virtual navigations match the two required id properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace ERP.Database
{
    public class DistanceTransportCostRow : BaseEntity
    {
        private int _id;
        private int _distanceTransportCostId;
        /// <summary>
        /// Both ids are non-nullable, so each row needs a header and a vehicle type; either one
        /// reads 0 until set.
        /// </summary>
        private int _vehicleTypeId;
        /// <summary>
        /// Distance and Cost are plain decimals with no range or sign checks. For example, a row
        /// with Distance 100 and Cost 250 is stored exactly as given.
        /// </summary>
        private decimal _distance;
        private decimal _cost;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        /// <summary>
        /// Only IsDeleted is set here; the numeric values keep their default of 0.
        /// </summary>
        public DistanceTransportCostRow()
        {
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value, nameof(Id)); }
        }

        public int DistanceTransportCostId
        {
            get { return _distanceTransportCostId; }
            set { SetProperty(ref _distanceTransportCostId, value, nameof(DistanceTransportCostId)); }
        }

        public int VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set { SetProperty(ref _vehicleTypeId, value, nameof(VehicleTypeId)); }
        }

        public decimal Distance
        {
            get { return _distance; }
            set { SetProperty(ref _distance, value, nameof(Distance)); }
        }

        public decimal Cost
        {
            get { return _cost; }
            set { SetProperty(ref _cost, value, nameof(Cost)); }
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

        /// <summary>
        /// This is the reverse side of DistanceTransportCost.DistanceTransportCostRows.
        /// </summary>
        public virtual DistanceTransportCost DistanceTransportCost { get; set; }
        /// <summary>
        /// Links to the VehicleType entity, the same type that Destination.VehicleType uses.
        /// </summary>
        public virtual VehicleType VehicleType { get; set; }
    }
}
