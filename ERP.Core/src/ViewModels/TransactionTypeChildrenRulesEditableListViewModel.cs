/*
 * Lists transaction type children rules in a paged, sortable editable list. The constructor sets
 * up a query over the entity set, a sorter on the transaction type's description and a paginator,
 * then fills the list. Delete, page change and sort build on that paginator and on ModelBuilder,
 * which wraps each entity in its model.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Core.ViewModels;
using ERP.Domain.Interfaces.Sorter;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    public class TransactionTypeChildrenRulesEditableListViewModel : BaseEditableListViewModel<TransactionTypeChildrenRuleModel, TransactionTypeChildrenRule>
    {
        public TransactionTypeChildrenRulesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            var queryBuilder = new QueryBuilder<TransactionTypeChildrenRule>(DbSet);
            // This predicate accepts every row, so the default query does not narrow the rule set.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            var sortableFields = new List<SortableField<TransactionTypeChildrenRule>>
            {
               new SortableField<TransactionTypeChildrenRule>(entity => entity.TransactionType.Description, 0)
            };
            ISorter<TransactionTypeChildrenRule> sorter = new Sorter<TransactionTypeChildrenRule>(sortableFields);
            // Each page holds 15 rules. The paginator owns both the query and the sorter, so later
            // page and sort calls only need to rebuild through it.
            Paginator = new Paginator<TransactionTypeChildrenRule>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter);
            // The first fill runs synchronously inside the constructor. Later rebuilds use
            // BuildListAsync.
            BuildList(ModelBuilder);
        }
        public override TransactionTypeChildrenRuleModel ModelBuilder(TransactionTypeChildrenRule entity)
        {
            return new TransactionTypeChildrenRuleModel(entity);
        }

        public override void Add(object param)
        {
        }

        public override void Edit(TransactionTypeChildrenRuleModel model)
        {
        }

        public override void Delete(TransactionTypeChildrenRuleModel model)
        {
            // The list does not delete anything itself. It hands itself and the model to the
            // delete view model behind the confirmation dialog.
            ConfirmDeletionDialog confirmDeletionDialog = new ConfirmDeletionDialog
            {
                DataContext = new TransactionTypeChildrenRuleDeleteViewModel(this, model)
            };
            var contentPresenterTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(confirmDeletionDialog);
            ShowDialog(contentPresenterTemplate, string.Empty);
        }

        public override void Filter()
        {
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<TransactionTypeChildrenRule> sortableField)
        {
            // The sorter's direction is updated before the rebuild, so the rebuilt list uses the
            // new ordering.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }
    }
}
