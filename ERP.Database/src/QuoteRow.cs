/*
 * Holds one line of a customer quote: product, quantity, price, two discounts, a price discount,
 * an optional estimate and destination, closing state, and charges. A row may point to another
 * QuoteRow through LinkedQuoteRowId and the LinkedQuoteRow navigation. Each setter routes through
 * SetProperty with the field by reference, and the constructor starts Charges empty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// One row of a quote: product, quantity, price, discounts and estimate.
    /// </summary>
    public class QuoteRow : BaseEntity
    {
        private int? _closingCodeId;
        private string _description1;
        private string _description2;
        private string _description3;
        /// <summary>
        /// Optional destination and estimate ids, each paired with a navigation property below.
        /// </summary>
        private int? _destinationId;
        private decimal _discount1;
        private decimal _discount2;
        private int? _estimateId;
        private bool _isClosed;
        /// <summary>
        /// Points to another quote row. The class accepts any id, including the row's own, so a
        /// walk along LinkedQuoteRow can loop.
        /// </summary>
        private int? _linkedQuoteRowId;
        /// <summary>
        /// Price, PriceDiscount and both discounts are stored separately and start at 0; the class
        /// computes no net price from them.
        /// </summary>
        private decimal _price;
        private decimal _priceDiscount;
        private int _productId;
        private decimal _quantity;
        /// <summary>
        /// Nullable, so a row can exist before it is attached to a quote; the Quote navigation
        /// holds the object side.
        /// </summary>
        private int? _quoteId;
        /// <summary>
        /// Position of the row; it starts at 0 and is not renumbered here when rows are added or
        /// removed.
        /// </summary>
        private int _rowNumber;

        public QuoteRow()
        {
            // Charges start empty rather than null.
            Charges = new ObservableCollection<Charge>();
        }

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

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value); }
        }

        public decimal Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value); }
        }

        public decimal Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value); }
        }

        public int? EstimateId
        {
            get { return _estimateId; }
            set { SetProperty(ref _estimateId, value); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value); }
        }

        public int? LinkedQuoteRowId
        {
            get { return _linkedQuoteRowId; }
            set { SetProperty(ref _linkedQuoteRowId, value); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public decimal PriceDiscount
        {
            get { return _priceDiscount; }
            set { SetProperty(ref _priceDiscount, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int? QuoteId
        {
            get { return _quoteId; }
            set { SetProperty(ref _quoteId, value); }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { SetProperty(ref _rowNumber, value); }
        }

        public virtual ClosingCode ClosingCode { get; set; }
        public virtual Destination Destination { get; set; }
        public virtual Estimate Estimate { get; set; }
        public virtual Product Product { get; set; }
        public virtual Quote Quote { get; set; }
        public virtual ObservableCollection<Charge> Charges { get; set; }
        public virtual QuoteRow LinkedQuoteRow { get; set; }
    }
}
