using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class SheetsCatalogRow : BaseEntity
    {
        private decimal _discount;
        private DateTime _effectiveDate;
        private DateTime _expirationDate;
        private int? _fatherSheetsCatalogRowId;
        private decimal _netPrice;
        private decimal _otherPaperCost;
        private decimal _paperCost;
        private decimal _price;
        private int _qualityId;
        private decimal _quantity;
        private decimal _rebateCost;
        private int _sheetsCatalogId;
        private decimal _transformationCost;
        private decimal _transportCost;

        public SheetsCatalogRow()
        {
            SheetsCatalogRowFormats = new ObservableCollection<SheetsCatalogRowFormat>();
        }

        public decimal Discount
        {
            get { return _discount; }
            set { SetProperty(ref _discount, value, nameof(Discount)); }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value, nameof(EffectiveDate)); }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value, nameof(ExpirationDate)); }
        }

        public int? FatherSheetsCatalogRowId
        {
            get { return _fatherSheetsCatalogRowId; }
            set { SetProperty(ref _fatherSheetsCatalogRowId, value, nameof(FatherSheetsCatalogRowId)); }
        }

        public decimal NetPrice
        {
            get { return _netPrice; }
            set { SetProperty(ref _netPrice, value, nameof(NetPrice)); }
        }

        public decimal OtherPaperCost
        {
            get { return _otherPaperCost; }
            set { SetProperty(ref _otherPaperCost, value, nameof(OtherPaperCost)); }
        }

        public decimal PaperCost
        {
            get { return _paperCost; }
            set { SetProperty(ref _paperCost, value, nameof(PaperCost)); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value, nameof(Price)); }
        }

        public int QualityId
        {
            get { return _qualityId; }
            set { SetProperty(ref _qualityId, value, nameof(QualityId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public decimal RebateCost
        {
            get { return _rebateCost; }
            set { SetProperty(ref _rebateCost, value, nameof(RebateCost)); }
        }

        public int SheetsCatalogId
        {
            get { return _sheetsCatalogId; }
            set { SetProperty(ref _sheetsCatalogId, value, nameof(SheetsCatalogId)); }
        }

        public decimal TransformationCost
        {
            get { return _transformationCost; }
            set { SetProperty(ref _transformationCost, value, nameof(TransformationCost)); }
        }

        public decimal TransportCost
        {
            get { return _transportCost; }
            set { SetProperty(ref _transportCost, value, nameof(TransportCost)); }
        }

        public virtual SheetsCatalogRow FatherSheetsCatalogRow { get; set; }
        public virtual Quality Quality { get; set; }
        public virtual SheetsCatalog SheetsCatalog { get; set; }
        public virtual ObservableCollection<SheetsCatalogRowFormat> SheetsCatalogRowFormats { get; set; }
    }
}
