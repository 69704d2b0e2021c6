/*
 * Carries one wide, flat row about a product transaction. It holds the ids of the series, parties,
 * deposits, product and quality, along with display strings, quantities, prices and a set of
 * ShouldWarn flags. Most flags sit beside the value they concern, such as
 * ShouldWarnCustomerPaymentMethod next to CustomerPaymentMethod, so a reader can show the warning
 * and the value together without another query. The class derives from BaseViewItem and has no
 * logic; every member is an auto-property.
 */
using System;
using ERP.Database.Views;

namespace ERP.Database
{
    public class GetInvoiceCheckProductTransactionRowsReportResult : BaseViewItem
    {
        public int? SeriesId { get;set; }
        public string SeriesDescription { get;set; }
        /// <summary>
        /// ProductTransactionId, ProductId and ProductGroupId are non-nullable and read 0 if unset.
        /// Most other ids are int? and may be null.
        /// </summary>
        public int ProductTransactionId { get;set; }
        public int? CustomerId { get;set; }
        public int? SupplierId { get;set; }
        public int? MachineId { get;set; }
        public int? DepositId { get;set; }
        public int? HolderDepositId { get; set; }
        public int? DestinationId { get; set; }
        public int? CurrencyId { get;set;}
        public int ProductId { get; set; }
        public int ProductGroupId { get; set; }
        public int? CarriageTypeId { get; set; }
        public int? ProductionQualityId { get; set; }
        /// <summary>
        /// The ShouldWarn flags are plain bools set by whatever fills the row. Nothing here derives
        /// them from the neighbouring values.
        /// </summary>
        public bool ShouldWarnValuePerUnit { get; set; }
        public bool ShouldWarnConaiWeight { get; set; }
        public bool ShouldWarnProductConaiWeight { get; set; }
        public bool ShouldWarnCustomerPaymentMethod { get; set; }
        public bool ShouldWarnSupplierPaymentMethod { get; set; }
        public string CustomerPaymentMethod { get; set; }
        public string SupplierPaymentMethod { get; set; }
        public bool ShouldWarnCustomerDeadline { get; set; }
        public bool ShouldWarnSupplierDeadline { get; set; }
        public string CustomerDeadline { get; set; }
        public string SupplierDeadline { get; set; }
        /// <summary>
        /// These flags stand next to SalesOrderRowPrice and PurchaseOrderRowInvoiceValuePerUnit,
        /// which are both decimal?, so code that reads those prices must handle null.
        /// </summary>
        public bool ShouldWarnOrderValuePerUnitPurchaseOrderPrice { get; set; }
        public bool ShouldWarnOrderValuePerUnitSalesOrderPrice { get; set; }
        public decimal? SalesOrderRowPrice { get; set; }
        public decimal? PurchaseOrderRowInvoiceValuePerUnit { get; set; }
        /// <summary>
        /// These are decimal-place counts carried alongside the values; no member of this class
        /// rounds with them.
        /// </summary>
        public int PriceDecimalsNumber { get; set; }
        public int DecimalsNumber { get; set; }
        public bool ShouldWarnQuantity { get; set; }
        public bool ShouldWarnCustomerSalesAgent { get; set; }
        public bool ShouldWarnSupplierSalesAgent { get; set; }
        /// <summary>
        /// The customer side has two agent strings and the supplier side has one, in line with
        /// SalesAgent and SalesAgent2 and their two commissions further down.
        /// </summary>
        public string CustomerSalesAgent { get; set; }
        public string CustomerSalesAgent2 { get; set; }
        public string SupplierSalesAgent { get; set; }
        public string TransactionTypeDescription { get; set; }
        public string HolderCode { get; set; }
        public string HolderName1 { get; set; }
        public DateTime? TransportDateTime { get; set; }
        public DateTime DocumentDate { get; set; }
        public string DocumentNumber { get; set; }
        public string SalesOrderNumber { get; set;}
        public DateTime? SalesOrderDate { get; set;}
        public string OrderCustomerReferenceString { get; set;}
        public string VatFullName { get; set;}
        public string SalesAgent { get; set;}
        public decimal? SalesAgentCommission { get; set;}
        public string SalesAgent2 { get; set; }
        public decimal? SalesAgentCommission2 { get; set; }
        public string ConaiFullName { get; set; }
        public decimal? ConaiWeight { get; set; }
        public string TransactionStatusNameResourceKey { get; set; }
        public string PaymentMethodFullName { get; set; }
        public string DeadlineFullName { get; set; }
        public string ProductGroupFullName { get; set; }
        public int? BomType { get; set; }
        public string ProductCode { get; set; }
        public string ProductExternalCode { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public string Description3 { get; set; }
        public int? SheetWidth { get; set; }
        public int? SheetLength { get; set; }
        /// <summary>
        /// Dimension1 to Dimension3 are non-nullable and read 0 if unset, while SheetWidth,
        /// SheetLength and Grammage are int? and may be absent.
        /// </summary>
        public decimal Dimension1 { get; set; }
        public decimal Dimension2 { get; set; }
        public decimal Dimension3 { get; set; }
        public int? Grammage { get; set; }
        public string InvoiceNumber { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public decimal? Discount1 { get; set; }
        public decimal? Discount2 { get; set; }
        public decimal? RowDiscount1 { get; set; }
        public decimal? RowDiscount2 { get; set; }
        public int? UdcNumber { get; set; }
        public string MainMeasureUnitDescription { get; set; }
        /// <summary>
        /// MainQuantity and AlternativeQuantity are non-nullable, whereas InvoiceQuantity,
        /// ValuePerUnit and InvoiceValuePerUnit are nullable.
        /// </summary>
        public decimal MainQuantity { get; set; }
        public decimal? ValuePerUnit { get; set; }
        public string AltMeasureUnitDescription { get; set; }
        public decimal AlternativeQuantity { get; set;}
        public string InvoiceMeasureUnitDescription { get; set;}
        public decimal? InvoiceQuantity { get; set;}
        public decimal? InvoiceValuePerUnit { get; set;}
        public decimal? M2 { get; set; }
        public decimal? NetAmount { get; set; }
        public string ProductCategoryFullName { get; set; }
        public string QualityCode { get; set;}
        public string QualityDescription { get; set;}
        public bool IsDescriptive { get; set;}
        /// <summary>
        /// This is separate from ConaiWeight above. Both are decimal?, and each has a ShouldWarn
        /// flag with a matching name.
        /// </summary>
        public decimal? ProductConaiWeight { get; set;}
    }
}
