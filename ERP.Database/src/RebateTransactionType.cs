using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a rebate to a transaction type it counts.
    /// </summary>
    public class RebateTransactionType : BaseEntity
    {
        private int _rebateId;
        private int _transactionTypeId;

        public int RebateId
        {
            get { return _rebateId; }
            set { SetProperty(ref _rebateId, value); }
        }

        public int TransactionTypeId
        {
            get { return _transactionTypeId; }
            set { SetProperty(ref _transactionTypeId, value); }
        }
    }
}
