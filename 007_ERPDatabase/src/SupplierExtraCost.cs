using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class SupplierExtraCost : BaseEntity
    {
        private int? _customerId;
        private int? _destinationId;
        private int _productId;
        private decimal? _price;

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value, nameof(CustomerId)); }
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value, nameof(DestinationId)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public decimal? Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value, nameof(Price)); }
        }
    }
}
