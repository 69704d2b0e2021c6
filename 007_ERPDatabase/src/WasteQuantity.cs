using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class WasteQuantity : BaseEntity
    {
        private int _productTransactionRowId;
        private decimal _quantity;
        private int? _wasteReasonId;

        public int ProductTransactionRowId
        {
            get { return _productTransactionRowId; }
            set { SetProperty(ref _productTransactionRowId, value, nameof(ProductTransactionRowId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public int? WasteReasonId
        {
            get { return _wasteReasonId; }
            set { SetProperty(ref _wasteReasonId, value, nameof(WasteReasonId)); }
        }

        public virtual ProductTransactionRow ProductTransactionRow { get; set; }
    }
}
