/*
 * Stores a transport cost for a flute, optionally specific to one customer, together with a table
 * of distance-based costs held as FluteTransportCostDistance rows. Scalars go through the
 * inherited SetProperty. The distance rows point back here through FluteTransportCostId.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class FluteTransportCost : BaseEntity
    {
        /// <summary>
        /// The distance table starts empty, so a new record has no distance rows.
        /// </summary>
        public FluteTransportCost()
        {
            IsDeleted = false;
            FluteTransportCostDistances = new ObservableCollection<FluteTransportCostDistance>();
        }

        #region Properties
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private int _fluteId;
        public int FluteId
        {
            get { return _fluteId; }
            set { SetProperty(ref _fluteId, value); }
        }

        /// <summary>
        /// Kept alongside the distance rows, and no code here chooses between this figure and the
        /// Cost of a row.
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

        /// <summary>
        /// Null leaves the record without a customer, and nothing here prevents duplicate pairs of
        /// flute and customer.
        /// </summary>
        private int? _customerId;
        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }
        #endregion
        #region Navigation Properties

        public virtual FluteDefinition FluteDefinition { get; set; }
        public virtual Customer Customer { get; set; }
        public virtual ObservableCollection<FluteTransportCostDistance> FluteTransportCostDistances { get; set; }

        #endregion
    }
}
