/*
 * Holds an invoice header as a flat view record, with the codes and descriptions of payment
 * method, deadline, deposit and currency kept beside their ids, plus holder names and commercial
 * and sales agent ids. Its rows live in InvoiceRowItems. The five total properties are not stored:
 * they are summed from those rows on every read, so they follow any row that is added, removed or
 * edited. The constructor creates the row collection, so the totals can be read on a new item
 * before any rows are loaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Database.Views
{
    public class InvoiceItem : BaseViewItem
    {
        private int _id;
        public override int Id { get => _id; set => _id = value; }
        private string _documentNumber;
        public string DocumentNumber { get => _documentNumber; set => _documentNumber = value; }
        private string _fiscalNumber;
        public string FiscalNumber { get => _fiscalNumber; set => _fiscalNumber = value; }
        private DateTime _documentDate;
        public DateTime DocumentDate { get => _documentDate; set => _documentDate = value; }
        private DateTime _paymentDate;
        public DateTime PaymentDate { get => _paymentDate; set => _paymentDate = value; }
        private DateTime _expirationDate;
        public DateTime ExpirationDate { get => _expirationDate; set => _expirationDate = value; }
        private int _paymentMethodId;
        public int PaymentMethodId { get => _paymentMethodId; set => _paymentMethodId = value; }
        private string _paymentMethodCode;
        public string PaymentMethodCode { get => _paymentMethodCode; set => _paymentMethodCode = value; }
        private string _paymentMethodDescription;
        public string PaymentMethodDescription { get => _paymentMethodDescription; set => _paymentMethodDescription = value; }
        private int _deadlineId;
        public int DeadlineId { get => _deadlineId; set => _deadlineId = value; }
        private string _deadlineCode;
        public string DeadlineCode { get => _deadlineCode; set => _deadlineCode = value; }
        private string _deadlineDescription;
        public string DeadlineDescription { get => _deadlineDescription; set => _deadlineDescription = value; }
        /// <summary>
        /// Deposit is the only link in the header held as a nullable id, so an invoice may have no
        /// deposit at all, and DepositCode and DepositDescription then have nothing to describe.
        /// </summary>
        private int? _depositId;
        public int? DepositId { get => _depositId; set => _depositId = value; }
        private string _depositCode;
        public string DepositCode { get => _depositCode; set => _depositCode = value; }
        private string _depositDescription;
        public string DepositDescription { get => _depositDescription; set => _depositDescription = value; }
        private int _currencyId;
        public int CurrencyId { get => _currencyId; set => _currencyId = value; }
        private string _currencyCode;
        public string CurrencyCode { get => _currencyCode; set => _currencyCode = value; }
        private string _currencyDescription;
        public string CurrencyDescription { get => _currencyDescription; set => _currencyDescription = value; }
        private string _holderCode;
        public string HolderCode { get => _holderCode; set => _holderCode = value; }
        private int _customerId;
        public int CustomerId { get => _customerId; set => _customerId = value; }
        private string _holderName1;
        public string HolderName1 { get => _holderName1; set => _holderName1 = value; }
        private string _holderName2;
        public string HolderName2 { get => _holderName2; set => _holderName2 = value; }
        private string _holderName3;
        public string HolderName3 { get => _holderName3; set => _holderName3 = value; }
        /// <summary>
        /// These commercial and sales agent ids are non-nullable ints, so an invoice with no such
        /// person assigned reads 0 rather than null.
        /// </summary>
        private int _commercialId;
        public int CommercialId { get => _commercialId; set => _commercialId = value; }
        private int _commercial2Id;
        public int Commercial2Id { get => _commercial2Id; set => _commercial2Id = value; }
        private int _commercial3Id;
        public int Commercial3Id { get => _commercial3Id; set => _commercial3Id = value; }
        private int _salesAgentId;
        public int SalesAgentId { get => _salesAgentId; set => _salesAgentId = value; }
        private int _salesAgent2Id;
        public int SalesAgent2Id { get => _salesAgent2Id; set => _salesAgent2Id = value; }
        /// <summary>
        /// The rows each total is computed from; InvoiceRowItem.InvoiceItem points back to this
        /// header.
        /// </summary>
        public virtual ObservableCollection<InvoiceRowItem> InvoiceRowItems { get; set; }
        public InvoiceItem()
        {
            // Without this line, reading any total on a new InvoiceItem would run Select over a
            // null collection before rows are attached.
            InvoiceRowItems = new ObservableCollection<InvoiceRowItem>();
        }

        /// <summary>
        /// Each total reads one field of every row and adds the values. For example, rows with
        /// Amount 10.50 and 4.25 give 14.75. With no rows, DefaultIfEmpty supplies a single 0, so
        /// the total is 0. The row fields are plain decimals, so the nullable result is never null
        /// while the collection is set.
        /// </summary>
        public decimal? Amount => InvoiceRowItems.Select(x => x.Amount).DefaultIfEmpty(0).Sum();
        /// <summary>
        /// Sums the discount of every row in the same way; the header stores no discount of its
        /// own.
        /// </summary>
        public decimal? DiscountAmount => InvoiceRowItems.Select(x => x.DiscountAmount).DefaultIfEmpty(0).Sum();
        /// <summary>
        /// This total and the two below add the row figures as stored; nothing here checks that the
        /// net amounts, VAT and discount agree with each other.
        /// </summary>
        public decimal? NetAmountWithoutVat => InvoiceRowItems.Select(x => x.NetAmountWithoutVat).DefaultIfEmpty(0).Sum();
        public decimal? NetAmountWithVat => InvoiceRowItems.Select(x => x.NetAmountWithVat).DefaultIfEmpty(0).Sum();
        public decimal? VatAmount => InvoiceRowItems.Select(x => x.VatAmount).DefaultIfEmpty(0).Sum();
    }
}
