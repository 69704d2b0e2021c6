/*
 * Stores a budget amount for one product group for a year, optionally narrowed to a month. It has
 * the soft-delete and timestamp columns shared by BaseEntity types. ProductGroupId and the
 * ProductGroup reference describe the same parent.
 */
using System;

namespace ERP.Database
{
    public class ProductGroupBudget : BaseEntity
    {
        public ProductGroupBudget()
        {
            IsDeleted = false;
        }
        private int _id;
        public override int Id { get { return _id; } set { SetProperty(ref _id, value); } }

        private int _productGroupId;
        public int ProductGroupId { get { return _productGroupId; } set { SetProperty(ref _productGroupId, value); } }

        private int _year;
        public int Year { get { return _year; } set { SetProperty(ref _year, value); } }

        private int? _month;
        /// <summary>
        /// Nullable, so a row may carry a Year with no month. Nothing here limits Month to 1–12 or
        /// checks Year.
        /// </summary>
        public int? Month { get { return _month; } set { SetProperty(ref _month, value); } }

        private decimal _budget;
        /// <summary>
        /// Decimal avoids binary rounding of the amount; negative amounts are not rejected here.
        /// </summary>
        public decimal Budget { get { return _budget; } set { SetProperty(ref _budget, value); } }

        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty(ref _isDeleted, value); } }

        private DateTime _createdAt;
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty(ref _createdAt, value); } }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty(ref _updatedAt, value); } }

        public virtual ProductGroup ProductGroup { get; set; }
    }
}
