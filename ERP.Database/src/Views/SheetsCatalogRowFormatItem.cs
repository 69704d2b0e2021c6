/*
 * Holds one sheet format line of a sheets catalog row: sheet width and length, current price
 * figures, nullable old values and auto-properties for future values. Every value is stored
 * exactly as a caller sets it, and nothing is derived from anything else.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Database.Views
{
    public class SheetsCatalogRowFormatItem : BaseViewItem
    {
        private int _id;
        private int _sheetsCatalogRowId;
        private int _sheetWidth;
        private int _sheetLength;
        private decimal _price;
        private decimal _discount;
        private decimal _netPrice;
        private decimal _amountVa;
        private decimal? _oldPrice;
        private decimal? _oldDiscount;
        private decimal? _oldNetPrice;
        public override int Id { get { return this._id; } set { this._id = value; } }
        public int SheetsCatalogRowId { get => _sheetsCatalogRowId; set => _sheetsCatalogRowId = value; }
        public int SheetWidth { get => _sheetWidth; set => _sheetWidth = value; }
        public int SheetLength { get => _sheetLength; set => _sheetLength = value; }
        public decimal Price { get => _price; set => _price = value; }
        public decimal Discount { get => _discount; set => _discount = value; }
        /// <summary>
        /// NetPrice is stored as given and is not worked out from Price and Discount here, so
        /// whoever sets them must keep the three consistent.
        /// </summary>
        public decimal NetPrice { get => _netPrice; set => _netPrice = value; }
        public decimal AmountVa { get => _amountVa; set => _amountVa = value; }
        /// <summary>
        /// The old values are nullable, so null can mean no earlier value exists, which is distinct
        /// from an earlier value of 0.
        /// </summary>
        public decimal? OldPrice { get => _oldPrice; set => _oldPrice = value; }
        public decimal? OldDiscount { get => _oldDiscount; set => _oldDiscount = value; }
        public decimal? OldNetPrice { get => _oldNetPrice; set => _oldNetPrice = value; }

        /* Sheets Catalog Row 1..1 */
        public virtual SheetsCatalogRowItem SheetsCatalogRowItem { get; set; }
        /// <summary>
        /// The future values are auto-properties without explicit backing fields, but they behave
        /// the same: null until set.
        /// </summary>
        public decimal? FutureDiscount { get; set; }
        public decimal? FutureNetPrice { get; set; }
        public decimal? FuturePrice { get; set; }
        /// <summary>
        /// RebateCost is a plain decimal, unlike the nullable future values, so it reads 0 when
        /// never assigned.
        /// </summary>
        public decimal RebateCost { get; set; }
    }
}
