/*
 * Holds one link between a purchase order reason and a transaction type as a pair of ids, each
 * written through SetProperty; a reason gathers these rows in its
 * PurchaseOrderReasonTransactionTypes collection.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a purchase order reason to a transaction type.
    /// </summary>
    public class PurchaseOrderReasonTransactionType : BaseEntity
    {
        private int _purchaseOrderReasonId;
        private int _transactionTypeId;

        public int PurchaseOrderReasonId
        {
            get { return _purchaseOrderReasonId; }
            set { SetProperty(ref _purchaseOrderReasonId, value); }
        }

        public int TransactionTypeId
        {
            get { return _transactionTypeId; }
            set { SetProperty(ref _transactionTypeId, value); }
        }
    }
}
