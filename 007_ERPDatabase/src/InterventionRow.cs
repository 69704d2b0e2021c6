using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class InterventionRow : BaseEntity
    {
        private int? _productId;
        private decimal _quantity;
        private int? _purchaseContractRowId;
        private int? _purchaseOrderRowId;
        private decimal? _valuePerUnit;

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public int? PurchaseContractRowId
        {
            get { return _purchaseContractRowId; }
            set { SetProperty(ref _purchaseContractRowId, value, nameof(PurchaseContractRowId)); }
        }

        public int? PurchaseOrderRowId
        {
            get { return _purchaseOrderRowId; }
            set { SetProperty(ref _purchaseOrderRowId, value, nameof(PurchaseOrderRowId)); }
        }

        public decimal? ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value, nameof(ValuePerUnit)); }
        }

        public virtual Product Product { get; set; }
        public virtual ContractRow PurchaseContractRow { get; set; }
        public virtual PurchaseOrderRow PurchaseOrderRow { get; set; }
    }
}
