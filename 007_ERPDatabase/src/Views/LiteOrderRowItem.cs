using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// An order row in the short list: order, customer, product, quantities, prices, stock and outbound dates.
    /// </summary>
    public class LiteOrderRowItem : BaseViewItem
    {
        public override int Id { get; set; }
        public bool? BomId { get; set; }
        public string ConfirmationNumber { get; set; }
        public int? CurrentStock { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName1 { get; set; }
        public string CustomerName2 { get; set; }
        public string CustomerName3 { get; set; }
        public string DocumentNumber { get; set; }
        public decimal? EstimateAlternativeAmount { get; set; }
        public decimal? EstimateAlternativePricePerUnit { get; set; }
        public decimal? ExchangeRateValue { get; set; }
        public int? FirstOutboundDate { get; set; }
        public string FormattedCustomerReference { get; set; }
        public string FormattedDocumentNumber { get; set; }
        public bool HasPallets { get; set; }
        public bool? HasStatus { get; set; }
        public string Id2 { get; set; }
        public int Id3 { get; set; }
        public int? LastOutboundDate { get; set; }
        public DateTime OrderDate { get; set; }
        public int? OrderId { get; set; }
        public decimal OrderedQuantity { get; set; }
        public decimal Price { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription1 { get; set; }
        public string ProductDescription2 { get; set; }
        public string ProductDescription3 { get; set; }
        public int ProductId { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public bool? ProductionOrderRowIsClosed { get; set; }
        public bool? ProductionOrderRowShouldSync { get; set; }
        public int? SalesOrderRowId { get; set; }
        public bool? SalesOrderRowIsClosed { get; set; }
        public int? SheetLength { get; set; }
        public int? SheetWidth { get; set; }
        public DateTime? ShippingDate { get; set; }
        public int TypeId { get; set; }
    }
}
