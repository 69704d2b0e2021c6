/*
 * Ties a product and a quantity to their document by GarbageCollectionId. Values go through
 * SetProperty of BaseEntity, and no navigation properties are declared.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// One product collected as waste, with its quantity and value per unit.
    /// </summary>
    public class GarbageCollectionRow : BaseEntity
    {
        private int _garbageCollectionId;
        private int _productId;
        private decimal _quantity;
        /// <summary>
        /// ValuePerUnit may be null. In C#, multiplying a Quantity of 4 by a null ValuePerUnit
        /// yields null, while a ValuePerUnit of 2.5 would give 10.
        /// </summary>
        private decimal? _valuePerUnit;

        public int GarbageCollectionId
        {
            get { return _garbageCollectionId; }
            set { SetProperty(ref _garbageCollectionId, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public decimal? ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value); }
        }
    }
}
