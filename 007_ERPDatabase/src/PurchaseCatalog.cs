using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PurchaseCatalog : BaseEntity
    {
        private int _currencyId;
        private DateTime _effectiveDate;
        private decimal _exchangeRateValue;
        private DateTime _expirationDate;
        private int? _measureUnitId;
        private int _minimumAmount;
        private int? _productId;
        private int? _stereoDefinitionCatalogId;
        private int? _subcontractorWorkId;
        private int _supplierId;

        public PurchaseCatalog()
        {
            PurchaseCatalogRows = new ObservableCollection<PurchaseCatalogRow>();
        }

        public int CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value, nameof(CurrencyId)); }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value, nameof(EffectiveDate)); }
        }

        public decimal ExchangeRateValue
        {
            get { return _exchangeRateValue; }
            set { SetProperty(ref _exchangeRateValue, value, nameof(ExchangeRateValue)); }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value, nameof(ExpirationDate)); }
        }

        public int? MeasureUnitId
        {
            get { return _measureUnitId; }
            set { SetProperty(ref _measureUnitId, value, nameof(MeasureUnitId)); }
        }

        public int MinimumAmount
        {
            get { return _minimumAmount; }
            set { SetProperty(ref _minimumAmount, value, nameof(MinimumAmount)); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public int? StereoDefinitionCatalogId
        {
            get { return _stereoDefinitionCatalogId; }
            set { SetProperty(ref _stereoDefinitionCatalogId, value, nameof(StereoDefinitionCatalogId)); }
        }

        public int? SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { SetProperty(ref _subcontractorWorkId, value, nameof(SubcontractorWorkId)); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }

        public virtual Product Product { get; set; }
        public virtual SubcontractorWork SubcontractorWork { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual ObservableCollection<PurchaseCatalogRow> PurchaseCatalogRows { get; set; }
        public virtual Currency Currency { get; set; }
        public virtual MeasureUnit MeasureUnit { get; set; }
    }
}
