/*
 * Holds one certification rule keyed by transaction type, deposit and optional product group. It
 * also carries a credit group, an optional holder deposit and a flag for reversing the sign. Each
 * value is stored through SetProperty from BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A certification rule for a transaction type, deposit and product group: credit group, holder deposit and sign.
    /// </summary>
    public class CertificationRule : BaseEntity
    {
        private string _creditGroup;
        private int _depositId;
        /// <summary>
        /// Deposit and HolderDeposit both point at the Deposit type, so a rule can reference two
        /// deposits, possibly the same one. HolderDepositId may stay null.
        /// </summary>
        private int? _holderDepositId;
        private int? _productGroupId;
        private int _transactionTypeId;
        /// <summary>
        /// Defaults to false until set; the class itself never applies it to any amount.
        /// </summary>
        private bool _shouldReverseSign;

        public string CreditGroup
        {
            get { return _creditGroup; }
            set { SetProperty(ref _creditGroup, value); }
        }

        public int DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        public int? HolderDepositId
        {
            get { return _holderDepositId; }
            set { SetProperty(ref _holderDepositId, value); }
        }

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set { SetProperty(ref _productGroupId, value); }
        }

        public int TransactionTypeId
        {
            get { return _transactionTypeId; }
            set { SetProperty(ref _transactionTypeId, value); }
        }

        public bool ShouldReverseSign
        {
            get { return _shouldReverseSign; }
            set { SetProperty(ref _shouldReverseSign, value); }
        }

        public virtual Deposit Deposit { get; set; }
        public virtual ProductGroup ProductGroup { get; set; }
        public virtual TransactionType TransactionType { get; set; }
        public virtual Deposit HolderDeposit { get; set; }
    }
}
