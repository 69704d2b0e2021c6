/*
 * A view row of the sheet price list for one quality and flute. It holds the quantity, current,
 * old and future prices with their discounts and net prices, the rebate cost, the validity dates
 * and the formats the row covers; no member holds logic.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// A sheet price row in the list: quality, flute, prices, discounts and net prices, old and future.
    /// </summary>
    public class SheetsCatalogRowItem : BaseViewItem
    {
        public override int Id { get; set; }
        public decimal AmountVa { get; set; }
        public decimal Discount { get; set; }
        public int? FluteDefinitionId { get; set; }
        public decimal FutureDiscount { get; set; }
        public decimal FutureNetPrice { get; set; }
        public decimal FuturePrice { get; set; }
        public decimal NetPrice { get; set; }
        public decimal OldDiscount { get; set; }
        public decimal OldNetPrice { get; set; }
        public decimal OldPrice { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public int? QualityId { get; set; }
        public string QualityCode { get; set; }
        public decimal RebateCost { get; set; }
        /// <summary>
        /// Observable, so bound lists follow formats added or removed; nothing here initialises it,
        /// so it may be null.
        /// </summary>
        public virtual ObservableCollection<SheetsCatalogRowFormatItem> SheetsCatalogRowFormatItems { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string QualityDescription { get; set; }
    }
}
