using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class BackInStockPallet : BaseEntity
    {
        private bool _managed;
        private int? _outboundProductTransactionRowId;
        private string _pallet;
        private int _palletId;
        private int _depositId;
        private int _transactionTypeId;

        public bool Managed
        {
            get { return _managed; }
            set { SetProperty(ref _managed, value, nameof(Managed)); }
        }

        public int? OutboundProductTransactionRowId
        {
            get { return _outboundProductTransactionRowId; }
            set { SetProperty(ref _outboundProductTransactionRowId, value, nameof(OutboundProductTransactionRowId)); }
        }

        public string Pallet
        {
            get { return _pallet; }
            set { SetProperty(ref _pallet, value, nameof(Pallet)); }
        }

        public int PalletId
        {
            get { return _palletId; }
            set { SetProperty(ref _palletId, value, nameof(PalletId)); }
        }

        public int DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value, nameof(DepositId)); }
        }

        public int TransactionTypeId
        {
            get { return _transactionTypeId; }
            set { SetProperty(ref _transactionTypeId, value, nameof(TransactionTypeId)); }
        }

        public virtual ProductTransactionRow OutboundProductTransactionRow { get; set; }
    }
}
