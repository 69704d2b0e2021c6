using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CertificationRule : BaseEntity
    {
        private string _creditGroup;
        private int _depositId;
        private int? _holderDepositId;
        private int? _productGroupId;
        private int _transactionTypeId;
        private bool _shouldReverseSign;

        public string CreditGroup
        {
            get { return _creditGroup; }
            set { SetProperty(ref _creditGroup, value, nameof(CreditGroup)); }
        }

        public int DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value, nameof(DepositId)); }
        }

        public int? HolderDepositId
        {
            get { return _holderDepositId; }
            set { SetProperty(ref _holderDepositId, value, nameof(HolderDepositId)); }
        }

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set { SetProperty(ref _productGroupId, value, nameof(ProductGroupId)); }
        }

        public int TransactionTypeId
        {
            get { return _transactionTypeId; }
            set { SetProperty(ref _transactionTypeId, value, nameof(TransactionTypeId)); }
        }

        public bool ShouldReverseSign
        {
            get { return _shouldReverseSign; }
            set { SetProperty(ref _shouldReverseSign, value, nameof(ShouldReverseSign)); }
        }

        public virtual Deposit Deposit { get; set; }
        public virtual ProductGroup ProductGroup { get; set; }
        public virtual TransactionType TransactionType { get; set; }
        public virtual Deposit HolderDeposit { get; set; }
    }
}
