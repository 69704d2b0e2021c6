using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PurchaseQuoteRow : BaseEntity
    {
        private int? _closingCodeId;
        private string _description1;
        private string _description2;
        private string _description3;
        private int _invoiceMeasureUnitId;
        private decimal? _invoiceValuePerUnit;
        private bool _isClosed;
        private int _productId;
        private int _purchaseQuoteId;
        private decimal _quantity;
        private int? _requirementId;
        private DateTime? _shippingDate;
        private int? _purchaseRequestId;

        public int? ClosingCodeId
        {
            get { return _closingCodeId; }
            set { SetProperty(ref _closingCodeId, value, nameof(ClosingCodeId)); }
        }

        public string Description1
        {
            get { return _description1; }
            set { SetProperty(ref _description1, value, nameof(Description1)); }
        }

        public string Description2
        {
            get { return _description2; }
            set { SetProperty(ref _description2, value, nameof(Description2)); }
        }

        public string Description3
        {
            get { return _description3; }
            set { SetProperty(ref _description3, value, nameof(Description3)); }
        }

        public int InvoiceMeasureUnitId
        {
            get { return _invoiceMeasureUnitId; }
            set { SetProperty(ref _invoiceMeasureUnitId, value, nameof(InvoiceMeasureUnitId)); }
        }

        public decimal? InvoiceValuePerUnit
        {
            get { return _invoiceValuePerUnit; }
            set { SetProperty(ref _invoiceValuePerUnit, value, nameof(InvoiceValuePerUnit)); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value, nameof(IsClosed)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public int PurchaseQuoteId
        {
            get { return _purchaseQuoteId; }
            set { SetProperty(ref _purchaseQuoteId, value, nameof(PurchaseQuoteId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public int? RequirementId
        {
            get { return _requirementId; }
            set { SetProperty(ref _requirementId, value, nameof(RequirementId)); }
        }

        public DateTime? ShippingDate
        {
            get { return _shippingDate; }
            set { SetProperty(ref _shippingDate, value, nameof(ShippingDate)); }
        }

        public int? PurchaseRequestId
        {
            get { return _purchaseRequestId; }
            set { SetProperty(ref _purchaseRequestId, value, nameof(PurchaseRequestId)); }
        }

        public virtual ClosingCode ClosingCode { get; set; }
        public virtual PurchaseQuote PurchaseQuote { get; set; }
        public virtual Product Product { get; set; }
    }
}
