/*
 * Holds one pallet rule row for a transaction type as a bindable entity. Each column sits in a
 * private field, and every setter hands that field to SetProperty, which is inherited from
 * BaseEntity. Id, IsDeleted, CreatedAt and UpdatedAt override base members. A rule carries a
 * Sequence number, and its nullable subject type ids let either end of the rule stay unset.
 */
namespace ERP.Database
{
    using System;
    
    public partial class TransactionTypePalletRule : BaseEntity
    {

        private int _id;
        private int _transactionTypeId;
        private int _sequence;
        /// <summary>
        /// Null means the rule names no source subject type. The non-nullable ids below always hold
        /// some value, with 0 as the int default until one is assigned.
        /// </summary>
        private Nullable<int> _fromSubjectTypeId;
        private Nullable<int> _toSubjectTypeId;
        private int _productTypeId;
        private int _quantityTypeId;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;
    
        public TransactionTypePalletRule()
        {
            // Assigning through the property rather than the field sends the initial value through
            // SetProperty, the same path as any later change.
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int TransactionTypeId
        {
            get { return _transactionTypeId; }
            set { SetProperty(ref _transactionTypeId, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public Nullable<int> FromSubjectTypeId
        {
            get { return _fromSubjectTypeId; }
            set { SetProperty(ref _fromSubjectTypeId, value); }
        }

        public Nullable<int> ToSubjectTypeId
        {
            get { return _toSubjectTypeId; }
            set { SetProperty(ref _toSubjectTypeId, value); }
        }

        public int ProductTypeId
        {
            get { return _productTypeId; }
            set { SetProperty(ref _productTypeId, value); }
        }

        public int QuantityTypeId
        {
            get { return _quantityTypeId; }
            set { SetProperty(ref _quantityTypeId, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override System.DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override System.DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        /// <summary>
        /// These navigation members are plain auto-properties, so they stay null until something
        /// assigns them; the constructor sets none of them.
        /// </summary>
        public virtual ComboBoxItem FromSubjectTypeIdComboBoxItem { get; set; }
    
        public virtual ComboBoxItem ToSubjectTypeIdComboBoxItem { get; set; }
    
        public virtual ComboBoxItem ProductTypeIdComboBoxItem { get; set; }
    
        public virtual ComboBoxItem QuantityTypeIdComboBoxItem { get; set; }
    
        public virtual TransactionType TransactionType { get; set; }

    }
}
