using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PurchaseCatalogRow : BaseEntity
    {
        private decimal _discount1;
        private decimal _discount2;
        private decimal? _exchangedValuePerUnit;
        private int _purchaseCatalogId;
        private int _quantity;
        private decimal? _valuePerUnit;

        public decimal Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value, nameof(Discount1)); }
        }

        public decimal Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value, nameof(Discount2)); }
        }

        public decimal? ExchangedValuePerUnit
        {
            get { return _exchangedValuePerUnit; }
            set { SetProperty(ref _exchangedValuePerUnit, value, nameof(ExchangedValuePerUnit)); }
        }

        public int PurchaseCatalogId
        {
            get { return _purchaseCatalogId; }
            set { SetProperty(ref _purchaseCatalogId, value, nameof(PurchaseCatalogId)); }
        }

        public int Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public decimal? ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value, nameof(ValuePerUnit)); }
        }

        public virtual PurchaseCatalog PurchaseCatalog { get; set; }
    }
}
