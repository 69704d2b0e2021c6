/*
 * Holds two discount values that one supplier gives on one product category. It stores only ids
 * and has no reference properties, and its setters go through SetProperty from BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The discounts a supplier gives on a product category.
    /// </summary>
    public class ProductCategoryDiscount : BaseEntity
    {
        /// <summary>
        /// The discounts are non-nullable decimals, so an unset discount reads 0m. Nothing here
        /// checks their range or how the two combine.
        /// </summary>
        private decimal _discount1;
        private decimal _discount2;
        /// <summary>
        /// Both ids are plain ints, so a new row reads 0 for each until it is set.
        /// </summary>
        private int _productCategoryId;
        private int _supplierId;

        public decimal Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value); }
        }

        public decimal Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value); }
        }

        public int ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }
    }
}
