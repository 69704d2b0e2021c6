/*
 * Describes one rule that links a source transaction type (TransactionTypeId) to a generated one
 * (GeneratedTransactionTypeId). It also carries eight further integer ids, named for document
 * number, document date, holder, destination, deposit, and sales, purchase and production orders.
 * Like the other BaseEntity types, each value sits in a private field, and every setter passes it
 * by ref to the inherited SetProperty. Two flags, UseNegativeQuantity and IsForSubcontractor,
 * complete the scalar data. Navigation properties at the end expose both transaction types plus
 * one ComboBoxItem per rule id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    public class TransactionTypeChildrenRule: BaseEntity
    {
        #region Properties
        private int _id;
        private int _transactionTypeId;
        private int _generatedTransactionTypeId;
        /// <summary>
        /// All eight rule ids are non-nullable ints, so an unset id reads 0 rather than null. A
        /// stored 0 cannot be told apart from one that was never assigned.
        /// </summary>
        private int _documentNumberRuleId;
        private int _documentDateRuleId;
        private int _holderRuleId;
        private int _destinationRuleId;
        private int _depositRuleId;
        private int _salesOrderRuleId;
        private int _purchaseOrderRuleId;
        private int _productionOrderRuleId;
        /// <summary>
        /// UseNegativeQuantity is not assigned in the constructor and so starts at the bool
        /// default, false.
        /// </summary>
        private bool _useNegativeQuantity;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        /// <summary>
        /// IsForSubcontractor is declared after the timestamps, and its accessor is the last one in
        /// the class.
        /// </summary>
        private bool _isForSubcontractor;
        #endregion

        #region Constructors
        /// <summary>
        /// Both assignments go through the property setters, so SetProperty sees them even though
        /// the values equal the bool defaults.
        /// </summary>
        public TransactionTypeChildrenRule()
        {
            this.IsDeleted = false;
            this.IsForSubcontractor = false;
        }
        #endregion

        #region Public Accessors
        /// <summary>
        ///     Gets or sets Id
        /// </summary>
        public override int Id
        { 
            // Id, IsDeleted, CreatedAt and UpdatedAt override BaseEntity members, so code working
            // through a BaseEntity reference reaches these fields.
            get { return _id; }
            set
            {
                SetProperty(ref _id, value);
            }
        }

        /// <summary>
        ///     Gets or sets TransactionTypeId
        /// </summary>
        public int TransactionTypeId
        { 
            get { return _transactionTypeId; }
            set
            {
                // Nothing in this class stops TransactionTypeId and GeneratedTransactionTypeId
                // from holding the same value.
                SetProperty(ref _transactionTypeId, value);
            }
        }

        /// <summary>
        ///     Gets or sets GeneratedTransactionTypeId
        /// </summary>
        public int GeneratedTransactionTypeId
        { 
            get { return _generatedTransactionTypeId; }
            set
            {
                SetProperty(ref _generatedTransactionTypeId, value);
            }
        }

        /// <summary>
        ///     Gets or sets DocumentNumberRuleId
        /// </summary>
        public int DocumentNumberRuleId
        { 
            get { return _documentNumberRuleId; }
            set
            {
                // Each rule id setter stores the value without checking it against any list, and
                // the matching ComboBoxItem is neither looked up nor changed here.
                SetProperty(ref _documentNumberRuleId, value);
            }
        }

        /// <summary>
        ///     Gets or sets DocumentDateRuleId
        /// </summary>
        public int DocumentDateRuleId
        { 
            get { return _documentDateRuleId; }
            set
            {
                SetProperty(ref _documentDateRuleId, value);
            }
        }

        /// <summary>
        ///     Gets or sets HolderRuleId
        /// </summary>
        public int HolderRuleId
        { 
            get { return _holderRuleId; }
            set
            {
                SetProperty(ref _holderRuleId, value);
            }
        }

        /// <summary>
        ///     Gets or sets DestinationRuleId
        /// </summary>
        public int DestinationRuleId
        { 
            get { return _destinationRuleId; }
            set
            {
                SetProperty(ref _destinationRuleId, value);
            }
        }

        /// <summary>
        ///     Gets or sets DepositRuleId
        /// </summary>
        public int DepositRuleId
        { 
            get { return _depositRuleId; }
            set
            {
                SetProperty(ref _depositRuleId, value);
            }
        }

        /// <summary>
        ///     Gets or sets SalesOrderRuleId
        /// </summary>
        public int SalesOrderRuleId
        { 
            get { return _salesOrderRuleId; }
            set
            {
                SetProperty(ref _salesOrderRuleId, value);
            }
        }

        /// <summary>
        ///     Gets or sets PurchaseOrderRuleId
        /// </summary>
        public int PurchaseOrderRuleId
        { 
            get { return _purchaseOrderRuleId; }
            set
            {
                SetProperty(ref _purchaseOrderRuleId, value);
            }
        }

        /// <summary>
        ///     Gets or sets ProductionOrderRuleId
        /// </summary>
        public int ProductionOrderRuleId
        { 
            get { return _productionOrderRuleId; }
            set
            {
                SetProperty(ref _productionOrderRuleId, value);
            }
        }

        /// <summary>
        ///     Gets or sets UseNegativeQuantity
        /// </summary>
        public bool UseNegativeQuantity
        { 
            get { return _useNegativeQuantity; }
            set
            {
                // The flag is only stored here; no quantity is negated anywhere in this class.
                SetProperty(ref _useNegativeQuantity, value);
            }
        }

        /// <summary>
        ///     Gets or sets IsDeleted
        /// </summary>
        public override bool IsDeleted
        { 
            get { return _isDeleted; }
            set
            {
                // Deletion is kept as this flag rather than by removing the object, and the setter
                // changes nothing else.
                SetProperty(ref _isDeleted, value);
            }
        }

        /// <summary>
        ///     Gets or sets CreatedAt
        /// </summary>
        public override DateTime CreatedAt
        { 
            get { return _createdAt; }
            set
            {
                SetProperty(ref _createdAt, value);
            }
        }

        /// <summary>
        ///     Gets or sets UpdatedAt
        /// </summary>
        public override DateTime UpdatedAt
        { 
            get { return _updatedAt; }
            set
            {
                SetProperty(ref _updatedAt, value);
            }
        }

        /// <summary>
        ///     Gets or sets IsForSubcontractor
        /// </summary>
        public bool IsForSubcontractor
        { 
            get { return _isForSubcontractor; }
            set
            {
                // Like UseNegativeQuantity, this flag affects no other property of this class when
                // set.
                SetProperty(ref _isForSubcontractor, value);
            }
        }
        #endregion

        #region Virtual Properties

        /// <summary>
        /// TransactionType and GeneratedTransactionType share one type and differ only by name,
        /// matching TransactionTypeId and GeneratedTransactionTypeId. As auto-properties they have
        /// no backing field and skip SetProperty.
        /// </summary>
        public virtual TransactionType TransactionType { get; set; }

        /// <summary>
        /// The eight ComboBoxItem properties pair with the eight rule ids by name. Setting either
        /// side leaves the other unchanged, so code that edits one must set the other itself.
        /// </summary>
        public virtual ComboBoxItem DocumentNumberRuleIdComboBoxItem { get; set; }

        public virtual ComboBoxItem DocumentDateRuleIdComboBoxItem { get; set; }

        public virtual ComboBoxItem HolderRuleIdComboBoxItem { get; set; }

        public virtual ComboBoxItem DestinationRuleIdComboBoxItem { get; set; }

        public virtual ComboBoxItem DepositRuleIdComboBoxItem { get; set; }

        public virtual ComboBoxItem SalesOrderRuleIdComboBoxItem { get; set; }

        public virtual ComboBoxItem PurchaseOrderRuleIdComboBoxItem { get; set; }

        public virtual ComboBoxItem ProductionOrderRuleIdComboBoxItem { get; set; }

        /// <summary>
        /// GeneratedTransactionType is the object side of GeneratedTransactionTypeId. Assigning it
        /// does not write the id field, and assigning the id does not replace this object.
        /// </summary>
        public virtual TransactionType GeneratedTransactionType { get; set; }


        #endregion
    }


}
