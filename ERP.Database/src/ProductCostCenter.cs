/*
 * A link row pairing a product id with a cost center id; Product.ProductCostCenters holds these
 * rows.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a product to a cost center.
    /// </summary>
    public class ProductCostCenter : BaseEntity
    {
        private int _costCenterId;
        /// <summary>
        /// Only the cost center has a reference property here. The product is reached through this
        /// id alone.
        /// </summary>
        private int _productId;

        public int CostCenterId
        {
            get { return _costCenterId; }
            set { SetProperty(ref _costCenterId, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public virtual CostCenter CostCenter { get; set; }
    }
}
