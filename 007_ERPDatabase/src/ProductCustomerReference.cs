using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ProductCustomerReference : BaseEntity
    {
        private int _customerId;
        private int? _productId;
        private string _reference;

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value, nameof(CustomerId)); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public string Reference
        {
            get { return _reference; }
            set { SetProperty(ref _reference, value, nameof(Reference)); }
        }

        public virtual Product Product { get; set; }
        public virtual Customer Customer { get; set; }
    }
}
