/*
 * Holds one requirement row as flat auto-properties. It covers the applicant, granting and
 * in-charge users, customer, supplier, product and group, BOM and quality, quantities and units,
 * the first delivery and the last purchase. There is no logic, so each value is exactly what was
 * set.
 */
using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A requirement in the list: users, customer, BOM, first delivery, quantities and the last purchase.
    /// </summary>
    public class RequirementItem : BaseViewItem
    {
        public override int Id { get; set; }
        /// <summary>
        /// Amount is a nullable int, not a decimal like the quantities below, so it holds whole
        /// values only.
        /// </summary>
        public int? Amount { get; set; }
        /// <summary>
        /// The applicant id is non-nullable and reads 0 when unset, while the granting and
        /// in-charge ids are nullable.
        /// </summary>
        public int ApplicantUserId { get; set; }
        public string ApplicantUserInformations { get; set; }
        public int? BomId { get; set; }
        public string BomPurchaseOrderNotes { get; set; }
        public string CartonGroupingString { get; set; }
        public string CustomerCode { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName1 { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public string DocumentNumber { get; set; }
        /// <summary>
        /// The FirstDelivery fields describe one delivery as separate city, destination and
        /// shipping-date values, and each may be null on its own.
        /// </summary>
        public string FirstDeliveryCityName { get; set; }
        public string FirstDeliveryDestinationCode { get; set; }
        public string FirstDeliveryDestinationName1 { get; set; }
        public DateTime? FirstDeliveryShippingDate { get; set; }
        public int? FluteDefinitionId { get; set; }
        public string FormattedDocumentNumber { get; set; }
        public int? GrantingUserId { get; set; }
        public string GrantingUserInformations { get; set; }
        public int? InChargeUserId { get; set; }
        public string InvoiceMeasureUnitCode { get; set; }
        public decimal? InvoiceQuantity { get; set; }
        /// <summary>
        /// The LastPurchase fields give the unit, date, supplier and value per unit of a single
        /// purchase. All are nullable, so a row with no purchase leaves them null.
        /// </summary>
        public string LastPurchaseMeasureUnitCode { get; set; }
        public DateTime? LastPurchaseOrderDocumentDate { get; set; }
        public string LastPurchaseOrderSupplierName { get; set; }
        public decimal? LastPurchaseValuePerUnit { get; set; }
        public string MainMeasureUnitCode { get; set; }
        public decimal? MainQuantity { get; set; }
        public decimal? NumberOut { get; set; }
        public DateTime? OrderDocumentDate { get; set; }
        public int? OrderId { get; set; }
        public string ProductCode { get; set; }
        public string ProductCustomerReference { get; set; }
        public string ProductDescription1 { get; set; }
        public string ProductDescription2 { get; set; }
        public string ProductDescription3 { get; set; }
        /// <summary>
        /// ProductDimension1 and 2 are nullable decimals here, unlike the nullable ints on
        /// ProductItem, and ProductDimensions is separate text.
        /// </summary>
        public decimal? ProductDimension1 { get; set; }
        public decimal? ProductDimension2 { get; set; }
        public string ProductDimensions { get; set; }
        public int ProductId { get; set; }
        public string ProductProductGroupCode { get; set; }
        public int ProductProductGroupId { get; set; }
        public int ProductTypeId { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public int? QualityId { get; set; }
        public string RoutingCycle { get; set; }
        public string SeriesDescription { get; set; }
        public int SeriesId { get; set; }
        public int? StatusId { get; set; }
        public string StatusName { get; set; }
        /// <summary>
        /// StockCorrugatedSheetsResults is a non-nullable int that reads 0 when unset.
        /// </summary>
        public int StockCorrugatedSheetsResults { get; set; }
        public string SubContractorWorkDescription { get; set; }
        public int? SubcontractorWorkId { get; set; }
        public string SupplierCode { get; set; }
        public int? SupplierId { get; set; }
        public string SupplierName1 { get; set; }
        public int Type { get; set; }
    }
}
