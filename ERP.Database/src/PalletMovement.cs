/*
 * Records a quantity of one product moved within one product transaction for one subject. All
 * three ids are required ints paired with virtual navigation properties, and Quantity is a decimal
 * that reads 0 until set.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A pallet movement of a transaction: product, quantity and subject.
    /// </summary>
    public class PalletMovement : BaseEntity
    {
        private int _productId;
        private int _productTransactionId;
        private decimal _quantity;
        private int _subjectId;

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int ProductTransactionId
        {
            get { return _productTransactionId; }
            set { SetProperty(ref _productTransactionId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int SubjectId
        {
            get { return _subjectId; }
            set { SetProperty(ref _subjectId, value); }
        }

        /// <summary>
        /// Each navigation mirrors an id above it: ProductId, ProductTransactionId and SubjectId.
        /// </summary>
        public virtual Product Product { get; set; }
        public virtual ProductTransaction ProductTransaction { get; set; }
        public virtual Subject Subject { get; set; }
    }
}
