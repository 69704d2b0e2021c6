/*
 * Holds one invoice row as a view record. It carries product, category and group details; the
 * quantity, unit value and measure unit; the stored amount, VAT, discount and net figures; and
 * links to the owning invoice, a product transaction row, a sales order and a trip. InvoiceItem
 * sums the five amount fields of its rows into its own totals. GetEntity turns the view back into
 * an InvoiceRow entity, copying only keys, quantity and unit value and dropping the descriptive
 * and amount fields.
 */
using System;

namespace ERP.Database.Views
{
    public class InvoiceRowItem : BaseViewItem
    {
        private int _id;
        public override int Id { get => _id; set => _id = value; }
        private string _productTransactionRow;
        public string ProductTransactionRow { get => _productTransactionRow; set => _productTransactionRow = value; }
        private int _productTransactionRowId;
        public int ProductTransactionRowId { get => _productTransactionRowId; set => _productTransactionRowId = value; }
        private int _productId;
        public int ProductId { get => _productId; set => _productId = value; }
        private string _productCode;
        public string ProductCode { get => _productCode; set => _productCode = value; }
        private string _description1;
        public string Description1 { get => _description1; set => _description1 = value; }
        private string _description2;
        public string Description2 { get => _description2; set => _description2 = value; }
        private string _description3;
        public string Description3 { get => _description3; set => _description3 = value; }
        private string _invoiceMeasureUnit;
        public string InvoiceMeasureUnit { get => _invoiceMeasureUnit; set => _invoiceMeasureUnit = value; }
        private int _invoiceMeasureUnitId;
        public int InvoiceMeasureUnitId { get => _invoiceMeasureUnitId; set => _invoiceMeasureUnitId = value; }
        /// <summary>
        /// Quantity, unit value and the amounts below are stored separately, and nothing here
        /// derives Amount from quantity times unit value, so they stay exactly as loaded.
        /// </summary>
        private decimal _invoiceQuantity;
        public decimal InvoiceQuantity { get => _invoiceQuantity; set => _invoiceQuantity = value; }
        private decimal _invoiceValuePerUnit;
        public decimal InvoiceValuePerUnit { get => _invoiceValuePerUnit; set => _invoiceValuePerUnit = value; }
        private int _productCategoryId;
        public int ProductCategoryId { get => _productCategoryId; set => _productCategoryId = value; }
        private string _productCategoryDescription;
        public string ProductCategoryDescription { get => _productCategoryDescription; set => _productCategoryDescription = value; }
        /// <summary>
        /// These five amount fields are non-nullable and default to 0. InvoiceItem's totals add
        /// them across all rows, so a row that was never given an amount still counts as 0.
        /// </summary>
        private decimal _amount;
        public decimal Amount { get => _amount; set => _amount = value; }
        private decimal _vatAmount;
        public decimal VatAmount { get => _vatAmount; set => _vatAmount = value; }
        private decimal _discountAmount;
        public decimal DiscountAmount { get => _discountAmount; set => _discountAmount = value; }
        private decimal _netAmountWithVat;
        public decimal NetAmountWithVat { get => _netAmountWithVat; set => _netAmountWithVat = value; }
        private decimal _netAmountWithoutVat;
        public decimal NetAmountWithoutVat { get => _netAmountWithoutVat; set => _netAmountWithoutVat = value; }
        /// <summary>
        /// GetEntity copies this value and never reads the InvoiceItem navigation, so changing only
        /// the navigation does not change which invoice the built entity belongs to.
        /// </summary>
        private int _invoiceId;
        public int InvoiceId { get => _invoiceId; set => _invoiceId = value; }
        private int _productGroupDecimalsNumber;
        public int ProductGroupDecimalsNumber { get => _productGroupDecimalsNumber; set => _productGroupDecimalsNumber = value; }
        private int _productGroupPriceDecimalsNumber;
        public int ProductGroupPriceDecimalsNumber { get => _productGroupPriceDecimalsNumber; set => _productGroupPriceDecimalsNumber = value; }
        private string _productGroupDescription;
        public string ProductGroupDescription { get => _productGroupDescription; set => _productGroupDescription = value; }
        private DateTime _createdAt;
        public DateTime CreatedAt { get => _createdAt; set => _createdAt = value; }
        private int _rowNumber;
        public int RowNumber { get => _rowNumber; set => _rowNumber = value; }
        /// <summary>
        /// VatId, SalesOrderId and TripId are nullable, so a row may carry no VAT id, no sales
        /// order and no trip.
        /// </summary>
        private int? _vatId;
        public int? VatId { get => _vatId; set => _vatId = value; }
        private string _orderCustomerReference;
        public string OrderCustomerReference { get => _orderCustomerReference; set => _orderCustomerReference = value; }
        private int? _salesOrderId;
        public int? SalesOrderId { get => _salesOrderId; set => _salesOrderId = value; }
        private string _salesOrderNumber;
        public string SalesOrderNumber { get => _salesOrderNumber; set => _salesOrderNumber = value; }
        private int? _tripId;
        public int? TripId { get => _tripId; set => _tripId = value; }
        public virtual InvoiceItem InvoiceItem { get; set; }

        /// <summary>
        /// Builds a new InvoiceRow on each call. The Invoice-prefixed quantity, unit value and
        /// measure unit id go to the unprefixed Quantity, ValuePerUnit and MeasureUnitId.
        /// Descriptions, amounts, VAT, product group and order fields are not copied, and are left
        /// as the new InvoiceRow sets them.
        /// </summary>
        public InvoiceRow GetEntity()
        {
            return new InvoiceRow
            {
                Id = Id,
                RowNumber = RowNumber,
                InvoiceId = InvoiceId,
                ProductTransactionRowId= ProductTransactionRowId,
                ProductId = ProductId,
                Quantity = InvoiceQuantity,
                ValuePerUnit = InvoiceValuePerUnit,
                MeasureUnitId = InvoiceMeasureUnitId,
                ProductCategoryId = ProductCategoryId,
                CreatedAt = CreatedAt
            };
        }
    }
}
