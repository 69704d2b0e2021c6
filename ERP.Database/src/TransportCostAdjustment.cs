/*
 * Models a transport cost adjustment that can nest under another adjustment, forming a tree
 * through FatherTransportCostAdjustmentId, the FatherTransportCostAdjustment navigation and the
 * ChildrenTransportCostAdjustments collection. Each row carries a condition, a relation with its
 * value and an optional value type. Both the relation value and the adjustment value are kept as
 * strings. As in the other entities, setters go through SetProperty from BaseEntity, and the base
 * Id, IsDeleted and timestamps are overridden.
 */
namespace ERP.Database
{
    using System;
    
    public partial class TransportCostAdjustment : BaseEntity
    {

        private int _id;
        /// <summary>
        /// Only TableId has a navigation property (Table); TableRecordId is a bare integer with no
        /// typed reference in this class.
        /// </summary>
        private int _tableId;
        private int _tableRecordId;
        /// <summary>
        /// Null marks an adjustment with no father, that is, the top of a tree.
        /// </summary>
        private Nullable<int> _fatherTransportCostAdjustmentId;
        private int _adjustmentConditionId;
        private int _adjustmentRelationId;
        /// <summary>
        /// Kept as a string, so any numeric meaning has to be parsed outside this class, which does
        /// no format checking.
        /// </summary>
        private string _adjustmentRelationValue;
        /// <summary>
        /// Nullable, unlike the condition and relation ids, so an adjustment can omit its value
        /// type.
        /// </summary>
        private Nullable<int> _adjustmentValueTypeId;
        private string _adjustmentValue;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;
    
        public TransportCostAdjustment()
        {
            IsDeleted = false;
            // The children collection starts empty, so a new adjustment is a leaf until children
            // are added to it.
            ChildrenTransportCostAdjustments = new System.Collections.ObjectModel.ObservableCollection<TransportCostAdjustment>();
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value); }
        }

        public int TableRecordId
        {
            get { return _tableRecordId; }
            set { SetProperty(ref _tableRecordId, value); }
        }

        public Nullable<int> FatherTransportCostAdjustmentId
        {
            get { return _fatherTransportCostAdjustmentId; }
            set { SetProperty(ref _fatherTransportCostAdjustmentId, value); }
        }

        public int AdjustmentConditionId
        {
            get { return _adjustmentConditionId; }
            set { SetProperty(ref _adjustmentConditionId, value); }
        }

        public int AdjustmentRelationId
        {
            get { return _adjustmentRelationId; }
            set { SetProperty(ref _adjustmentRelationId, value); }
        }

        public string AdjustmentRelationValue
        {
            get { return _adjustmentRelationValue; }
            set { SetProperty(ref _adjustmentRelationValue, value); }
        }

        public Nullable<int> AdjustmentValueTypeId
        {
            get { return _adjustmentValueTypeId; }
            set { SetProperty(ref _adjustmentValueTypeId, value); }
        }

        public string AdjustmentValue
        {
            get { return _adjustmentValue; }
            set { SetProperty(ref _adjustmentValue, value); }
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

        public virtual Table Table { get; set; }
    
        public virtual ComboBoxItem AdjustmentConditionIdComboBoxItem { get; set; }
    
        public virtual ComboBoxItem AdjustmentRelationIdComboBoxItem { get; set; }
    
        public virtual ComboBoxItem AdjustmentValueTypeIdComboBoxItem { get; set; }
    
        public virtual System.Collections.ObjectModel.ObservableCollection<TransportCostAdjustment> ChildrenTransportCostAdjustments { get; set; }
    
        public virtual TransportCostAdjustment FatherTransportCostAdjustment { get; set; }

    }
}
