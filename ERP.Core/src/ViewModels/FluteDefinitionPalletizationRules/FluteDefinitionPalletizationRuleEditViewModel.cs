/*
 * Backs the dialog that edits an existing palletization rule in the same rule tree that the add
 * dialog uses. It offers the same two cached combo box dictionaries. Saving keeps the entity in
 * the shared FatherCollection, rebuilds the inner list's root models and expands the path to the
 * rule. Cancelling reloads the entity from the database. Deleting removes the rule and its whole
 * subtree, detaching unsaved entities and marking stored ones for removal in the context.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using System;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using ERP.Core.UserControls.FluteDefinitionPalletizationRules;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Data.Entity;

namespace ERP.Core.ViewModels.FluteDefinitionPalletizationRules
{
    public class FluteDefinitionPalletizationRuleEditViewModel : BaseEditViewModel<FluteDefinitionPalletizationRuleModel, FluteDefinitionPalletizationRule>
    {
        #region Constructors

        private Dictionary<int, string> _ruleConditionsComboItems;
        private Dictionary<int, string> _rulesRelationsComboItems;

        /// <summary>
        /// Loaded once and cached like its twin in the add view model: non-deleted items of the
        /// combo box described as FlutePalletizationRulesConditions, keyed by Id, with text from
        /// App.Resources.GetByKey.
        /// </summary>
        public Dictionary<int, string> RuleConditionsComboItems
        {
            get
            {
                if (_ruleConditionsComboItems == null)
                {
                    using (var fluteDefinitionPalletizationRuleModel = new ComboBoxItemModel())
                    {
                        _ruleConditionsComboItems = fluteDefinitionPalletizationRuleModel
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "FlutePalletizationRulesConditions", new List<string>() { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, x.Name) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _ruleConditionsComboItems;
            }
        }

        /// <summary>
        /// Same as RuleConditionsComboItems but for the combo box described as
        /// MachineAdjustmentsRelations.
        /// </summary>
        public Dictionary<int, string> RulesRelationsComboItems
        {
            get
            {
                if (_rulesRelationsComboItems == null)
                {
                    using (var fluteDefinitionPalletizationRuleModel = new ComboBoxItemModel())
                    {
                        _rulesRelationsComboItems = fluteDefinitionPalletizationRuleModel
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachineAdjustmentsRelations", new List<string>() { "ComboBox" })
                            .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, x.Name) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _rulesRelationsComboItems;
            }
        }

        /// <summary>
        /// Used when the dialog is opened from a top-level editable list.
        /// </summary>
        public FluteDefinitionPalletizationRuleEditViewModel(
            IEditableListViewModel<FluteDefinitionPalletizationRuleModel, FluteDefinitionPalletizationRule> editableListViewModel,
            FluteDefinitionPalletizationRuleModel model) : base(editableListViewModel, model) { }

        /// <summary>
        /// Used when the dialog is opened from an inner list, whose FatherCollection and DbContext
        /// SaveAsync and Delete work through.
        /// </summary>
        public FluteDefinitionPalletizationRuleEditViewModel(
            BaseInnerEditableListViewModel<FluteDefinitionPalletizationRuleModel, FluteDefinitionPalletizationRule> innerEditableListViewModel,
            FluteDefinitionPalletizationRuleModel model) : base(innerEditableListViewModel, model)
        { }
        #endregion
        #region methods
        /// <summary>
        /// Unlike the add view model, this does not touch the parent's children collection. It only
        /// ensures the entity is in FatherCollection, clears ModelsList so the next read rebuilds
        /// it, and expands the path to the rule in the rebuilt models.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            (SourceInnerEditableListViewModel as FluteDefinitionPalletizationRulesInnerEditableListViewModel).ModelsList = null;
            OpenTreeView((SourceInnerEditableListViewModel as FluteDefinitionPalletizationRulesInnerEditableListViewModel).ModelsList, Model.Entity);
            return true;
        }

        /// <summary>
        /// Expands the first root whose subtree holds the rule and stops there. Roots checked
        /// before it are set collapsed, and a rule that is itself a root expands nothing.
        /// </summary>
        public void OpenTreeView(ObservableCollection<FluteDefinitionPalletizationRuleModel> fluteDefinitionPalletizationRulesModels, FluteDefinitionPalletizationRule fluteDefinitionPalletizationRule)
        {
            foreach (var fluteDefinitionPalletizationRule1 in fluteDefinitionPalletizationRulesModels)
            {
                fluteDefinitionPalletizationRule1.IsExpanded = _checkAndOpen(fluteDefinitionPalletizationRule1, fluteDefinitionPalletizationRule);
                if (fluteDefinitionPalletizationRule1.IsExpanded) { return; }
            }
        }

        /// <summary>
        /// Depth-first search that sets IsExpanded true on each ancestor of the target as it
        /// returns. The target node itself is set collapsed.
        /// </summary>
        private bool _checkAndOpen(FluteDefinitionPalletizationRuleModel fluteDefinitionPalletizationRuleModel, FluteDefinitionPalletizationRule fluteDefinitionPalletizationRule)
        {
            foreach (FluteDefinitionPalletizationRuleModel child in fluteDefinitionPalletizationRuleModel.ChildrenFluteDefinitionPalletizationRules)
            {
                if (child.Entity == fluteDefinitionPalletizationRule)
                {
                    child.IsExpanded = false;
                    return true;
                }
                else
                {
                    child.IsExpanded = _checkAndOpen(child, fluteDefinitionPalletizationRule);
                    if (child.IsExpanded) { return true; }
                }
            }

            return false;
        }

        /// <summary>
        /// The dialog closes first. Then the entity reloads from the database through DbContext, so
        /// values changed in the dialog are overwritten by the stored ones.
        /// </summary>
        public async override Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => this.CloseDialog());
            await DbContext.Entry(Model.Entity).ReloadAsync(); 
        }

        /// <summary>
        /// Clears ModelsList after the removals so the next read rebuilds the roots from the
        /// updated FatherCollection.
        /// </summary>
        public override void Delete()
        {
            ChildDelete(Model, SourceInnerEditableListViewModel.DbContext);
            (SourceInnerEditableListViewModel as FluteDefinitionPalletizationRulesInnerEditableListViewModel).ModelsList = null;
        }

        /// <summary>
        /// Post-order recursion: every child subtree is handled before its own node. Example: for
        /// root R with children X and Y, where Y has child Z, the order is X, Z, Y, R.
        /// </summary>
        private void ChildDelete( FluteDefinitionPalletizationRuleModel m, ErpDatabaseContainer dbContext )
        {
            var childs = m.ChildrenFluteDefinitionPalletizationRules;

            for (int i = 0; i < childs.Count; i++)
            {
                ChildDelete(childs[i], dbContext);
            }
            // A rule that was never saved is detached from the context and dropped from
            // FatherCollection. A stored rule is only marked for removal in the context, so it
            // disappears from the database when that context is saved.
            if (m.Entity.IsNew)
            {
                dbContext.Entry(m.Entity).State = System.Data.Entity.EntityState.Detached;
                SourceInnerEditableListViewModel.FatherCollection.Remove(m.Entity);
            }
            else
            {
                dbContext.FluteDefinitionPalletizationRules.Remove(m.Entity);
            }            
        }
        #endregion 
    }
}
