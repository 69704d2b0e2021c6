/*
 * Drives the dialog that adds a pallet type palletization rule to a rule tree. Saving puts the new
 * entity into the parent list's collection and, for a child, into its father's children. It then
 * empties the parent list's cached models so they are rebuilt from the root rules, and walks the
 * rebuilt tree to expand the branch leading to the new rule. The condition and relation combo
 * sources are read once from combo box items and cached.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.PalletTypePallettizationRules
{
    public class PalletTypePalletizationRulesAddViewModel : BaseAddViewModel<PalletTypePalletizationRuleModel, PalletTypePalletizationRule>
    {
        #region NEEDS TO BE DISPOSED
        private Dictionary<int, string> _ruleConditionsComboItems;
        private Dictionary<int, string> _rulesRelationsComboItems;
        #endregion

        public Dictionary<int, string> RuleConditionsComboItems
        {
            get
            {
                if (_ruleConditionsComboItems is null)
                {
                    // Each combo list is loaded from the items of one named combo box, skipping
                    // deleted ones, with the ComboBox navigation included for the filter. Labels
                    // come from App.Resources.GetByKey with the item's resource key and name.
                    using var comboBoxs = new ComboBoxItemModel();
                    _ruleConditionsComboItems = comboBoxs.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PalletTypePalletizationRulesConditions", new List<string>() { "ComboBox" }).Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey, x.Name) }).ToDictionary(x => x.Id, x => x.Description);
                }
                return _ruleConditionsComboItems;
            }
        }

        public Dictionary<int, string> RulesRelationsComboItems
        {
            get
            {
                if (_rulesRelationsComboItems is null)
                {
                    using var comboBoxs = new ComboBoxItemModel();
                    _rulesRelationsComboItems = comboBoxs.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachineAdjustmentsRelations", new List<string>() { "ComboBox" }).Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey, x.Name) }).ToDictionary(x => x.Id, x => x.Description);
                }
                return _rulesRelationsComboItems;
            }
        }

        public PalletTypePalletizationRulesAddViewModel(BaseInnerEditableListViewModel<PalletTypePalletizationRuleModel, PalletTypePalletizationRule> innerEditableListViewModel, PalletTypePalletizationRuleModel entityModel) : base(innerEditableListViewModel, entityModel) { }

        public override async Task CancelAsync()
        {
            // Closing goes through the dispatcher so the dialog is shut on the UI thread.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }

        public override async Task<bool> SaveAsync()
        {

            // The Contains check keeps a rule that is already in the collection from being added
            // twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity)) { SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity); }
            if (Model.Entity.FatherPalletTypePalletizationRule != null)
            {
                Model.Entity.FatherPalletTypePalletizationRule.ChildrenPalletTypePalletizationRules.Add(Model.Entity);
            }
            (SourceInnerEditableListViewModel as PalletTypePalletizationRulesInnerEditableListViewModel).ModelsList = null;
            // The assignment above drops the cached models, so this read rebuilds them from the
            // collection, with the new rule included, before the tree is searched.
            OpenTreeView((SourceInnerEditableListViewModel as PalletTypePalletizationRulesInnerEditableListViewModel).ModelsList, Model.Entity);
            return true;
        }

        /// <summary>
        /// Expands the first root whose subtree holds the given rule and stops there. Roots checked
        /// before it are set collapsed, and later roots are left unchanged. A root that is itself
        /// the rule is never matched, since only children are compared.
        /// </summary>
        public void OpenTreeView(System.Collections.ObjectModel.ObservableCollection<PalletTypePalletizationRuleModel> palletTypePalletizationRules, PalletTypePalletizationRule palletTypePalletizationRule)
        {
            foreach (PalletTypePalletizationRuleModel palletTypePalletizationRuleModel in palletTypePalletizationRules)
            {
                palletTypePalletizationRuleModel.IsExpanded = _checkAndOpen(palletTypePalletizationRuleModel, palletTypePalletizationRule);
                if (palletTypePalletizationRuleModel.IsExpanded)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Returns whether the rule is a descendant of the given model, expanding every model on
        /// the path and collapsing the match itself. Example: root A has child B and B has child C;
        /// searching for C collapses C, expands B, and the caller expands A.
        /// </summary>
        private bool _checkAndOpen(PalletTypePalletizationRuleModel palletTypePalletizationRuleModel, PalletTypePalletizationRule palletTypePalletizationRule)
        {
            foreach (PalletTypePalletizationRuleModel childPalletizationRuleModel in palletTypePalletizationRuleModel.ChildrenPalletTypePalletizationRules)
            {
                if (childPalletizationRuleModel.Entity == palletTypePalletizationRule)
                {
                    childPalletizationRuleModel.IsExpanded = false;
                    return true;
                }
                else
                {
                    childPalletizationRuleModel.IsExpanded = _checkAndOpen(childPalletizationRuleModel, palletTypePalletizationRule);
                    if (childPalletizationRuleModel.IsExpanded)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
