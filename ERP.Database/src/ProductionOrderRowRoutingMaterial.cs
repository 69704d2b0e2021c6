/*
 * One material line of a production order row routing. It holds the routing and product it links,
 * a decimal quantity and a Base string, with the usual soft-delete and timestamp columns. Both
 * links are required ints, each paired with a navigation reference below.
 */
using System;

namespace ERP.Database
{
    public class ProductionOrderRowRoutingMaterial : BaseEntity
    {
        public ProductionOrderRowRoutingMaterial()
        {
            IsDeleted = false;
        }
        private int _id;
        public override int Id { get { return _id; } set { SetProperty(ref _id, value); } }

        private int _productionOrderRowRoutingId;
        public int ProductionOrderRowRoutingId { get { return _productionOrderRowRoutingId; } set { SetProperty(ref _productionOrderRowRoutingId, value); } }

        private int _productId;
        public int ProductId { get { return _productId; } set { SetProperty(ref _productId, value); } }

        private decimal _quantity;
        /// <summary>
        /// A decimal quantity; zero or negative values are not rejected here.
        /// </summary>
        public decimal Quantity { get { return _quantity; } set { SetProperty(ref _quantity, value); } }

        private string _base;
        /// <summary>
        /// Stored as free text; nothing here restricts it to a fixed set of values.
        /// </summary>
        public string Base { get { return _base; } set { SetProperty(ref _base, value); } }

        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty(ref _isDeleted, value); } }

        private DateTime _createdAt;
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty(ref _createdAt, value); } }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty(ref _updatedAt, value); } }


        public virtual ProductionOrderRowRouting ProductionOrderRowRouting { get; set; }
        public virtual Product Product { get; set; }
    }
}
