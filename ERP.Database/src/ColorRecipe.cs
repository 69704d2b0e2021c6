/*
 * Links two products by id, BaseProductId and ProductId, with a decimal Percentage. No navigation
 * properties are declared, so both products are reached only by id.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// One component of a colour: the base product and its percentage.
    /// </summary>
    public class ColorRecipe : BaseEntity
    {
        private int _baseProductId;
        /// <summary>
        /// Stored as given; nothing here checks its range or that the percentages of one recipe add
        /// up to any total.
        /// </summary>
        private decimal _percentage;
        private int _productId;

        public int BaseProductId
        {
            get { return _baseProductId; }
            set { SetProperty(ref _baseProductId, value); }
        }

        public decimal Percentage
        {
            get { return _percentage; }
            set { SetProperty(ref _percentage, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }
    }
}
