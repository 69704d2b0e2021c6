/*
 * Records one pallet back in stock, tied to the outbound transaction row it came from, with its
 * deposit, transaction type and a managed flag. Only the row and pallet ids have navigation
 * properties; deposit and transaction type are bare ids, and all ids are plain ints that read 0
 * until set.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A pallet back in stock from an outbound transaction row, and whether it has been managed.
    /// </summary>
    public class BackInStockPallet : BaseEntity
    {
        /// <summary>
        /// False on a new instance, so a freshly created record counts as not yet managed until
        /// this is set.
        /// </summary>
        private bool _managed;
        private int _outboundProductTransactionRowId;
        private int _palletId;
        private int _depositId;
        private int _transactionTypeId;

        public bool Managed
        {
            get { return _managed; }
            set { SetProperty(ref _managed, value); }
        }

        public int OutboundProductTransactionRowId
        {
            get { return _outboundProductTransactionRowId; }
            set { SetProperty(ref _outboundProductTransactionRowId, value); }
        }

        public int PalletId
        {
            get { return _palletId; }
            set { SetProperty(ref _palletId, value); }
        }

        public int DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        public int TransactionTypeId
        {
            get { return _transactionTypeId; }
            set { SetProperty(ref _transactionTypeId, value); }
        }

        public virtual ProductTransactionRow OutboundProductTransactionRow { get; set; }
        public virtual Pallet Pallet { get; set; }
    }
}
