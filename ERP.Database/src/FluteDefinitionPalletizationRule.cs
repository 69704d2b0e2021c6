/*
 * Models the palletization rules of a flute definition as a tree. Each rule belongs to one
 * FluteDefinition and may hang under a parent rule through FatherPalletizationRuleId, with its own
 * children in ChildrenFluteDefinitionPalletizationRules. A rule pairs a condition and a relation,
 * both stored as ids with ComboBoxItem navigations, with a text value and a sheets-per-stack
 * count.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class FluteDefinitionPalletizationRule : BaseEntity
    {
        /// <summary>
        /// The child collection starts empty, so a new rule is a leaf until children are added.
        /// </summary>
        public FluteDefinitionPalletizationRule()
        {
            IsDeleted = false;
            ChildrenFluteDefinitionPalletizationRules = new ObservableCollection<FluteDefinitionPalletizationRule>();
        }

        #region Properties
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private int _fluteDefinitionId;
        public int FluteDefinitionId
        {
            get { return _fluteDefinitionId; }
            set { SetProperty(ref _fluteDefinitionId, value); }
        }

        /// <summary>
        /// Null marks a root rule with no parent, and nothing here stops a rule from naming itself
        /// or a descendant as its parent.
        /// </summary>
        private int? _fatherPalletizationRuleId;
        public int? FatherPalletizationRuleId
        {
            get { return _fatherPalletizationRuleId; }
            set { SetProperty(ref _fatherPalletizationRuleId, value); }
        }

        private int _ruleConditionId;
        public int RuleConditionId
        {
            get { return _ruleConditionId; }
            set { SetProperty(ref _ruleConditionId, value); }
        }

        private int _ruleRelationId;
        public int RuleRelationId
        {
            get { return _ruleRelationId; }
            set { SetProperty(ref _ruleRelationId, value); }
        }

        /// <summary>
        /// This is held as text whatever relation is selected, so it is neither parsed nor checked
        /// against the relation here, and null or empty strings are accepted.
        /// </summary>
        private string _ruleRelationValue;
        public string RuleRelationValue
        {
            get { return _ruleRelationValue; }
            set { SetProperty(ref _ruleRelationValue, value); }
        }

        /// <summary>
        /// A plain int with no bounds check, so 0 or negative counts are stored as given.
        /// </summary>
        private int _sheetsPerStack;
        public int SheetsPerStack
        {
            get { return _sheetsPerStack; }
            set { SetProperty(ref _sheetsPerStack, value); }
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
        #endregion
        #region Navigation Properties

        public virtual FluteDefinition FluteDefinition { get; set; }
        public virtual ComboBoxItem RuleConditionIdComboBoxItem { get; set; }
        public virtual ComboBoxItem RuleRelationIdComboBoxItem { get; set; }
        public virtual ObservableCollection<FluteDefinitionPalletizationRule> ChildrenFluteDefinitionPalletizationRules { get; set; }
        public virtual FluteDefinitionPalletizationRule FatherFluteDefinitionPalletizationRule { get; set; }

        #endregion
    }
}
