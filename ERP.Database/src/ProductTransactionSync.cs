/*
 * Logs one sync record against a product transaction: a free-text Type, the ProductTransactionId
 * it refers to and a TimeStamp. Nothing in the class limits a transaction to one record, so
 * several can point at the same transaction.
 */
using System;

namespace ERP.Database
{
    public class ProductTransactionSync : BaseEntity
    {
        public ProductTransactionSync()
        {
            IsDeleted = false;
        }


        #region Properties
        private int _id;
        public override int Id { get { return _id; } set { SetProperty<int>(ref _id, value); } }

        private string _type;
        /// <summary>
        /// Plain string, so any value, null included, is accepted.
        /// </summary>
        public string Type { get { return _type; } set { SetProperty<string>(ref _type, value); } }

        private int _productTransactionId;
        public int ProductTransactionId { get { return _productTransactionId; } set { SetProperty<int>(ref _productTransactionId, value); } }

        private DateTime _timeStamp;
        /// <summary>
        /// Separate from CreatedAt and UpdatedAt and never set by this class.
        /// </summary>
        public DateTime TimeStamp { get { return _timeStamp; } set { SetProperty<DateTime>(ref _timeStamp, value); } }

        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty<bool>(ref _isDeleted, value); } }

        private DateTime _createdAt;
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty<DateTime>(ref _createdAt, value); } }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty<DateTime>(ref _updatedAt, value); } }

        #endregion Properties

        #region Navigation Properties
        public virtual ProductTransaction ProductTransaction { get; set; }

        #endregion Navigation Properties




    }
}
