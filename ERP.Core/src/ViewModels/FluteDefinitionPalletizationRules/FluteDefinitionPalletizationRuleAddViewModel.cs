/*
 * Backs the dialog that adds a palletization rule, working against an inner editable list that
 * owns the shared FatherCollection of rule entities. Two lazily cached dictionaries feed the
 * condition and relation combo boxes from combo items in the database. On save, the new entity
 * joins FatherCollection and, when it has a parent, that parent's children. The inner list's
 * ModelsList is then cleared so it rebuilds. The tree path down to the new rule is expanded in the
 * rebuilt models.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ERP.Core.UserControls.FluteDefinitionPalletizationRules;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.FluteDefinitionPalletizationRules
{
    public class FluteDefinitionPalletizationRuleAddViewModel : BaseAddViewModel<
        FluteDefinitionPalletizationRuleModel, FluteDefinitionPalletizationRule>
    {
        private Dictionary<int, string> _ruleConditionsComboItems;
        private Dictionary<int, string> _rulesRelationsComboItems;

        /// <summary>
        /// Filled on first read and cached for the rest of the view model's life, so later database
        /// changes don't show until a new view model is built. Keys are combo item Ids and values
        /// are the text from App.Resources.GetByKey, given the item's NameResourceKey and its Name.
        /// Only items that are not flagged deleted and whose ComboBox has the Description shown are
        /// kept.
        /// </summary>
        public Dictionary<int, string> RuleConditionsComboItems
        {
            get
            {
                if (_ruleConditionsComboItems == null)
                {
                    // ToDictionary runs inside the using block, so the query results are read
                    // before the ComboBoxItemModel is disposed.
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
        /// Same caching and shape as RuleConditionsComboItems, drawn from items of the combo box
        /// described as MachineAdjustmentsRelations.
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

        public FluteDefinitionPalletizationRuleAddViewModel(
            BaseInnerEditableListViewModel<FluteDefinitionPalletizationRuleModel, FluteDefinitionPalletizationRule> innerEditableListViewModel,
            FluteDefinitionPalletizationRuleModel entityModel) : base(innerEditableListViewModel, entityModel)
        { }

        #region methods

        /// <summary>
        /// There is no await, so the method finishes synchronously after the dispatcher closes the
        /// dialog on the UI thread.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => this.CloseDialog());
        }

        /// <summary>
        /// Adds the entity to FatherCollection only if it is absent, so saving twice does not
        /// duplicate it, then always reports success.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            // A rule with a parent is also put into that parent's children, so the rebuilt tree
            // shows it under that parent; root rules skip this step.
            if (Model.Entity.FatherFluteDefinitionPalletizationRule != null)
            {
                Model.Entity.FatherFluteDefinitionPalletizationRule.ChildrenFluteDefinitionPalletizationRules.Add(Model.Entity);
            }
            (SourceInnerEditableListViewModel as FluteDefinitionPalletizationRulesInnerEditableListViewModel).ModelsList = null;
            // Setting ModelsList to null just before this makes the getter rebuild the root models
            // from FatherCollection, so the expansion lands on the fresh models the view re-binds
            // to.
            OpenTreeView((SourceInnerEditableListViewModel as FluteDefinitionPalletizationRulesInnerEditableListViewModel).ModelsList, Model.Entity);
            return true;
        }

        /// <summary>
        /// Walks the root models in order and sets each one's IsExpanded to whether the target lies
        /// somewhere beneath it. It stops at the first root that holds the target, so earlier roots
        /// end up collapsed and later roots are left as they were. A target that is itself a root
        /// expands nothing.
        /// </summary>
        public void OpenTreeView(ObservableCollection<FluteDefinitionPalletizationRuleModel> fluteDefinitionPalletizationRules, FluteDefinitionPalletizationRule fluteDefinitionPalletizationRule)
        {
            foreach (var fluteDefinitionPalletizationRule1 in fluteDefinitionPalletizationRules)
            {
                fluteDefinitionPalletizationRule1.IsExpanded = _checkAndOpen(fluteDefinitionPalletizationRule1, fluteDefinitionPalletizationRule);
                if (fluteDefinitionPalletizationRule1.IsExpanded) { return; }
            }
        }

        /// <summary>
        /// Depth-first search below a model. Each ancestor of the target gets IsExpanded true on
        /// the way back up. Example: for root A with child B and grandchild C, where C is the
        /// target, C stays collapsed, B is expanded and true returns to A.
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
        #endregion
    }

}
