/*
 * Holds one lot row of a sales catalog row as a flat set of values derived from BaseViewItem. Each
 * value sits in a private field behind a plain getter and setter, and nothing is checked or
 * computed.
 */
using System;

namespace ERP.Database.Views
{
    public class SalesCatalogRowLotItem : BaseViewItem
    {
        private Int32 _id;
        private Decimal _quantity;
        private Decimal _price;
        private Int32 _salesCatalogRowId;
        private Int32 _productGroupPriceDecimalsNumber;
        private Int32 _productGroupDecimalsNumber;
        private Decimal? _m2Price;
        private Decimal? _percentageIncrement;
        public override int Id { get { return this._id; } set { this._id = value; } }

        public decimal Quantity { get => _quantity; set =>_quantity = value; }
        public decimal Price { get => _price; set =>_price = value; }
        /// <summary>
        /// Nothing here ties this id to the SalesCatalogRowItem navigation property below; setting
        /// one leaves the other unchanged.
        /// </summary>
        public int SalesCatalogRowId { get => _salesCatalogRowId; set => _salesCatalogRowId = value; }
        public Int32 ProductGroupPriceDecimalsNumber { get => _productGroupPriceDecimalsNumber; set =>_productGroupPriceDecimalsNumber = value; }
        public Int32 ProductGroupDecimalsNumber { get => _productGroupDecimalsNumber; set =>_productGroupDecimalsNumber = value; }
        /// <summary>
        /// M2Price and PercentageIncrement are nullable, so null can mean no value. Quantity and
        /// Price are plain decimals and read 0 on a new instance.
        /// </summary>
        public decimal? M2Price { get => _m2Price; set =>_m2Price = value; }
        public decimal? PercentageIncrement { get => _percentageIncrement; set =>_percentageIncrement = value; }

        //SalesCatalogRow
        public virtual SalesCatalogRowItem SalesCatalogRowItem { get; set; }
    }
}
