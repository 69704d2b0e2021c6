/*
 * Stores one price row of a sheet price list for a quality, holding the cost parts, price,
 * discount and net price side by side. The row has its own validity dates and an optional father
 * row of the same type. All money values are stored decimals that this class never adds up or
 * derives from one another, so changing PaperCost, for example, leaves Price and NetPrice as they
 * were. The constructor starts the list of size formats empty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A price row of a sheet price list for a quality: quantity, cost parts, price and discount.
    /// </summary>
    public class SheetsCatalogRow : BaseEntity
    {
        /// <summary>
        /// Discount and NetPrice are independent of Price here. A row with Price 10 and Discount 2
        /// keeps whatever NetPrice a caller wrote, since nothing computes it from them.
        /// </summary>
        private decimal _discount;
        private DateTime _effectiveDate;
        private DateTime _expirationDate;
        /// <summary>
        /// The only nullable link on the row, so a row can have no father. FatherSheetsCatalogRow
        /// is a separate property that is not kept in step with this id.
        /// </summary>
        private int? _fatherSheetsCatalogRowId;
        private decimal _netPrice;
        private decimal _otherPaperCost;
        private decimal _paperCost;
        private decimal _price;
        private int _qualityId;
        private decimal _quantity;
        private decimal _rebateCost;
        /// <summary>
        /// Required, so a new row points to id 0 until it is assigned to a list; SheetsCatalog is
        /// the matching navigation property.
        /// </summary>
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
            set { SetProperty(ref _discount, value); }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value); }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value); }
        }

        public int? FatherSheetsCatalogRowId
        {
            get { return _fatherSheetsCatalogRowId; }
            set { SetProperty(ref _fatherSheetsCatalogRowId, value); }
        }

        public decimal NetPrice
        {
            get { return _netPrice; }
            set { SetProperty(ref _netPrice, value); }
        }

        public decimal OtherPaperCost
        {
            get { return _otherPaperCost; }
            set { SetProperty(ref _otherPaperCost, value); }
        }

        public decimal PaperCost
        {
            get { return _paperCost; }
            set { SetProperty(ref _paperCost, value); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public int QualityId
        {
            get { return _qualityId; }
            set { SetProperty(ref _qualityId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public decimal RebateCost
        {
            get { return _rebateCost; }
            set { SetProperty(ref _rebateCost, value); }
        }

        public int SheetsCatalogId
        {
            get { return _sheetsCatalogId; }
            set { SetProperty(ref _sheetsCatalogId, value); }
        }

        public decimal TransformationCost
        {
            get { return _transformationCost; }
            set { SetProperty(ref _transformationCost, value); }
        }

        public decimal TransportCost
        {
            get { return _transportCost; }
            set { SetProperty(ref _transportCost, value); }
        }

        public virtual SheetsCatalogRow FatherSheetsCatalogRow { get; set; }
        public virtual Quality Quality { get; set; }
        public virtual SheetsCatalog SheetsCatalog { get; set; }
        /// <summary>
        /// Starts empty from the constructor, so callers can add formats to a new row without a
        /// null check.
        /// </summary>
        public virtual ObservableCollection<SheetsCatalogRowFormat> SheetsCatalogRowFormats { get; set; }
    }
}
