/*
 * Holds one ink recipe row: a decimal Percentage linking ProductId to CraftedProductId, plus an
 * Id, a soft-delete flag and timestamps that override BaseEntity members. Every scalar setter
 * passes its backing field and the new value to SetProperty.
 */
using System;

namespace ERP.Database
{
    public class InkRecipe: BaseEntity
    {
        public InkRecipe()
        {
            // The value goes through the overriding property, and so through SetProperty, even
            // though the backing field already defaults to false.
            IsDeleted = false;
        }

        private int _id;
        private decimal _percentage;        
        private int _productId;
        private int _craftedProductId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public override int Id { get { return _id; } set { SetProperty(ref _id, value); } }
        /// <summary>
        /// No range is checked here, so negative values or values above 100 are stored as given.
        /// </summary>
        public decimal Percentage { get { return _percentage; } set { SetProperty(ref _percentage, value); } }
        public int ProductId { get { return _productId; } set { SetProperty(ref _productId, value); } }
        public int CraftedProductId { get { return _craftedProductId; } set { SetProperty(ref _craftedProductId, value); } }
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty(ref _isDeleted, value); } }
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty(ref _createdAt, value); } }
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty(ref _updatedAt, value); } }
        public virtual Product Product { get; set; }
        /// <summary>
        /// Both navigations are plain auto-properties of type Product, and nothing in this class
        /// keeps them in step with ProductId or CraftedProductId.
        /// </summary>
        public virtual Product CreaftedProduct { get; set; }
    }
}
