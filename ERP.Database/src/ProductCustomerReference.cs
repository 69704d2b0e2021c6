/*
 * Stores the reference text a customer uses for a product, with both ids and virtual references to
 * both records.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A customer's own reference for a product.
    /// </summary>
    public class ProductCustomerReference : BaseEntity
    {
        /// <summary>
        /// CustomerId is a plain int, so it reads 0 until set. ProductId is nullable, so a row can
        /// exist without a product. Product.ProductCustomerReferences collects these rows.
        /// </summary>
        private int _customerId;
        private int? _productId;
        private string _reference;

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        /// <summary>
        /// Free text with no format or uniqueness check in this class.
        /// </summary>
        public string Reference
        {
            get { return _reference; }
            set { SetProperty(ref _reference, value); }
        }

        public virtual Product Product { get; set; }
        public virtual Customer Customer { get; set; }
    }
}
