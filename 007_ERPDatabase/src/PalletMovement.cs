using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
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
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public int ProductTransactionId
        {
            get { return _productTransactionId; }
            set { SetProperty(ref _productTransactionId, value, nameof(ProductTransactionId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public int SubjectId
        {
            get { return _subjectId; }
            set { SetProperty(ref _subjectId, value, nameof(SubjectId)); }
        }

        public virtual Product Product { get; set; }
        public virtual ProductTransaction ProductTransaction { get; set; }
        public virtual Subject Subject { get; set; }
    }
}
