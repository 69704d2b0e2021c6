/*
 * One row of a transport cost table, pairing a distance with a cost and linked to its
 * FluteTransportCost through FluteTransportCostId.
 */
using System;

namespace ERP.Database
{
    public class FluteTransportCostDistance : BaseEntity
    {
        public FluteTransportCostDistance()
        {
            IsDeleted = false;
        }

        #region Properties
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private int _fluteTransportCostId;
        public int FluteTransportCostId
        {
            get { return _fluteTransportCostId; }
            set { SetProperty(ref _fluteTransportCostId, value); }
        }

        /// <summary>
        /// Rows are neither sorted nor checked for repeated distances here. Rows at 100 and 50 stay
        /// in whatever order they were added to the parent collection.
        /// </summary>
        private decimal _distance;
        public decimal Distance
        {
            get { return _distance; }
            set { SetProperty(ref _distance, value); }
        }

        /// <summary>
        /// A decimal stored as given, independent of the parent's own Cost.
        /// </summary>
        private decimal _cost;
        public decimal Cost
        {
            get { return _cost; }
            set { SetProperty(ref _cost, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }
        #endregion
        #region Navigation Properties

        public virtual FluteTransportCost FluteTransportCost { get; set; }

        #endregion
    }
}
