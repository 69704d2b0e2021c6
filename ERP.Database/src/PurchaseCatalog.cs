/*
 * Holds a supplier price list that is valid between two dates, priced in one currency at a stored
 * exchange rate, and aimed at a product, a subcontractor work or a stereo definition catalog
 * through three optional keys. The quantity steps are kept in PurchaseCatalogRows, and each row
 * points back through its PurchaseCatalogId. Scalar setters go through the inherited SetProperty,
 * while the navigation properties are plain auto-properties.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A supplier's price list for a product or work: validity, currency and unit, with quantity rows.
    /// </summary>
    public class PurchaseCatalog : BaseEntity
    {
        private int _currencyId;
        /// <summary>
        /// The two validity dates are independent properties, and both start at DateTime.MinValue
        /// on a new catalog until they are set.
        /// </summary>
        private DateTime _effectiveDate;
        /// <summary>
        /// Kept next to CurrencyId so the catalog carries its own rate; a new catalog starts with a
        /// rate of zero.
        /// </summary>
        private decimal _exchangeRateValue;
        private DateTime _expirationDate;
        /// <summary>
        /// Nullable, so a catalog may have no measure unit; MeasureUnit is the navigation object
        /// for this key.
        /// </summary>
        private int? _measureUnitId;
        /// <summary>
        /// Non-nullable int, so an unset minimum reads as zero.
        /// </summary>
        private int _minimumAmount;
        private int? _productId;
        /// <summary>
        /// This is the only one of the three optional target keys with no navigation property here,
        /// so it is reached by id alone.
        /// </summary>
        private int? _stereoDefinitionCatalogId;
        private int? _subcontractorWorkId;
        private int _supplierId;

        /// <summary>
        /// Starts the row collection empty so callers can add rows right away; the setter is
        /// public, so the collection can still be replaced later.
        /// </summary>
        public PurchaseCatalog()
        {
            PurchaseCatalogRows = new ObservableCollection<PurchaseCatalogRow>();
        }

        public int CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value); }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value); }
        }

        public decimal ExchangeRateValue
        {
            get { return _exchangeRateValue; }
            set { SetProperty(ref _exchangeRateValue, value); }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value); }
        }

        public int? MeasureUnitId
        {
            get { return _measureUnitId; }
            set { SetProperty(ref _measureUnitId, value); }
        }

        public int MinimumAmount
        {
            get { return _minimumAmount; }
            set { SetProperty(ref _minimumAmount, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int? StereoDefinitionCatalogId
        {
            get { return _stereoDefinitionCatalogId; }
            set { SetProperty(ref _stereoDefinitionCatalogId, value); }
        }

        public int? SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { SetProperty(ref _subcontractorWorkId, value); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public virtual Product Product { get; set; }
        public virtual SubcontractorWork SubcontractorWork { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual ObservableCollection<PurchaseCatalogRow> PurchaseCatalogRows { get; set; }
        public virtual Currency Currency { get; set; }
        public virtual MeasureUnit MeasureUnit { get; set; }
    }
}
