/*
 * Holds one machine adjustment record as a BaseEntity subclass. Each scalar value lives in a
 * private backing field and is written through SetProperty, so every assignment takes the same
 * path, including the one in the constructor. The type refers to itself: FatherMachineAdjustmentId
 * and FatherMachineAdjustment point to another adjustment, and ChildrenMachineAdjustments holds
 * adjustments that hang below this one, which lets records form a tree. The navigation members are
 * plain virtual auto-properties that do not go through SetProperty.
 */
#region

using System;
using System.Collections.ObjectModel;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;

#endregion

namespace ERP.Database
{
    public class MachineAdjustment : BaseEntity
    {
        #region Public Constructors

        /// <summary>
        /// IsDeleted is set through the property, so the write passes through SetProperty. The
        /// child collection is created here so that code adding children to a newly built object
        /// never meets null. Its public setter still lets a caller replace it.
        /// </summary>
        public MachineAdjustment()
        {
            IsDeleted = false;
            ChildrenMachineAdjustments = new ObservableCollection<MachineAdjustment>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Id, IsDeleted, CreatedAt and UpdatedAt override BaseEntity members, so code that holds a
        /// BaseEntity reference reads and writes these same backing fields.
        /// </summary>
        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public int MachineId
        {
            get => _machineId;
            set => SetProperty(ref _machineId, value);
        }

        /// <summary>
        /// Nullable, so an adjustment can exist without pointing at another adjustment. Nothing in
        /// this class keeps this id in step with FatherMachineAdjustment; the two are set
        /// independently.
        /// </summary>
        public int? FatherMachineAdjustmentId
        {
            get => _fatherMachineAdjustmentId;
            set => SetProperty(ref _fatherMachineAdjustmentId, value);
        }

        public int AdjustmentConditionId
        {
            get => _adjustmentConditionId;
            set => SetProperty(ref _adjustmentConditionId, value);
        }

        public int AdjustmentRelationId
        {
            get => _adjustmentRelationId;
            set => SetProperty(ref _adjustmentRelationId, value);
        }

        /// <summary>
        /// AdjustmentRelationValue and AdjustmentValue are stored as strings, and this class does
        /// no parsing or validation of them.
        /// </summary>
        public string AdjustmentRelationValue
        {
            get => _adjustmentRelationValue;
            set => SetProperty(ref _adjustmentRelationValue, value);
        }

        /// <summary>
        /// Unlike the condition and relation ids, the value type id is nullable, so an adjustment
        /// can exist with no value type chosen.
        /// </summary>
        public int? AdjustmentValueTypeId
        {
            get => _adjustmentValueTypeId;
            set => SetProperty(ref _adjustmentValueTypeId, value);
        }

        public string AdjustmentValue
        {
            get => _adjustmentValue;
            set => SetProperty(ref _adjustmentValue, value);
        }

        public bool IsProductionAdjustment
        {
            get => _isProductionAdjustment;
            set => SetProperty(ref _isProductionAdjustment, value);
        }

        public override bool IsDeleted
        {
            get => _isDeleted;
            set => SetProperty(ref _isDeleted, value);
        }

        public override DateTime CreatedAt
        {
            get => _createdAt;
            set => SetProperty(ref _createdAt, value);
        }

        public override DateTime UpdatedAt
        {
            get => _updatedAt;
            set => SetProperty(ref _updatedAt, value);
        }

        /// <summary>
        /// Nullable decimal, so null is distinct from zero. A new adjustment starts as null, not 0.
        /// </summary>
        public decimal? MinimumProductionTime
        {
            get => _minimumProductionTime;
            set => SetProperty(ref _minimumProductionTime, value);
        }
        /// <summary>
        /// The constructor does not set this value, so a new adjustment reads Sequence as 0 until
        /// one is assigned.
        /// </summary>
        public int Sequence
        {
            get => _sequence;
            set => SetProperty(ref _sequence, value);
        }
        #endregion

        #region Public Virtual

        public virtual Machine Machine { get; set; }

        /// <summary>
        /// Adding to or removing from the collection raises ObservableCollection's own
        /// CollectionChanged event. Replacing the whole collection through this setter skips
        /// SetProperty.
        /// </summary>
        public virtual ObservableCollection<MachineAdjustment> ChildrenMachineAdjustments { get; set; }
        public virtual MachineAdjustment FatherMachineAdjustment { get; set; }

        /// <summary>
        /// The three ComboBoxItem members match AdjustmentConditionId, AdjustmentRelationId and
        /// AdjustmentValueTypeId only by name; nothing here copies a value between an id and its
        /// item.
        /// </summary>
        public virtual ComboBoxItem AdjustmentConditionIdComboBoxItem { get; set; }

        public virtual ComboBoxItem AdjustmentRelationIdComboBoxItem { get; set; }

        public virtual ComboBoxItem AdjustmentValueTypeIdComboBoxItem { get; set; }
        

        #endregion

        #region private Fields

        private int _id;

        private int _machineId;

        private int? _fatherMachineAdjustmentId;

        private int _adjustmentConditionId;

        private int _adjustmentRelationId;

        private string _adjustmentRelationValue;

        private int? _adjustmentValueTypeId;

        private string _adjustmentValue;

        private bool _isProductionAdjustment;

        private bool _isDeleted;

        private DateTime _createdAt;

        private DateTime _updatedAt;

        private decimal? _minimumProductionTime;

        private int _sequence;
        #endregion
    }
}
