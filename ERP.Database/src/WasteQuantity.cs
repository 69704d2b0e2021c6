/*
 * A waste quantity belongs to one product transaction row, held both by its id and by its
 * navigation property, and may name a reason; every scalar is written through the base entity's
 * SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A waste quantity of a transaction row, with its reason.
    /// </summary>
    public class WasteQuantity : BaseEntity
    {
        private int _productTransactionRowId;
        private decimal _quantity;
        private int? _wasteReasonId;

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

        /// <summary>
        /// Nullable, so a quantity can be recorded without a reason.
        /// </summary>
        public int? WasteReasonId
        {
            get { return _wasteReasonId; }
            set { SetProperty(ref _wasteReasonId, value); }
        }

        public virtual ProductTransactionRow ProductTransactionRow { get; set; }
    }
}
