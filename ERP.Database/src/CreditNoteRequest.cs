/*
 * Records a credit note request against one returned transaction row. It stores who asked and who
 * granted it, the customer and currency, and the product or product category. It also holds
 * quantities and per-unit values in both the main measure unit and the invoice measure unit, plus
 * the Conai codification, id, weight and price date. Values are only stored here; no amount is
 * computed, and nothing converts between the main-unit pair and the invoice-unit pair.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A request for a credit note on a returned row: customer, product, quantities, values and reason.
    /// </summary>
    public class CreditNoteRequest : BaseEntity
    {
        private int? _conaiCodificationId;
        private int? _conaiId;
        /// <summary>
        /// Non-nullable, so a new request holds DateTime.MinValue until it is set, even though the
        /// codification and weight beside it are nullable.
        /// </summary>
        private DateTime _conaiPriceDate;
        private decimal? _conaiWeight;
        private int _currencyId;
        private int _customerId;
        /// <summary>
        /// Nullable, unlike the required ApplicantUserId, so a request can be stored with no
        /// granting user.
        /// </summary>
        private int? _grantingUserId;
        /// <summary>
        /// The invoice unit id is nullable while MainMeasureUnitId is required. InvoiceQuantity and
        /// InvoiceValuePerUnit are non-nullable, however, and read 0 when unset.
        /// </summary>
        private int? _invoiceMeasureUnitId;
        private decimal _invoiceQuantity;
        private decimal _invoiceValuePerUnit;
        /// <summary>
        /// Nullable linked product id with no navigation property here.
        /// </summary>
        private int? _linkedProductId;
        private int _mainMeasureUnitId;
        /// <summary>
        /// Quantity in the main unit, paired with ValuePerUnit; nothing here keeps this pair
        /// consistent with the invoice-unit pair.
        /// </summary>
        private decimal _mainQuantity;
        /// <summary>
        /// ProductCategoryId and ProductId are both nullable, so a request may name a category, a
        /// product, both or neither.
        /// </summary>
        private int? _productCategoryId;
        private int? _productId;
        /// <summary>
        /// Required id of the returned transaction row; ReturnProductTransactionRow is its object.
        /// </summary>
        private int _returnProductTransactionRowId;
        private decimal _valuePerUnit;
        private int _applicantUserId;
        /// <summary>
        /// Nullable reason id; CreditNoteReason is the matching object.
        /// </summary>
        private int? _creditNoteReasonId;

        public int? ConaiCodificationId
        {
            get { return _conaiCodificationId; }
            set { SetProperty(ref _conaiCodificationId, value); }
        }

        public int? ConaiId
        {
            get { return _conaiId; }
            set { SetProperty(ref _conaiId, value); }
        }

        public DateTime ConaiPriceDate
        {
            get { return _conaiPriceDate; }
            set { SetProperty(ref _conaiPriceDate, value); }
        }

        public decimal? ConaiWeight
        {
            get { return _conaiWeight; }
            set { SetProperty(ref _conaiWeight, value); }
        }

        public int CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public int? GrantingUserId
        {
            get { return _grantingUserId; }
            set { SetProperty(ref _grantingUserId, value); }
        }

        public int? InvoiceMeasureUnitId
        {
            get { return _invoiceMeasureUnitId; }
            set { SetProperty(ref _invoiceMeasureUnitId, value); }
        }

        public decimal InvoiceQuantity
        {
            get { return _invoiceQuantity; }
            set { SetProperty(ref _invoiceQuantity, value); }
        }

        public decimal InvoiceValuePerUnit
        {
            get { return _invoiceValuePerUnit; }
            set { SetProperty(ref _invoiceValuePerUnit, value); }
        }

        public int? LinkedProductId
        {
            get { return _linkedProductId; }
            set { SetProperty(ref _linkedProductId, value); }
        }

        public int MainMeasureUnitId
        {
            get { return _mainMeasureUnitId; }
            set { SetProperty(ref _mainMeasureUnitId, value); }
        }

        public decimal MainQuantity
        {
            get { return _mainQuantity; }
            set { SetProperty(ref _mainQuantity, value); }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int ReturnProductTransactionRowId
        {
            get { return _returnProductTransactionRowId; }
            set { SetProperty(ref _returnProductTransactionRowId, value); }
        }

        public decimal ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value); }
        }

        public int ApplicantUserId
        {
            get { return _applicantUserId; }
            set { SetProperty(ref _applicantUserId, value); }
        }

        public int? CreditNoteReasonId
        {
            get { return _creditNoteReasonId; }
            set { SetProperty(ref _creditNoteReasonId, value); }
        }

        /// <summary>
        /// ConaiId, GrantingUserId, ApplicantUserId and LinkedProductId have no navigation
        /// properties here and are held only as ids.
        /// </summary>
        public virtual ConaiCodification ConaiCodification { get; set; }
        public virtual Customer Customer { get; set; }
        /// <summary>
        /// InvoiceMeasureUnit and MainMeasureUnit share the MeasureUnit type; InvoiceMeasureUnitId
        /// and MainMeasureUnitId tell them apart.
        /// </summary>
        public virtual MeasureUnit InvoiceMeasureUnit { get; set; }
        public virtual ProductTransactionRow ReturnProductTransactionRow { get; set; }
        public virtual CreditNoteReason CreditNoteReason { get; set; }
        public virtual Product Product { get; set; }
        public virtual MeasureUnit MainMeasureUnit { get; set; }
    }
}
