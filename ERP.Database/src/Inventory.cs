/*
 * Represents one stock count, scoped by an optional deposit, location, customer, product and
 * production order row. A count is started by one user at a given time and holds the pallet reads
 * gathered during it. The reads collection is created in the constructor, so reads can be added to
 * a new count at once. Scalar setters store through SetProperty from BaseEntity.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A stock count in a deposit or location, with its reads.
    /// </summary>
    public class Inventory : BaseEntity
    {
        /// <summary>
        /// Status is a raw int and IsClosed is a separate bool. Nothing in this class ties one to
        /// the other or limits Status to a fixed set of values.
        /// </summary>
        private int _status;
        private int? _depositLocationId;
        private bool _isClosed;
        private int? _customerId;
        /// <summary>
        /// Non-nullable, so a new count holds DateTime.MinValue until its time is set.
        /// </summary>
        private DateTime _dateTime;
        private int? _depositId;
        private bool _isModeLoad;
        private int? _productId;
        private int? _productionOrderRowId;
        /// <summary>
        /// StartingUserId is the only required reference: a non-nullable int that is 0 on a new
        /// instance until it is assigned.
        /// </summary>
        private int _startingUserId;

        public int Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value); }
        }

        public int? DepositLocationId
        {
            get { return _depositLocationId; }
            set { SetProperty(ref _depositLocationId, value); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public DateTime DateTime
        {
            get { return _dateTime; }
            set { SetProperty(ref _dateTime, value); }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        public bool IsModeLoad
        {
            get { return _isModeLoad; }
            set { SetProperty(ref _isModeLoad, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { SetProperty(ref _productionOrderRowId, value); }
        }

        public int StartingUserId
        {
            get { return _startingUserId; }
            set { SetProperty(ref _startingUserId, value); }
        }

        public Inventory()
        {
            InventoryReads = new ObservableCollection<InventoryRead>();
        }

        public virtual ObservableCollection<InventoryRead> InventoryReads { get; set; }
    }
}
