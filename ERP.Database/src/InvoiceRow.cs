/*
 * Holds one invoice line: product, category, measure unit, quantity, value per unit and row
 * number. It links to its invoice and to the product transaction row it bills. The constructor
 * creates the OrderExpenses collection, so expenses can be attached to a new line at once.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// One row of an invoice: product, quantity and value per unit, with its transaction row.
    /// </summary>
    public class InvoiceRow : BaseEntity
    {
        /// <summary>
        /// All ids here are non-nullable ints, so every link defaults to 0 until it is assigned,
        /// unlike the optional links on Invoice.
        /// </summary>
        private int _invoiceId;
        private int _measureUnitId;
        private int _productCategoryId;
        private int _productId;
        private int _productTransactionRowId;
        /// <summary>
        /// Quantity and ValuePerUnit are both non-nullable decimals, so a line value is their plain
        /// product and is never null. For example, 12.5 * 4.20 gives 52.500.
        /// </summary>
        private decimal _quantity;
        /// <summary>
        /// RowNumber is stored as given. Nothing here keeps it unique or consecutive within the
        /// invoice.
        /// </summary>
        private int _rowNumber;
        private decimal _valuePerUnit;

        public InvoiceRow()
        {
            OrderExpenses = new ObservableCollection<OrderExpense>();
        }

        public int InvoiceId
        {
            get { return _invoiceId; }
            set { SetProperty(ref _invoiceId, value); }
        }

        public int MeasureUnitId
        {
            get { return _measureUnitId; }
            set { SetProperty(ref _measureUnitId, value); }
        }

        public int ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int ProductTransactionRowId
        {
            get { return _productTransactionRowId; }
            set { SetProperty(ref _productTransactionRowId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { SetProperty(ref _rowNumber, value); }
        }

        public decimal ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value); }
        }

        /// <summary>
        /// InvoiceId and the Invoice navigation, like ProductId and Product, are set separately,
        /// and this class does not keep them in step.
        /// </summary>
        public virtual ObservableCollection<OrderExpense> OrderExpenses { get; set; }
        public virtual Invoice Invoice { get; set; }
        public virtual ProductTransactionRow ProductTransactionRow { get; set; }
        public virtual Product Product { get; set; }
    }
}
