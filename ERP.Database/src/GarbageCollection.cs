/*
 * Holds a collection document's header and its rows. Scalar values go through SetProperty of
 * BaseEntity, and the row list is created in the constructor so a new document starts with an
 * empty, non-null list. Related parties and places are reached through nullable ids and matching
 * virtual navigation properties, which nothing here keeps in step.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A waste collection document: date, number, status, carrier, customer and supplier, with its rows.
    /// </summary>
    public class GarbageCollection : BaseEntity
    {
        private int? _carrierId;
        private int? _customerId;
        /// <summary>
        /// DepositId and Status are the only non-nullable ints, so both read 0 on a new document.
        /// DepositId has no navigation property.
        /// </summary>
        private int _depositId;
        private int? _destinationId;
        /// <summary>
        /// DocumentDate and EffectiveDate are separate values, each DateTime.MinValue until set. No
        /// order between them is checked here.
        /// </summary>
        private DateTime _documentDate;
        private string _documentNumber;
        private DateTime _effectiveDate;
        private int? _plantId;
        /// <summary>
        /// Status is a bare int with no range check in this class.
        /// </summary>
        private int _status;
        private int? _supplierId;
        private int? _transportTypeId;
        /// <summary>
        /// VehicleTypeId has no navigation property here, unlike TransportTypeId.
        /// </summary>
        private int? _vehicleTypeId;

        public GarbageCollection()
        {
            GarbageCollectionRows = new ObservableCollection<GarbageCollectionRow>();
        }

        public int? CarrierId
        {
            get { return _carrierId; }
            set { SetProperty(ref _carrierId, value); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public int DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value); }
        }

        public DateTime DocumentDate
        {
            get { return _documentDate; }
            set { SetProperty(ref _documentDate, value); }
        }

        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { SetProperty(ref _documentNumber, value); }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value); }
        }

        public int? PlantId
        {
            get { return _plantId; }
            set { SetProperty(ref _plantId, value); }
        }

        public int Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public int? TransportTypeId
        {
            get { return _transportTypeId; }
            set { SetProperty(ref _transportTypeId, value); }
        }

        public int? VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set { SetProperty(ref _vehicleTypeId, value); }
        }

        public virtual Carrier Carrier { get; set; }
        public virtual Customer Customer { get; set; }
        public virtual Destination Destination { get; set; }
        /// <summary>
        /// Each row refers back to its document through its own GarbageCollectionId. Adding a row
        /// to this list does not set that id in this class.
        /// </summary>
        public virtual ObservableCollection<GarbageCollectionRow> GarbageCollectionRows { get; set; }
        public virtual Plant Plant { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual TransportType TransportType { get; set; }
    }
}
