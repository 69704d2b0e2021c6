/*
 * Holds one extra price of a supplier for a product, optionally tied to a customer and a
 * destination, with each value assigned through SetProperty of BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// An extra cost of a supplier for a product, customer and destination.
    /// </summary>
    public class SupplierExtraCost : BaseEntity
    {
        /// <summary>
        /// Customer and destination are nullable and may each be left empty, while ProductId is a
        /// plain int that reads 0 until set.
        /// </summary>
        private int? _customerId;
        private int? _destinationId;
        private int _productId;
        private decimal? _price;

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public decimal? Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }
    }
}
