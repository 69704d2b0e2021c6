/*
 * Holds one extra charge as plain stored values. Each scalar lives in a private field, and every
 * setter passes that field and the new value to SetProperty from BaseEntity instead of assigning
 * it directly. The row the charge belongs to is given by up to three nullable ids: ContractRowId,
 * QuoteRowId and SalesOrderRowId. Each id has a navigation property of the matching type further
 * down. The class itself derives no amount from Price, Quantity or the discounts.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// An extra charge on a sales order, quote or contract row: product, quantity, price and discounts.
    /// </summary>
    public class Charge : BaseEntity
    {
        /// <summary>
        /// Nullable, like QuoteRowId and SalesOrderRowId, so a charge keeps null in whichever row
        /// links do not apply. Nothing here stops more than one of the three from being set.
        /// </summary>
        private int? _contractRowId;
        private string _customerReference;
        private DateTime? _customerReferenceDate;
        /// <summary>
        /// Nullable row number paired with CustomerReference and CustomerReferenceDate; the three
        /// are separate values with no checks between them.
        /// </summary>
        private int? _customerReferenceRow;
        private string _description1;
        private string _description2;
        private string _description3;
        /// <summary>
        /// Discount1, Discount2 and PriceDiscount are separate nullable decimals, so null and 0 are
        /// distinct values for any code that reads them.
        /// </summary>
        private decimal? _discount1;
        private decimal? _discount2;
        private bool _isAdvance;
        private bool _isClosed;
        /// <summary>
        /// Optional second product, separate from ProductId; it backs LinkedProduct, while
        /// ProductId backs Product.
        /// </summary>
        private int? _linkedProductId;
        /// <summary>
        /// Price and Quantity are non-nullable decimals, so a new charge starts at 0 for both
        /// rather than null.
        /// </summary>
        private decimal _price;
        private decimal? _priceDiscount;
        private int _productId;
        private decimal _quantity;
        private int? _quoteRowId;
        private int? _salesOrderRowId;
        /// <summary>
        /// Required type id; a new charge holds 0 here until it is set.
        /// </summary>
        private int _transactionTypeId;
        /// <summary>
        /// Id of another charge; no matching navigation property is declared, so the related charge
        /// is reached only by this id.
        /// </summary>
        private int? _fatherChargeId;

        public int? ContractRowId
        {
            get { return _contractRowId; }
            // Every setter in this class has this form, with the backing field passed by ref to
            // SetProperty; a new property should follow it to be handled like the others.
            set { SetProperty(ref _contractRowId, value); }
        }

        public string CustomerReference
        {
            get { return _customerReference; }
            set { SetProperty(ref _customerReference, value); }
        }

        public DateTime? CustomerReferenceDate
        {
            get { return _customerReferenceDate; }
            set { SetProperty(ref _customerReferenceDate, value); }
        }

        public int? CustomerReferenceRow
        {
            get { return _customerReferenceRow; }
            set { SetProperty(ref _customerReferenceRow, value); }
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

        public decimal? Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value); }
        }

        public decimal? Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value); }
        }

        public bool IsAdvance
        {
            get { return _isAdvance; }
            set { SetProperty(ref _isAdvance, value); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value); }
        }

        public int? LinkedProductId
        {
            get { return _linkedProductId; }
            set { SetProperty(ref _linkedProductId, value); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public decimal? PriceDiscount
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

        public int? QuoteRowId
        {
            get { return _quoteRowId; }
            set { SetProperty(ref _quoteRowId, value); }
        }

        public int? SalesOrderRowId
        {
            get { return _salesOrderRowId; }
            set { SetProperty(ref _salesOrderRowId, value); }
        }

        public int TransactionTypeId
        {
            get { return _transactionTypeId; }
            set { SetProperty(ref _transactionTypeId, value); }
        }

        public int? FatherChargeId
        {
            get { return _fatherChargeId; }
            set { SetProperty(ref _fatherChargeId, value); }
        }

        /// <summary>
        /// Navigation properties are plain virtual auto-properties, and their ids live in the
        /// fields above. Nothing in this class keeps an id and its object in step when one of them
        /// changes.
        /// </summary>
        public virtual ContractRow ContractRow { get; set; }
        public virtual Product LinkedProduct { get; set; }
        /// <summary>
        /// Product and LinkedProduct share the Product type; ProductId and LinkedProductId tell
        /// them apart.
        /// </summary>
        public virtual Product Product { get; set; }
        public virtual QuoteRow QuoteRow { get; set; }
        public virtual SalesOrderRow SalesOrderRow { get; set; }
        public virtual TransactionType TransactionType { get; set; }
    }
}
