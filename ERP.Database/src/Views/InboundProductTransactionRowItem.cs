/*
 * Describes one inbound transaction row for display: main, alternative and invoice quantities with
 * their measure unit descriptions, values per unit, discounts and expenses, product and dimension
 * data, linked order numbers, and lot and weight details. It holds a back reference to its parent
 * InboundProductTransactionItem, whose collection lists rows like this one.
 */
using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A row of an inbound transaction: quantity, product group, purchase order row and its
    /// order's number, and the transaction it belongs to.
    /// </summary>
    public class InboundProductTransactionRowItem : BaseViewItem
    {
        public override int Id { get; set; }
        public decimal MainQuantity { get; set; }
        /// <summary>
        /// Non-nullable, so every row carries a purchase order row id, which reads 0 if unassigned.
        /// </summary>
        public int PurchaseOrderRowId { get; set; }
        public int? ProductGroupId { get; set; }
        public string PurchaseOrderDocumentNumber { get; set; }
        public virtual InboundProductTransactionItem InboundProductTransactionItem { get; set; }

        public string SalesOrderDocumentNumber { get; set; }
        public string ProductionOrderDocumentNumber { get; set; }
        public string ProductionOrderCustomerName { get; set; }
        public string ProductGroupDescription { get; set; }
        public string ProductCode { get; set; }
        public string ProductCategoryDescription { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public string Description3 { get; set; }
        public decimal Dimension1 { get; set; }
        public decimal Dimension2 { get; set; }
        public decimal Dimension3 { get; set; }
        public string MainMeasureUnitDescription { get; set; }
        public decimal AlternativeQuantity { get; set; }
        public string AlternativeMeasureUnitDescription { get; set; }
        /// <summary>
        /// Invoice quantity and the per-unit values are nullable, so a row can lack them, while
        /// MainQuantity, AlternativeQuantity and the discounts always hold a number, 0 by default.
        /// </summary>
        public decimal? InvoiceQuantity { get; set; }
        public string InvoiceMeasureUnitDescription { get; set; }
        public decimal? ValuePerUnit { get; set; }
        public decimal? AlternativeValuePerUnit { get; set; }
        public decimal? InvoiceValuePerUnit { get; set; }
        public decimal? ExchangedInvoiceValuePerUnit { get; set; }
        public decimal Discount1 { get; set; }
        public decimal Discount2 { get; set; }
        /// <summary>
        /// A non-nullable int here, unlike the nullable UdcNumber on TripRow.
        /// </summary>
        public int UdcNumber { get; set; }
        public decimal? ExpensePerUnit { get; set; }
        public decimal? PreExpensePerUnit { get; set; }
        public bool IsClosed { get; set; }
        public string SupplierLot { get; set; }
        public string CertificationDescription { get; set; }
        public string DeclarationDescription { get; set; }
        public decimal? RealWeight { get; set; }
    }
}
