/*
 * Holds one invoice header search row for DYNASEARCH_Invoices, with payment method, deadline,
 * deposit, currency, holder and agent data copied into flat columns. Only IsSelected, inherited
 * from the base, raises PropertyChanged.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class InvoiceDynaSearchItem : BaseDynaSearchItem
    {
        #region Properties

        public override int Id { get; set; }
        public string DocumentNumber { get; set; }
        /// <summary>
        /// All three dates are non-nullable, so every source row must carry each of them.
        /// </summary>
        public DateTime DocumentDate { get; set; }
        public DateTime PaymentDate { get; set; }
        public DateTime ExpirationDate { get; set; }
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
        public string HolderCode { get; set; }
        /// <summary>
        /// CustomerId is nullable here, though InvoiceRowDynaSearchItem declares it as int, so code
        /// shared by both must allow for null.
        /// </summary>
        public Nullable<int> CustomerId { get; set; }
        public string HolderName1 { get; set; }
        public string HolderName2 { get; set; }
        public string HolderName3 { get; set; }
        public int SalesAgentId { get; set; }
        public int SalesAgent2Id { get; set; }
        public int CommercialId { get; set; }
        public int Commercial2Id { get; set; }
        public int Commercial3Id { get; set; }
        #endregion
    }
}
