/*
 * Records one expense amount with optional links to a product, an invoice row, an order, a
 * production order row or a sales order row. All links are int? and start null, so the class
 * itself does not require any particular one to be set. Expense is a decimal and reads 0 until
 * set.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// An extra expense of an order, order row or invoice row.
    /// </summary>
    public class OrderExpense : BaseEntity
    {
        private decimal _expense;
        private int? _originalAdditionalExpenseId;
        private int? _productId;
        private int? _invoiceRowId;
        private int? _orderId;
        private int? _productionOrderRowId;
        private int? _salesOrderRowId;

        public decimal Expense
        {
            get { return _expense; }
            set { SetProperty(ref _expense, value); }
        }

        /// <summary>
        /// Optional; it stays null when the expense was not taken from another additional expense
        /// entry.
        /// </summary>
        public int? OriginalAdditionalExpenseId
        {
            get { return _originalAdditionalExpenseId; }
            set { SetProperty(ref _originalAdditionalExpenseId, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int? InvoiceRowId
        {
            get { return _invoiceRowId; }
            set { SetProperty(ref _invoiceRowId, value); }
        }

        public int? OrderId
        {
            get { return _orderId; }
            set { SetProperty(ref _orderId, value); }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { SetProperty(ref _productionOrderRowId, value); }
        }

        public int? SalesOrderRowId
        {
            get { return _salesOrderRowId; }
            set { SetProperty(ref _salesOrderRowId, value); }
        }

        /// <summary>
        /// The only navigation here; it pairs with InvoiceRowId, while the other ids are stored as
        /// bare values.
        /// </summary>
        public virtual InvoiceRow InvoiceRow { get; set; }
    }
}
