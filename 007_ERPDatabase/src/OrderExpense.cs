using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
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
            set { SetProperty(ref _expense, value, nameof(Expense)); }
        }

        public int? OriginalAdditionalExpenseId
        {
            get { return _originalAdditionalExpenseId; }
            set { SetProperty(ref _originalAdditionalExpenseId, value, nameof(OriginalAdditionalExpenseId)); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public int? InvoiceRowId
        {
            get { return _invoiceRowId; }
            set { SetProperty(ref _invoiceRowId, value, nameof(InvoiceRowId)); }
        }

        public int? OrderId
        {
            get { return _orderId; }
            set { SetProperty(ref _orderId, value, nameof(OrderId)); }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { SetProperty(ref _productionOrderRowId, value, nameof(ProductionOrderRowId)); }
        }

        public int? SalesOrderRowId
        {
            get { return _salesOrderRowId; }
            set { SetProperty(ref _salesOrderRowId, value, nameof(SalesOrderRowId)); }
        }

        public virtual InvoiceRow InvoiceRow { get; set; }
    }
}
