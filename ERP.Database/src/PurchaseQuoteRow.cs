/*
 * Holds one row of a supplier quote: which product, how much, at what unit value and when it
 * ships. It also carries closing state and optional links to a requirement and a purchase request.
 * Every setter routes through SetProperty with the field by reference. PurchaseQuoteId ties the
 * row to its header, alongside the PurchaseQuote navigation object.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// One row of a supplier's quote: product, quantity, price and shipping date.
    /// </summary>
    public class PurchaseQuoteRow : BaseEntity
    {
        /// <summary>
        /// The closing code id and IsClosed are separate values; the class does not change one when
        /// the other changes.
        /// </summary>
        private int? _closingCodeId;
        private string _description1;
        private string _description2;
        private string _description3;
        /// <summary>
        /// Non-nullable, so a new row has InvoiceMeasureUnitId 0 until set, while
        /// InvoiceValuePerUnit may stay null.
        /// </summary>
        private int _invoiceMeasureUnitId;
        private decimal? _invoiceValuePerUnit;
        private bool _isClosed;
        private int _productId;
        private int _purchaseQuoteId;
        /// <summary>
        /// A decimal, so fractional amounts such as 2.5 are kept exactly; it starts at 0 on a new
        /// row.
        /// </summary>
        private decimal _quantity;
        /// <summary>
        /// Requirement and purchase request ids are plain nullable ints with no navigation property
        /// in this class.
        /// </summary>
        private int? _requirementId;
        /// <summary>
        /// Nullable, so a row can exist without a shipping date.
        /// </summary>
        private DateTime? _shippingDate;
        private int? _purchaseRequestId;

        public int? ClosingCodeId
        {
            get { return _closingCodeId; }
            set { SetProperty(ref _closingCodeId, value); }
        }

        public string Description1
        {
            get { return _description1; }
            set { SetProperty(ref _description1, value); }
        }

        public string Description2
        {
            get { return _description2; }
            set { SetProperty(ref _description2, value); }
        }

        public string Description3
        {
            get { return _description3; }
            set { SetProperty(ref _description3, value); }
        }

        public int InvoiceMeasureUnitId
        {
            get { return _invoiceMeasureUnitId; }
            set { SetProperty(ref _invoiceMeasureUnitId, value); }
        }

        public decimal? InvoiceValuePerUnit
        {
            get { return _invoiceValuePerUnit; }
            set { SetProperty(ref _invoiceValuePerUnit, value); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int PurchaseQuoteId
        {
            get { return _purchaseQuoteId; }
            set { SetProperty(ref _purchaseQuoteId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int? RequirementId
        {
            get { return _requirementId; }
            set { SetProperty(ref _requirementId, value); }
        }

        public DateTime? ShippingDate
        {
            get { return _shippingDate; }
            set { SetProperty(ref _shippingDate, value); }
        }

        public int? PurchaseRequestId
        {
            get { return _purchaseRequestId; }
            set { SetProperty(ref _purchaseRequestId, value); }
        }

        /// <summary>
        /// Navigation objects for the closing code, header and product; each is kept apart from its
        /// id field above.
        /// </summary>
        public virtual ClosingCode ClosingCode { get; set; }
        public virtual PurchaseQuote PurchaseQuote { get; set; }
        public virtual Product Product { get; set; }
    }
}
