/*
 * Carries one flat record that ties a customer, given by id, code and first name line, to an
 * invoice and a document, each with its own number and date. It also holds a net amount, a
 * currency id and a transaction type code and description. It only holds values, through plain get
 * and set properties, with no logic.
 */
using System;

namespace ERP.Database.Views
{
    public class InvoiceProductTransactionItem : BaseViewItem
    {
        private int _id;
        public override int Id { get => _id; set => _id = value; }
        private int _customerId;
        public int CustomerId { get => _customerId; set => _customerId = value; }
        private string _customerCode;
        public string CustomerCode { get => _customerCode; set => _customerCode = value; }
        private string _customerName1;
        public string CustomerName1 { get => _customerName1; set => _customerName1 = value; }
        private string _invoiceNumber;
        public string InvoiceNumber { get => _invoiceNumber; set => _invoiceNumber = value; }
        /// <summary>
        /// Unlike InvoiceItem, both dates, the net amount and the currency id here are nullable, so
        /// a record may arrive without them and readers must handle null.
        /// </summary>
        private DateTime? _invoiceDate;
        public DateTime? InvoiceDate { get => _invoiceDate; set => _invoiceDate = value; }
        private string _documentNumber;
        public string DocumentNumber { get => _documentNumber; set => _documentNumber = value; }
        private DateTime? _documentDate;
        public DateTime? DocumentDate { get => _documentDate; set => _documentDate = value; }
        private decimal? _netAmount;
        public decimal? NetAmount { get => _netAmount; set => _netAmount = value; }
        private int? _currencyId;
        public int? CurrencyId { get => _currencyId; set => _currencyId = value; }
        private string _transactionTypeCode;
        public string TransactionTypeCode { get => _transactionTypeCode; set => _transactionTypeCode = value; }
        private string _transactionTypeDescription;
        public string TransactionTypeDescription { get => _transactionTypeDescription; set => _transactionTypeDescription = value; }

    }
}
