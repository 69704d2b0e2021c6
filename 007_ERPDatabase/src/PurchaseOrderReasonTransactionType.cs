using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PurchaseOrderReasonTransactionType : BaseEntity
    {
        private int _purchaseOrderReasonId;
        private int _transactionTypeId;

        public int PurchaseOrderReasonId
        {
            get { return _purchaseOrderReasonId; }
            set { SetProperty(ref _purchaseOrderReasonId, value, nameof(PurchaseOrderReasonId)); }
        }

        public int TransactionTypeId
        {
            get { return _transactionTypeId; }
            set { SetProperty(ref _transactionTypeId, value, nameof(TransactionTypeId)); }
        }
    }
}
