/*
 * One line of a flute recipe, giving a product and its quantity per square metre, attached to its
 * recipe by FluteRecipeId. Values are written through the inherited SetProperty.
 */
using System;

namespace ERP.Database
{
    public class FluteRecipeRow : BaseEntity
    {
        public FluteRecipeRow()
        {
            IsDeleted = false;
        }

        #region Properties
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private int _fluteRecipeId;
        public int FluteRecipeId
        {
            get { return _fluteRecipeId; }
            set { SetProperty(ref _fluteRecipeId, value); }
        }

        /// <summary>
        /// Both keys are plain ints, so a new row holds 0 for each until they are assigned.
        /// </summary>
        private int _productId;
        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        /// <summary>
        /// A decimal per-square-metre figure kept as entered. No scaling by area happens in this
        /// class, and zero or negative values are not rejected.
        /// </summary>
        private decimal _quantityPerM2;
        public decimal QuantityPerM2
        {
            get { return _quantityPerM2; }
            set { SetProperty(ref _quantityPerM2, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }
        #endregion
        #region Navigation Properties

        public virtual FluteRecipe FluteRecipe { get; set; }
        public virtual Product Product { get; set; }

        #endregion
    }
}
