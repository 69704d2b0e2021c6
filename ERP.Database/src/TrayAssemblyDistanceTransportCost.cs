/*
 * Stores one tray transport cost for a supplier and tool family, with a destination id and a
 * distance that are both nullable. SupplierId and ToolFamilyId are required ints, Cost starts at
 * 0, and each id has a separately set object property.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The transport cost of trays from a supplier to a destination by distance and tool family.
    /// </summary>
    public class TrayAssemblyDistanceTransportCost : BaseEntity
    {
        private decimal _cost;
        private int? _destinationId;
        /// <summary>
        /// Distance is a nullable decimal, so fractional values such as 12.5 are kept. Nothing here
        /// checks it against DestinationId.
        /// </summary>
        private decimal? _distance;
        private int _supplierId;
        private int _toolFamilyId;

        public decimal Cost
        {
            get { return _cost; }
            set { SetProperty(ref _cost, value); }
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value); }
        }

        public decimal? Distance
        {
            get { return _distance; }
            set { SetProperty(ref _distance, value); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public int ToolFamilyId
        {
            get { return _toolFamilyId; }
            set { SetProperty(ref _toolFamilyId, value); }
        }

        public virtual Destination Destination { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual ToolFamily ToolFamily { get; set; }
    }
}
