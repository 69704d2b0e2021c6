/*
 * Join row that links one product group to one product category and backs ProductGroup's
 * many-category collection. Both ids are required ints, each paired with a navigation reference.
 */
using System;

namespace ERP.Database
{
    public class ProductGroupProductCategory : BaseEntity
    {
        public ProductGroupProductCategory()
        {
            // New rows start with IsDeleted false. Nothing here prevents two rows for the same
            // group and category pair.
            IsDeleted = false;
        }

        private int _id;
        public override int Id { get { return _id; } set { SetProperty(ref _id, value); } }

        private int _productGroupId;
        public int ProductGroupId { get { return _productGroupId; } set { SetProperty(ref _productGroupId, value); } }

        private int _productCategoryId;
        public int ProductCategoryId { get { return _productCategoryId; } set { SetProperty(ref _productCategoryId, value); } }

        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty(ref _isDeleted, value); } }

        private DateTime _createdAt;
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty(ref _createdAt, value); } }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty(ref _updatedAt, value); } }

        /// <summary>
        /// Auto-properties, so unlike the id columns they are not written through SetProperty.
        /// </summary>
        public virtual ProductGroup ProductGroup { get; set; }
        public virtual ProductCategory ProductCategory { get; set; }
    }
}
