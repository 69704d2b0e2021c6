/*
 * Holds one budget figure for a product category in one month. Its setters go through SetProperty
 * from BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The budget of a product category for one month.
    /// </summary>
    public class ProductCategoryBudget : BaseEntity
    {
        private int? _productCategoryId;
        /// <summary>
        /// Null means no budget was given, which is distinct from a budget of 0.
        /// </summary>
        private decimal? _budget;
        /// <summary>
        /// A plain int with no range check, so a new row reads 0. Because Year is nullable, a row
        /// can carry a month without a year.
        /// </summary>
        private int _month;
        private int? _year;

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value); }
        }

        public decimal? Budget
        {
            get { return _budget; }
            set { SetProperty(ref _budget, value); }
        }

        public int Month
        {
            get { return _month; }
            set { SetProperty(ref _month, value); }
        }

        public int? Year
        {
            get { return _year; }
            set { SetProperty(ref _year, value); }
        }
    }
}
