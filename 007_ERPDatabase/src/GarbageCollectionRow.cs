using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class GarbageCollectionRow : BaseEntity
    {
        private int _garbageCollectionId;
        private int _productId;
        private decimal _quantity;
        private decimal? _valuePerUnit;

        public int GarbageCollectionId
        {
            get { return _garbageCollectionId; }
            set { SetProperty(ref _garbageCollectionId, value, nameof(GarbageCollectionId)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public decimal? ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value, nameof(ValuePerUnit)); }
        }
    }
}
