/*
 * Stores palletization rules for a pallet type as a tree: a rule may point to a parent rule
 * through FatherPalletizationRuleId and holds its own children in
 * ChildrenPalletTypePalletizationRules. Each rule pairs a condition and a relation, both tied to
 * ComboBoxItem entries, with a text value, and records bundle counts across the pallet width and
 * along its length. Setters forward to the inherited SetProperty.
 */
namespace ERP.Database
{
    using System;
    using System.Collections.ObjectModel;

    public class PalletTypePalletizationRule : BaseEntity
    {
        private int _id;
        private int _palletTypeId;
        private int? _fatherPalletizationRuleId;
        private int _ruleConditionId;
        private int _ruleRelationId;
        private string _ruleRelationValue;
        private int _palletNumBundleWidth;
        private int _palletNumBundleLength;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public PalletTypePalletizationRule()
        {
            IsDeleted = false;

            // The child list starts empty so rules can be nested under a new rule without a null
            // check.
            ChildrenPalletTypePalletizationRules = new ObservableCollection<PalletTypePalletizationRule>();
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int PalletTypeId
        {
            get { return _palletTypeId; }
            set { SetProperty(ref _palletTypeId, value); }
        }

        /// <summary>
        /// Null marks a top-level rule with no parent; a value names the parent rule, which
        /// FatherPalletTypePalletizationRule refers to.
        /// </summary>
        public int? FatherPalletizationRuleId
        {
            get { return _fatherPalletizationRuleId; }
            set { SetProperty(ref _fatherPalletizationRuleId, value); }
        }

        public int RuleConditionId
        {
            get { return _ruleConditionId; }
            set { SetProperty(ref _ruleConditionId, value); }
        }

        public int RuleRelationId
        {
            get { return _ruleRelationId; }
            set { SetProperty(ref _ruleRelationId, value); }
        }

        /// <summary>
        /// The value that goes with the chosen relation is kept as free text, not as a typed
        /// number.
        /// </summary>
        public string RuleRelationValue
        {
            get { return _ruleRelationValue; }
            set { SetProperty(ref _ruleRelationValue, value); }
        }

        /// <summary>
        /// Both bundle counts are required ints and read 0 until a rule sets them.
        /// </summary>
        public int PalletNumBundleWidth
        {
            get { return _palletNumBundleWidth; }
            set { SetProperty(ref _palletNumBundleWidth, value); }
        }

        public int PalletNumBundleLength
        {
            get { return _palletNumBundleLength; }
            set { SetProperty(ref _palletNumBundleLength, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        // Navigation properties
        public virtual PalletType PalletType { get; set; }

        public virtual ComboBoxItem RuleConditionIdComboBoxItem { get; set; }
        public virtual ComboBoxItem RuleRelationIdComboBoxItem { get; set; }

        /// <summary>
        /// Children and father form the two sides of the same self-reference, so a rule can be
        /// walked both down and up the tree.
        /// </summary>
        public virtual ObservableCollection<PalletTypePalletizationRule> ChildrenPalletTypePalletizationRules { get; set; }
        public virtual PalletTypePalletizationRule FatherPalletTypePalletizationRule { get; set; }
    }
}
