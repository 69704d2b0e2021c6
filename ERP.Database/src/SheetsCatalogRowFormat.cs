/*
 * Stores the price of one sheet size within a sheet price row as independent decimals for
 * discount, price, net price, rebate cost and the sheet's length and width. Each value is written
 * through SetProperty, and nothing here derives one from another.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The price of a sheet size within a sheet price row.
    /// </summary>
    public class SheetsCatalogRowFormat : BaseEntity
    {
        private decimal _discount;
        /// <summary>
        /// A plain int father id with no navigation property, so an unset one holds 0, unlike the
        /// nullable father id on SheetsCatalogRow.
        /// </summary>
        private int _fatherSheetsCatalogRowFormatId;
        private decimal _netPrice;
        private decimal _price;
        private decimal _rebateCost;
        /// <summary>
        /// Length and width are stored as given, in no unit fixed here, and are not checked to be
        /// positive.
        /// </summary>
        private decimal _sheetLength;
        private decimal _sheetWidth;
        /// <summary>
        /// Nullable, so a format can exist without a parent row; SheetsCatalogRow is the matching
        /// reference.
        /// </summary>
        private int? _sheetsCatalogRowId;

        public decimal Discount
        {
            get { return _discount; }
            set { SetProperty(ref _discount, value); }
        }

        public int FatherSheetsCatalogRowFormatId
        {
            get { return _fatherSheetsCatalogRowFormatId; }
            set { SetProperty(ref _fatherSheetsCatalogRowFormatId, value); }
        }

        public decimal NetPrice
        {
            get { return _netPrice; }
            set { SetProperty(ref _netPrice, value); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public decimal RebateCost
        {
            get { return _rebateCost; }
            set { SetProperty(ref _rebateCost, value); }
        }

        public decimal SheetLength
        {
            get { return _sheetLength; }
            set { SetProperty(ref _sheetLength, value); }
        }

        public decimal SheetWidth
        {
            get { return _sheetWidth; }
            set { SetProperty(ref _sheetWidth, value); }
        }

        public int? SheetsCatalogRowId
        {
            get { return _sheetsCatalogRowId; }
            set { SetProperty(ref _sheetsCatalogRowId, value); }
        }

        public virtual SheetsCatalogRow SheetsCatalogRow { get; set; }
    }
}
