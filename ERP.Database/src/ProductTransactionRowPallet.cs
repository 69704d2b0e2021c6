/*
 * Joins one product transaction row to one pallet with a quantity, so a row can hold several such
 * records, each with its own quantity. The parent row lists them in ProductTransactionRowPallets,
 * and the two ids and the two navigation objects are assigned separately.
 */
using System;

namespace ERP.Database
{
    public class ProductTransactionRowPallet : BaseEntity
    {
        public ProductTransactionRowPallet()
        {
            IsDeleted = false;
        }

        #region Properties
        private int _id;
        public override int Id { get { return _id; } set { SetProperty<int>(ref _id, value); } }

        private int _productTransactionRowId;
        public int ProductTransactionRowId { get { return _productTransactionRowId; } set { SetProperty<int>(ref _productTransactionRowId, value); } }

        private int _palletId;
        public int PalletId { get { return _palletId; } set { SetProperty<int>(ref _palletId, value); } }

        private decimal _quantity;
        /// <summary>
        /// Decimal, so fractional quantities are allowed; nothing here checks it against the row's
        /// MainQuantity or against the sum over the row's other pallet records.
        /// </summary>
        public decimal Quantity { get { return _quantity; } set { SetProperty<decimal>(ref _quantity, value); } }

        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty<bool>(ref _isDeleted, value); } }

        private DateTime _createdAt;
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty<DateTime>(ref _createdAt, value); } }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty<DateTime>(ref _updatedAt, value); } }

        #endregion Properties

        #region Navigation Properties
        public virtual ProductTransactionRow ProductTransactionRow { get; set; }
        public virtual Pallet Pallet { get; set; }
        #endregion Navigation Properties


    }
}
