using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ProductCategoryBudget : BaseEntity
    {
        private int? _productCategoryId;
        private decimal? _budget;
        private int _month;
        private int? _year;

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value, nameof(ProductCategoryId)); }
        }

        public decimal? Budget
        {
            get { return _budget; }
            set { SetProperty(ref _budget, value, nameof(Budget)); }
        }

        public int Month
        {
            get { return _month; }
            set { SetProperty(ref _month, value, nameof(Month)); }
        }

        public int? Year
        {
            get { return _year; }
            set { SetProperty(ref _year, value, nameof(Year)); }
        }
    }
}
