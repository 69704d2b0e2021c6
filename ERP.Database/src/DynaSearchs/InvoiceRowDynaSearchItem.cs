/*
 * Holds one invoice line search row for DYNASEARCH_InvoiceRows. It repeats the invoice header
 * fields (number, dates, holder, payment, deadline, deposit, currency) next to product, measure
 * unit, quantity, value and amount fields. Each line links to its invoice and to a product
 * transaction row through non-nullable ids.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class InvoiceRowDynaSearchItem : BaseDynaSearchItem
    {
        #region Properties

        public override int Id { get; set; }

        /// <summary>
        /// InvoiceId and ProductTransactionRowId are plain ints, so every line carries both links.
        /// </summary>
        public int InvoiceId { get; set; }
        public int ProductTransactionRowId { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime DocumentDate { get; set; }
        public DateTime PaymentDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public int CustomerId { get; set; }
        public string HolderCode { get; set; }
        public string HolderName1 { get; set; }
        public string HolderName2 { get; set; }
        public string HolderName3 { get; set; }
        public int PaymentMethodId { get; set; }
        public string PaymentMethodCode { get; set; }
        public string PaymentMethodDescription { get; set; }
        public int DeadlineId { get; set; }
        public string DeadlineCode { get; set; }
        public string DeadlineDescription { get; set; }
        public Nullable<int> DepositId { get; set; }
        public string DepositCode { get; set; }
        public string DepositDescription { get; set; }
        public int CurrencyId { get; set; }
        public string CurrencyCode { get; set; }
        public string CurrencyDescription { get; set; }
        /// <summary>
        /// A string value, separate from the numeric ProductTransactionRowId above.
        /// </summary>
        public string ProductTransactionRow { get; set; }
        public int ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductGroupDescription { get; set; }
        /// <summary>
        /// ProductGroupDecimalsNumber is required, while the price counterpart may be null, so
        /// callers need a fallback for the latter.
        /// </summary>
        public int ProductGroupDecimalsNumber { get; set; }
        public Nullable<int> ProductGroupPriceDecimalsNumber { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public string Description3 { get; set; }
        public string InvoiceMeasureUnit { get; set; }
        public Nullable<int> InvoiceMeasureUnitId { get; set; }
        /// <summary>
        /// The quantity, the unit value and every amount below are nullable decimals, so totals
        /// over several lines must skip nulls or give them a default.
        /// </summary>
        public Nullable<decimal> InvoiceQuantity { get; set; }
        public Nullable<decimal> InvoiceValuePerUnit { get; set; }
        public Nullable<int> ProductCategoryId { get; set; }
        public string ProductCategoryDescription { get; set; }
        public Nullable<decimal> Amount { get; set; }
        public Nullable<decimal> NetAmountWithVat { get; set; }
        public Nullable<decimal> NetAmountWithoutVat { get; set; }
        public Nullable<decimal> VatAmount { get; set; }
        public Nullable<decimal> DiscountAmount { get; set; }
        public Nullable<int> VatId { get; set; }
        /// <summary>
        /// RowNumber and CreatedAt are required for every line.
        /// </summary>
        public int RowNumber { get; set; }
        public DateTime CreatedAt { get; set; }

        #endregion
    }
}
