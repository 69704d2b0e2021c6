/*
 * Carries one order row for a compact list as flat auto-properties with no logic of its own. It
 * covers the order, customer and product identity, quantities and prices, stock, pallet and
 * quality references, agents and commercials, the destination, and the main production, shipping
 * and delivery dates. Nullable types mark values a row may lack. The non-nullable ones read 0,
 * false or DateTime.MinValue when never set.
 */
using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// An order row in the short list: order, customer, product, quantities, prices, stock and outbound dates.
    /// </summary>
    public class LiteOrderRowItem : BaseViewItem
    {
        /// <summary>
        /// Overrides the Id that BaseViewItem declares with a plain auto-property, so reading or
        /// writing it here runs no extra logic.
        /// </summary>
        public override int Id { get; set; }
        public int? BomId { get; set; }
        public string ConfirmationNumber { get; set; }
        public int? CurrentStock { get; set; }
        /// <summary>
        /// CustomerId is non-nullable, while OrderId, SalesOrderRowId and ProductionOrderRowId are
        /// nullable. A row therefore always reports some customer value, even when it is linked to
        /// no order row.
        /// </summary>
        public int CustomerId { get; set; }
        public string CustomerName1 { get; set; }
        public string CustomerName2 { get; set; }
        public string CustomerName3 { get; set; }
        public string DocumentNumber { get; set; }
        public decimal? EstimateAlternativeAmount { get; set; }
        public decimal? EstimateAlternativePricePerUnit { get; set; }
        public decimal? ExchangeRateValue { get; set; }
        public DateTime? FirstOutboundDate { get; set; }
        public string FormattedCustomerReference { get; set; }
        public string FormattedDocumentNumber { get; set; }
        public bool HasPallets { get; set; }
        /// <summary>
        /// HasStatus and the row IsClosed and ShouldSync flags are nullable booleans, so each has
        /// three states and null is distinct from false.
        /// </summary>
        public bool? HasStatus { get; set; }
        public string Id2 { get; set; }
        public int Id3 { get; set; }
        public DateTime? LastOutboundDate { get; set; }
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
        /// <summary>
        /// Sheet sizes are kept twice: as separate nullable integers and, further down, as the
        /// preformatted SheetDimensions text. Nothing here keeps the two in step.
        /// </summary>
        public int? SheetLength { get; set; }
        public int? SheetWidth { get; set; }
        public DateTime? ShippingDate { get; set; }
        public int TypeId { get; set; }
        public string ProductCustomerReference { get; set; }
        public int? OrderUserId { get; set; }
        public int? DestinationId { get; set; }
        public bool BomIsGeneric { get; set; }
        public int? RequestQualityId { get; set; }
        public int? ProductionQualityId { get; set; }
        public int? FluteDefinitionId { get; set; }
        public int QualityStock { get; set; }
        public int? PalletTypeId { get; set; }
        public int? ProductionQualityOuterlinerColorId { get; set; }
        public int? VatId { get; set; }
        public int? BusinessUnitId { get; set; }
        public int? ProductCategoryId { get; set; }
        /// <summary>
        /// In this view the agent and commercial ids are non-nullable, so an absent one reads 0.
        /// IncidentItem holds the same ids as nullable.
        /// </summary>
        public int SalesAgentId { get; set; }
        public int SalesAgent2Id { get; set; }
        public int CommercialId { get; set; }
        public int Commercial2Id { get; set; }
        public int Commercial3Id { get; set; }
        public int? ProductionOrderRowRoutingsModeId { get; set; }
        public int? SupplierSubContractorId { get; set; }
        public bool HasConfirmationBeenSent { get; set; }
        public int BomType { get; set; }
        public int? SeriesId { get; set; }
        public string CustomerCode { get; set; }
        public string SheetDimensions { get; set; }
        public string BoxDimensions { get; set; }
        public string BoxInternalDimensions { get; set; }
        public string DestinationName1 { get; set; }
        public string DestinationName2 { get; set; }
        public string DestinationName3 { get; set; }
        public DateTime? ProductionDate { get; set; }
        public DateTime? FirstDeliveryDate { get; set; }
        /// <summary>
        /// Produced and shipped quantities are non-nullable decimals, so a row with nothing
        /// produced or shipped reads 0 rather than null.
        /// </summary>
        public decimal ProducedQuantity { get; set; }
        public decimal ShippedQuantity { get; set; }
        /// <summary>
        /// PalletsCountPrevision is a nullable decimal while PalletsCount is an int, so comparing
        /// the two needs a conversion and a null check.
        /// </summary>
        public decimal? PalletsCountPrevision { get; set; }
        public int PalletsCount { get; set; }
        public int? PalletsStockCount { get; set; }
        public decimal M2Price { get; set; }
        public decimal? NumberOut { get; set; }
        public string RequestQualityDescription { get; set; }
        /// <summary>
        /// QuantityPerPallet and the shipped-to and arrived-from values are held as text rather
        /// than numbers or dates, so they are shown as given and sort as text.
        /// </summary>
        public string QuantityPerPallet { get; set; }
        public DateTime? InStockSince { get; set; }
        public string ShippedToDeposit { get; set; }
        public string ShippedToSubcontractor { get; set; }
        public string ArrivedFromSubcontractor { get; set; }
        public DateTime? ProducedAt { get; set; }
        public string CommercialDescription { get; set; }
        public string ProductionQualityDescription { get; set; }
        public string SalesQuoteDocumentNumber { get; set; }
        public DateTime? SalesQuoteDocumentDate { get; set; }
        public string DeliveryModeCode { get; set; }
        public string ProductionOrderRowRoutingsModeName { get; set; }
        public string ProgramNumbers { get; set; }
        public string SalesAgentDescription { get; set; }
        public string SalesAgent2Description { get; set; }
    }
}
