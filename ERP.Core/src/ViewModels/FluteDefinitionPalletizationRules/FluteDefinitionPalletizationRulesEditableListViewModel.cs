/*
 * Lists the top-level palletization rules of one flute definition. A query builder limits the rows
 * to rules with no parent that belong to that definition. A paginator sorted by ascending Id loads
 * them, and the models are built once in the constructor. Entities missing their condition item,
 * relation item or relation value are then reloaded from the context. Filtering, paging, sorting,
 * editing and the object-based Add are empty overrides, so only the model-based Add and Delete do
 * anything here.
 */
using System;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using ERP.Core.UserControls.FluteDefinitionPalletizationRules;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.Data.Entity;
using ERP.Domain.Components.Queries;

namespace ERP.Core.ViewModels.FluteDefinitionPalletizationRules
{
    public class FluteDefinitionPalletizationRulesEditableListViewModel : BaseEditableListViewModel
        <FluteDefinitionPalletizationRuleModel, FluteDefinitionPalletizationRule>
    {
        #region properties
        private DelegateCommand _addCommand;
        public FluteDefinitionPalletizationRule _treeViewSelectedItem;
        private FluteDefinition _fluteDefinition;

        /// <summary>
        /// Created on first use and always executable. A parameter that is not a rule model becomes
        /// null, which makes Add build a root rule.
        /// </summary>
        public DelegateCommand AddCommand => _addCommand ??
                                             (_addCommand = new DelegateCommand(
                                                 param => Add(param as FluteDefinitionPalletizationRuleModel),
                                                 param => true));

        public FluteDefinitionPalletizationRule TreeViewSelectedItem
        {
            get => _treeViewSelectedItem;
            set
            {
                _treeViewSelectedItem = value;
                NotifyPropertyChanged(nameof(TreeViewSelectedItem));
            }
        }

        public FluteDefinition FluteDefinition 
        { 
            get => _fluteDefinition; 
            set { _fluteDefinition = value; NotifyPropertyChanged(nameof(FluteDefinition)); }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// FluteDefinition is assigned first because the where expression below reads
        /// FluteDefinition.Id.
        /// </summary>
        public FluteDefinitionPalletizationRulesEditableListViewModel(FluteDefinition fluteDefinition, bool shouldPaginate = true) : base(shouldPaginate)
        {
            FluteDefinition = fluteDefinition;
            var queryBuilder = new QueryBuilder<FluteDefinitionPalletizationRule>(FluteDefinitionPalletizationRuleModel.DbSet);

            // Keeps only root rules of this definition; children are reached through each model's
            // ChildrenFluteDefinitionPalletizationRules.
            queryBuilder.DefaultWhereExpressions.Add(entity=> entity.FatherPalletizationRuleId == null && entity.FluteDefinitionId == FluteDefinition.Id);

            Paginator = new Domain.Components.Paginator.Paginator<FluteDefinitionPalletizationRule>(
                queryBuilder,30,7, sorter:new Domain.Components.Sorter.Sorter<FluteDefinitionPalletizationRule>(
                    new List<Domain.Components.Sorter.SortableField<FluteDefinitionPalletizationRule>>()
                    { 
                        new Domain.Components.Sorter.SortableField<FluteDefinitionPalletizationRule>(
                            key: entity => entity.Id, direction: Domain.Components.Sorter.SortDirection.Ascending, priority: 0) 
                    }));

            BuildList(ModelBuilder);

            // Reloading replaces the entity's in-memory values with the database values, so a
            // model that lacks any of these three values is refreshed before the list is shown.
            foreach (var model in this.ModelsList)
            {
                if (model.Entity.RuleConditionIdComboBoxItem == null || 
                    model.Entity.RuleRelationIdComboBoxItem == null ||
                    model.Entity.RuleRelationValue == null)
                {
                    this.DbContext.Entry(model.Entity).Reload();
                }
            }
        }
        #endregion
        #region methods
        /// <summary>
        /// Filter, ChangePage, Edit, Sort and Add(object) do nothing, so the list stays as the
        /// constructor built it.
        /// </summary>
        public override void Filter()
        { }

        public override void ChangePage(Domain.Components.Paginator.Page page)
        { }

        public override FluteDefinitionPalletizationRuleModel ModelBuilder(FluteDefinitionPalletizationRule entity = null)
        {
            return new FluteDefinitionPalletizationRuleModel(entity);
        }

        public override void Edit(FluteDefinitionPalletizationRuleModel model)
        { }

        /// <summary>
        /// Builds a new rule model tied to this flute definition. A passed model becomes its
        /// parent; otherwise FatherPalletizationRuleId is cleared, making it a root. Afterwards
        /// ClearFilterCommand re-queries whether it can execute.
        /// </summary>
        public void Add(FluteDefinitionPalletizationRuleModel model)
        {
            FluteDefinitionPalletizationRuleModel fluteDefinitionPalletizationRuleModel = new FluteDefinitionPalletizationRuleModel();
            fluteDefinitionPalletizationRuleModel.Entity.FluteDefinitionId = FluteDefinition.Id;
            if (model != null) 
            {
                fluteDefinitionPalletizationRuleModel.Entity.FatherFluteDefinitionPalletizationRule = model.Entity;
            }
            else
            {
                fluteDefinitionPalletizationRuleModel.Entity.FatherPalletizationRuleId = null;
            }
            this.ClearFilterCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Only leaf rules can be deleted, and only when the base rule also allows it.
        /// </summary>
        public override bool CanDelete(FluteDefinitionPalletizationRuleModel model) => 
            model.ChildrenFluteDefinitionPalletizationRules.Count == 0 && base.CanDelete(model);
       

        /// <summary>
        /// Being async void, callers cannot await it. The leaf check is repeated, and the entity is
        /// deleted through DbContext only after the user accepts the prompt; declining or having
        /// children does nothing.
        /// </summary>
        public async override void Delete(FluteDefinitionPalletizationRuleModel model)
        {
            if (model.ChildrenFluteDefinitionPalletizationRules.Count == 0)
            {
                NotifyPropertyChanged(nameof(ModelsList));
                var accepted = await DialogsManager.PromptDeletionDialog(this.Window);

                if (accepted) { model.Delete(DbContext); }
            }

        }

        public override void Sort(Domain.Components.Sorter.SortableField<FluteDefinitionPalletizationRule> sortableField)
        { }

        public override void Add(object param)
        { }
        #endregion
    }

}
