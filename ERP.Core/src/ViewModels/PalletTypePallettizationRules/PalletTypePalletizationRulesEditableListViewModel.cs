/*
 * Lists the root palletization rules of one pallet type, paged and sorted newest Id first. Users
 * can delete rules that have no children after a confirmation prompt. Right after the first page
 * is built, any rule missing its condition, relation or relation value is reloaded from the
 * database. The hidden AddCommand routes to a typed Add overload that prepares a new rule,
 * optionally under a given father.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.PalletTypePallettizationRules
{
    public class PalletTypePalletizationRulesEditableListViewModel : BaseEditableListViewModel<PalletTypePalletizationRuleModel, PalletTypePalletizationRule>
    {


        #region Commands

        private Interfaces.DelegateCommand _addCommand;
        /// <summary>
        /// Hides the base command so the parameter reaches Add(PalletTypePalletizationRuleModel). A
        /// parameter that is not a model arrives as null and means a root rule. The command can
        /// always execute.
        /// </summary>
        public new Interfaces.DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    _addCommand = new Interfaces.DelegateCommand(delegate (object param) { Add(param as PalletTypePalletizationRuleModel); }, delegate (object param) { return true; });
                }
                return _addCommand;
            }
        }

        #endregion

        #region PROPERTIES

        public PalletTypePalletizationRule _treeViewSelectedItem;
        public PalletTypePalletizationRule TreeViewSelectedItem
        {
            get
            {
                return _treeViewSelectedItem;
            }
            set
            {
                _treeViewSelectedItem = value;
                NotifyPropertyChanged("TreeViewSelectedItem");
            }
        }

        private PalletType _palletType = null;
        public PalletType PalletType
        {
            get
            {
                return _palletType;
            }
            set
            {
                _palletType = value;
                NotifyPropertyChanged("PalletType");
            }
        }
        #endregion

        public PalletTypePalletizationRulesEditableListViewModel(PalletType palletType, bool shouldPaginate = true) : base(shouldPaginate)
        {
            // PalletType is set first because the default filter below reads it. The lambda reads
            // the property when the query runs, so the Id in effect at that time is used.
            PalletType = palletType;

            var queryBuilder = new QueryBuilder<PalletTypePalletizationRule>(DbSet);

            // Only root rules, those with no father Id, are listed; children are reached through
            // each model's ChildrenPalletTypePalletizationRules.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.FatherPalletizationRuleId == null && entity.PalletTypeId == PalletType.Id);

            var sortableFields = new List<SortableField<PalletTypePalletizationRule>>
            {
                new SortableField<PalletTypePalletizationRule>(entity => entity.Id, direction: SortDirection.Descending, priority: 0)
            };
            var sorter = new Sorter<PalletTypePalletizationRule>(sortableFields);
            // Fifteen rules per page with up to seven page links, ordered by the sorter above.
            Paginator = new Domain.Components.Paginator.Paginator<PalletTypePalletizationRule>(queryBuilder: queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);


            BuildList(ModelBuilder);

            foreach (var model in ModelsList)
            {
                // Reload replaces the entity's current values with the stored ones, so rows with
                // any of these three values unset get the database values.
                if (model.Entity.RuleConditionIdComboBoxItem == null || model.Entity.RuleRelationIdComboBoxItem == null || model.Entity.RuleRelationValue == null)
                {
                    DbContext.Entry(model.Entity).Reload();
                }
            }
        }

        public override void Filter() { }
        public override void ChangePage(Domain.Components.Paginator.Page page) { }
        public override PalletTypePalletizationRuleModel ModelBuilder(PalletTypePalletizationRule entity = null) { return new PalletTypePalletizationRuleModel(entity); }

        public override void Edit(PalletTypePalletizationRuleModel model)
        {
        }

        public void Add(PalletTypePalletizationRuleModel model)
        {
            var newPalletTypePalletizationRule = new PalletTypePalletizationRuleModel();
            newPalletTypePalletizationRule.Entity.PalletTypeId = PalletType.Id;
            if (model != null)
            {
                newPalletTypePalletizationRule.Entity.FatherPalletTypePalletizationRule = model.Entity;
            }
            else
            {
                newPalletTypePalletizationRule.Entity.FatherPalletizationRuleId = null;
            }
            ClearFilterCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Only a leaf rule can be deleted, so removing a rule never leaves children without their
        /// father.
        /// </summary>
        public override bool CanDelete(PalletTypePalletizationRuleModel model)
        {
            return model.ChildrenPalletTypePalletizationRules.Count == 0;
        }

        public async override void Delete(PalletTypePalletizationRuleModel model)
        {
            // The leaf check is repeated here, so calling Delete directly on a rule with children
            // does nothing. Deletion happens only after the prompt returns yes.
            if (model.ChildrenPalletTypePalletizationRules.Count == 0)
            {
                NotifyPropertyChanged("ModelsList");
                var isYes = await DialogsManager.PromptDeletionDialog(Window);
                if (isYes) { model.Delete(DbContext); }
            }
        }

        public override void Sort(SortableField<PalletTypePalletizationRule> sortableField)
        {

        }

        public override void Add(object param) { }
    }
}
