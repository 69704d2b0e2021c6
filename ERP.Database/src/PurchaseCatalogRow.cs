/*
 * Stores one quantity tier of a purchase catalog with its unit price, an exchanged unit price and
 * two discount figures. PurchaseCatalogId ties the tier to its parent, whose PurchaseCatalogRows
 * collection holds it.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// One quantity step of a purchase price list, with its price and discounts.
    /// </summary>
    public class PurchaseCatalogRow : BaseEntity
    {
        /// <summary>
        /// Both discounts are plain decimals that default to zero and are stored independently of
        /// each other.
        /// </summary>
        private decimal _discount1;
        private decimal _discount2;
        /// <summary>
        /// Nullable, like ValuePerUnit, so an unset price reads as null rather than zero; the two
        /// prices are set separately, and neither is computed from the other in this class.
        /// </summary>
        private decimal? _exchangedValuePerUnit;
        private int _purchaseCatalogId;
        /// <summary>
        /// Whole-number quantity for this tier; it defaults to zero.
        /// </summary>
        private int _quantity;
        private decimal? _valuePerUnit;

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

        public decimal? ExchangedValuePerUnit
        {
            get { return _exchangedValuePerUnit; }
            set { SetProperty(ref _exchangedValuePerUnit, value); }
        }

        public int PurchaseCatalogId
        {
            get { return _purchaseCatalogId; }
            set { SetProperty(ref _purchaseCatalogId, value); }
        }

        public int Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public decimal? ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value); }
        }

        public virtual PurchaseCatalog PurchaseCatalog { get; set; }
    }
}
