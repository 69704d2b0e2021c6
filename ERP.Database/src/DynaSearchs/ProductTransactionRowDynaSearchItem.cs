/*
 * Holds one product transaction row search result, with document, product, deposit, order and
 * agent data all carried as flat properties. Quantities are given in main, alternative and invoice
 * units side by side. The class does not convert between those units or round any value by
 * DecimalsNumber or PriceDecimalsNumber.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class ProductTransactionRowDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }

        /// <summary>
        /// Both CustomerId and SupplierId are nullable, so a row may have either, both or neither,
        /// and nothing here enforces which.
        /// </summary>
        public int? CustomerId { get; set; }

        public int? SupplierId { get; set; }

        public int TreatmentId { get; set; }

        public int AccountTypeId { get; set; }

        public int ProductId { get; set; }

        public string DocumentNumber { get; set; }

        public DateTime DocumentDate { get; set; }

        public string ProductGroupDescription { get; set; }

        public string ProductCode { get; set; }

        public string ProductCustomerReference { get; set; }

        public string ProductCategoryDescription { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string Description3 { get; set; }

        public string MainMeasureUnit { get; set; }

        /// <summary>
        /// MainQuantity and AlternativeQuantity are non-nullable, while the invoice quantity and
        /// every value per unit are nullable and may be missing.
        /// </summary>
        public decimal MainQuantity { get; set; }

        public decimal? ValuePerUnit { get; set; }

        public string AlternativeMeasureUnit { get; set; }

        public decimal AlternativeQuantity { get; set; }

        public decimal? AlternativeValuePerUnit { get; set; }

        public string InvoiceMeasureUnit { get; set; }

        public decimal? InvoiceQuantity { get; set; }

        public decimal? InvoiceValuePerUnit { get; set; }

        /// <summary>
        /// DecimalsNumber and PriceDecimalsNumber are only carried here, and no rounding happens in
        /// this class.
        /// </summary>
        public int DecimalsNumber { get; set; }

        public int PriceDecimalsNumber { get; set; }

        public DateTime? TransportDateTime { get; set; }

        public string DepositCode { get; set; }

        public string HolderDepositCode { get; set; }

        public string DepositDescription { get; set; }

        public string HolderDepositDescription { get; set; }

        public string SalesOrderDocumentNumber { get; set; }

        public string SalesOrderFullName { get; set; }

        public string ProductionOrderDocumentNumber { get; set; }

        public string ProductionOrderFullName { get; set; }

        public string PurchaseOrderDocumentNumber { get; set; }

        public string DepositTypeName { get; set; }

        public string HolderDepositTypeName { get; set; }

        public int RowNumber { get; set; }

        public int TransactionTypeId { get; set; }

        public string TransactionTypeDescription { get; set; }

        /// <summary>
        /// The agent and commercial ids are non-nullable, so an unassigned one reads as 0 rather
        /// than null.
        /// </summary>
        public int SalesAgentId { get; set; }

        public int SalesAgent2Id { get; set; }

        public int CommercialId { get; set; }

        public int Commercial2Id { get; set; }

        public int Commercial3Id { get; set; }

        public int ProductTransactionId { get; set; }

        public int DepositId { get; set; }

        public bool IsAdvanceInvoiceDocument { get; set; }

        public int? CurrencyId { get; set; }
    }
}
