/*
 * Records one extra cost adjustment applied to a trip, numbered within the trip by Sequence and
 * carrying an optional decimal Value. The fields are written through SetProperty from BaseEntity,
 * and the base Id, IsDeleted and timestamps are overridden.
 */
namespace ERP.Database
{
    using System;
    
    public partial class TripExtraCostAdjustment : BaseEntity
    {

        private int _id;
        private int _tripId;
        private int _sequence;
        private int _adjustmentId;
        /// <summary>
        /// Nullable, so a trip adjustment can exist with no amount. Code reading it has to handle
        /// null rather than assume 0.
        /// </summary>
        private Nullable<decimal> _value;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;
    
        public TripExtraCostAdjustment()
        {
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int TripId
        {
            get { return _tripId; }
            set { SetProperty(ref _tripId, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public int AdjustmentId
        {
            get { return _adjustmentId; }
            set { SetProperty(ref _adjustmentId, value); }
        }

        public Nullable<decimal> Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override System.DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override System.DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        /// <summary>
        /// Both navigations start null, because the constructor only resets IsDeleted, which
        /// already defaults to false in its field.
        /// </summary>
        public virtual TransportCostAdjustment TransportCostAdjustment { get; set; }
    
        public virtual Trip Trip { get; set; }

    }
}
