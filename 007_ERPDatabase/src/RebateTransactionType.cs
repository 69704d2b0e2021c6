using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class RebateTransactionType : BaseEntity
    {
        private int _rebateId;
        private int _transactionTypeId;

        public int RebateId
        {
            get { return _rebateId; }
            set { SetProperty(ref _rebateId, value, nameof(RebateId)); }
        }

        public int TransactionTypeId
        {
            get { return _transactionTypeId; }
            set { SetProperty(ref _transactionTypeId, value, nameof(TransactionTypeId)); }
        }
    }
}
