/*
 * Edits an existing pallet-type palletization rule in a dialog tied to the rule tree. Saving puts
 * the entity into the inner list's parent collection if it is missing, clears the inner list's
 * models so they are rebuilt from that collection, and then expands the branch that leads to the
 * rule. Cancelling closes the dialog and reloads a stored entity to discard edits. Deleting walks
 * the rule's subtree depth first, detaching unsaved entities and removing stored ones through the
 * context, then clears the list so it rebuilds. Two lazily loaded dictionaries feed the condition
 * and relation drop-downs.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.PalletTypePallettizationRules
{
    public class PalletTypePalletizationRulesEditViewModel : BaseEditViewModel<PalletTypePalletizationRuleModel, PalletTypePalletizationRule>
    {
        #region NEEDS TO BE DISPOSED

        /// <summary>
        /// Both caches start null and are filled on the first read of their property, so each
        /// instance queries the combo box items at most once.
        /// </summary>
        private Dictionary<int, string> _ruleConditionsComboItems;
        private Dictionary<int, string> _rulesRelationsComboItems;

        #endregion
        public Dictionary<int, string> RuleConditionsComboItems
        {
            get
            {
                if (_ruleConditionsComboItems is null)
                {
                    using var comboBoxs = new ComboBoxItemModel();
                    // Only non-deleted items of the conditions combo box are kept, keyed by Id,
                    // with a localized label that falls back to the stored Name when the resource
                    // key has no entry.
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
                    // The relation choices come from the machine adjustments combo box, so this
                    // drop-down lists whatever that combo box holds.
                    _rulesRelationsComboItems = comboBoxs.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachineAdjustmentsRelations", new List<string>() { "ComboBox" }).Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey, x.Name) }).ToDictionary(x => x.Id, x => x.Description);
                }
                return _rulesRelationsComboItems;
            }
        }
        public PalletTypePalletizationRulesEditViewModel(IEditableListViewModel<PalletTypePalletizationRuleModel, PalletTypePalletizationRule> editableListViewModel, PalletTypePalletizationRuleModel model) : base(editableListViewModel, model) { }
        /// <summary>
        /// SaveAsync and Delete cast SourceInnerEditableListViewModel to the tree's inner list type
        /// to clear and rebuild its ModelsList.
        /// </summary>
        public PalletTypePalletizationRulesEditViewModel(BaseInnerEditableListViewModel<PalletTypePalletizationRuleModel, PalletTypePalletizationRule> innerEditableListViewModel, PalletTypePalletizationRuleModel model) : base(innerEditableListViewModel, model) { }


        public override async Task<bool> SaveAsync()
        {

            // A rule opened from the tree may not be in the parent collection yet; the check
            // prevents a duplicate.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity)) {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity); 
            }
            (SourceInnerEditableListViewModel as PalletTypePalletizationRulesInnerEditableListViewModel).ModelsList = null;
            // Reading ModelsList right after the null assignment rebuilds the roots from
            // FatherCollection, so the expansion flags land on the new models.
            OpenTreeView((SourceInnerEditableListViewModel as PalletTypePalletizationRulesInnerEditableListViewModel).ModelsList, Model.Entity);
            return true;
        }

        public void OpenTreeView(ObservableCollection<PalletTypePalletizationRuleModel> palletTypePalletizationRulesModels, PalletTypePalletizationRule palletTypePalletizationRule)
        {
            foreach (PalletTypePalletizationRuleModel palletTypePalletizationRuleModel in palletTypePalletizationRulesModels)
            {
                // Roots before the one holding the rule are collapsed; roots after it are left as
                // they were built.
                palletTypePalletizationRuleModel.IsExpanded = _checkAndOpen(palletTypePalletizationRuleModel, palletTypePalletizationRule);
                if (palletTypePalletizationRuleModel.IsExpanded)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Example: for root A with child B, which holds target C, C is set collapsed and true is
        /// returned, B is expanded, and A is expanded by OpenTreeView.
        /// </summary>
        private bool _checkAndOpen(PalletTypePalletizationRuleModel palletTypePalletizationRuleModel, PalletTypePalletizationRule palletTypePalletizationRule)
        {
            foreach (PalletTypePalletizationRuleModel childPalletizationRuleModel in palletTypePalletizationRuleModel.ChildrenPalletTypePalletizationRules)
            {
                if (childPalletizationRuleModel.Entity == palletTypePalletizationRule)
                {
                    // Expansion marks the path down to the rule. The target itself stays
                    // collapsed, and returning true expands each caller.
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
        public override async Task CancelAsync()
        {
            // Closes the dialog first, then reloads a stored entity to throw away unsaved edits bound
            // to it. The reload awaits the database, so the entity is reset only after the dialog
            // has gone.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
            var entry = DbContext.Entry(Model.Entity);
            // An Added entity has no stored row to reload from, so only a rule already in the
            // database is reset.
            if (entry.State != EntityState.Added)
            {
                await entry.ReloadAsync();
            }
        }

        /// <summary>
        /// Deletes the whole subtree, then clears the list so the tree rebuilds without it.
        /// </summary>
        public override void Delete()
        {
            // The removal goes through the inner list's context, not this view model's own
            // DbContext.
            ChildDelete(Model, SourceInnerEditableListViewModel.DbContext);
            (SourceInnerEditableListViewModel as PalletTypePalletizationRulesInnerEditableListViewModel).ModelsList = null;
        }

        /// <summary>
        /// Children are handled before their parent, recursing to the leaves. A new (unsaved)
        /// entity is detached and taken out of the parent collection. A stored entity is marked for
        /// deletion in the context.
        /// </summary>
        private void ChildDelete(PalletTypePalletizationRuleModel m, ErpDatabaseContainer dbContext)
        {
            var activityGroupsItems = m.ChildrenPalletTypePalletizationRules;
            for (int i = 0; i < activityGroupsItems.Count; i++)
            {
                ChildDelete(activityGroupsItems[i], dbContext);
            }
            // IsNew marks an entity that was never saved; detaching it stops the context from
            // inserting it later.
            if (m.Entity.IsNew)
            {
                dbContext.Entry(m.Entity).State = EntityState.Detached;
                SourceInnerEditableListViewModel.FatherCollection.Remove(m.Entity);
            }
            else
            {
                // A stored rule is only marked for deletion here; its row is removed when the
                // context saves changes.
                dbContext.PalletTypePalletizationRules.Remove(m.Entity);
            }
        }
    }
}
