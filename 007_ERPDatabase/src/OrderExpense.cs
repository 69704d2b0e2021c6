using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class OrderExpense : BaseEntity
    {
        private int _expense;
        private int? _originalAdditionalExpenseId;
        private int? _productId;

        public int Expense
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
    }
}
