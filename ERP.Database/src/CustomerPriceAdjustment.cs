/*
 * Holds a percentage adjustment that applies to one customer for one product category, plus an
 * optional commission adjustment. The properties write their fields through the inherited
 * SetProperty, and Customer and ProductCategory are exposed as virtual navigations.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    public class CustomerPriceAdjustment : BaseEntity
    {
        private int _id;
        private int _customerId;
        private int _productCategoryId;
        private decimal _adjustmentPercentage;
        private decimal? _commissionAdjustmentPercentage;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public CustomerPriceAdjustment()
        {
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        /// <summary>
        /// Unlike in CustomerMarkUp, the category id here is non-nullable, so each adjustment row
        /// names exactly one category.
        /// </summary>
        public int ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value); }
        }

        /// <summary>
        /// This is a non-nullable decimal, so a row always has an adjustment; when none has been
        /// set it reads as 0.
        /// </summary>
        public decimal AdjustmentPercentage
        {
            get { return _adjustmentPercentage; }
            set { SetProperty(ref _adjustmentPercentage, value); }
        }

        /// <summary>
        /// This is nullable, so a commission adjustment that was never set stays null and is kept
        /// distinct from an explicit 0.
        /// </summary>
        public decimal? CommissionAdjustmentPercentage
        {
            get { return _commissionAdjustmentPercentage; }
            set { SetProperty(ref _commissionAdjustmentPercentage, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public virtual Customer Customer { get; set; }
        public virtual ProductCategory ProductCategory { get; set; }
    }
}
