/*
 * Entity for one adjustment rule inside a subcontractor work catalog, forming a tree through a
 * nullable father id and a children collection. Each rule pairs a condition and a relation, both
 * resolved as ComboBoxItem navigations, with a text relation value and a decimal value, and
 * carries a Sequence number. Scalar fields write through the inherited SetProperty, and the
 * navigations are plain auto-properties.
 */
using System;

namespace ERP.Database
{
    public class SubcontractorWorkCatalogAdjustment : BaseEntity
    {
        /// <summary>
        /// Only the children collection is created here; the father, catalog and ComboBoxItem
        /// navigations stay null until they are set.
        /// </summary>
        public SubcontractorWorkCatalogAdjustment()
        {
            IsDeleted = false;
            ChildrenSubcontractorWorkCatalogAdjustments = new System.Collections.ObjectModel.ObservableCollection<SubcontractorWorkCatalogAdjustment>();
        }

        #region Genera - 0.2
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private int _sequence;
        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        private int _subcontractorWorkCatalogId;
        public int SubcontractorWorkCatalogId
        {
            get { return _subcontractorWorkCatalogId; }
            set { SetProperty(ref _subcontractorWorkCatalogId, value); }
        }

        /// <summary>
        /// Null marks a top-level rule. For example, a rule with Id 7 and FatherAdjustmentId null
        /// is a root, and a rule with FatherAdjustmentId 7 is its child in the tree.
        /// </summary>
        private int? _fatherAdjustmentId;
        public int? FatherAdjustmentId
        {
            get { return _fatherAdjustmentId; }
            set { SetProperty(ref _fatherAdjustmentId, value); }
        }

        private int _conditionId;
        public int ConditionId
        {
            get { return _conditionId; }
            set { SetProperty(ref _conditionId, value); }
        }

        private int _relationId;
        public int RelationId
        {
            get { return _relationId; }
            set { SetProperty(ref _relationId, value); }
        }

        /// <summary>
        /// The relation value is stored as text while Value is a decimal, so the two hold different
        /// kinds of data for the same rule.
        /// </summary>
        private string _relationValue;
        public string RelationValue
        {
            get { return _relationValue; }
            set { SetProperty(ref _relationValue, value); }
        }

        private decimal _value;
        public decimal Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public virtual SubcontractorWorkCatalog SubcontractorWorkCatalog { get; set; }
        /// <summary>
        /// This collection is created empty in the constructor, and the father navigation below
        /// holds the inverse link.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<SubcontractorWorkCatalogAdjustment> ChildrenSubcontractorWorkCatalogAdjustments { get; set; }
        public virtual SubcontractorWorkCatalogAdjustment FatherSubcontractorWorkCatalogAdjustment { get; set; }
        public virtual ComboBoxItem ConditionIdComboBoxItem { get; set; }
        public virtual ComboBoxItem RelationIdComboBoxItem { get; set; }
        #endregion
    }
}
