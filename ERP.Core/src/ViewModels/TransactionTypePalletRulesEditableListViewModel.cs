/*
 * Shows the pallet rules in a paginated list of 15 rows per page, with up to 7 page buttons. The
 * list can be sorted by sequence and by the names of the four combo items a rule refers to. The
 * constructor builds the query, sorter and paginator, then loads the first page. Page changes and
 * sorting reload through BuildListAsync, and deleting opens a confirmation dialog tied back to
 * this list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Windows;

using ERP.Core.Interfaces.ViewModels.Lists;

using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;

namespace ERP.Core.ViewModels
{
    public class TransactionTypePalletRulesEditableListViewModel : BaseEditableListViewModel<TransactionTypePalletRuleModel, TransactionTypePalletRule>
    {
        // The list's page size and number of page buttons, the figures of the other lists.
        private static readonly (int PageSize, int PageMaxButtons) domainSpecificNumerics = (15, 7);

        #region CONSTRUCTOR
        public TransactionTypePalletRulesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            #region BUILD PAGINATOR

            IQueryBuilder<TransactionTypePalletRule> queryBuilder = new QueryBuilder<TransactionTypePalletRule>(DbSet);

            // A match-all default condition, so the base query returns every rule in DbSet.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Each field is sorted through a navigation to a combo box item's Name, except
            // Sequence, which is read directly.
            List<SortableField<TransactionTypePalletRule>> sortableFields = new List<SortableField<TransactionTypePalletRule>>()
            {
                new SortableField<TransactionTypePalletRule>(entity => entity.Sequence, 1),
                new SortableField<TransactionTypePalletRule>(entity => entity.FromSubjectTypeIdComboBoxItem.Name),
                new SortableField<TransactionTypePalletRule>(entity => entity.ToSubjectTypeIdComboBoxItem.Name),
                new SortableField<TransactionTypePalletRule>(entity => entity.ProductTypeIdComboBoxItem.Name),
                new SortableField<TransactionTypePalletRule>(entity => entity.QuantityTypeIdComboBoxItem.Name)
            };

            ISorter<TransactionTypePalletRule> sorter = new Sorter<TransactionTypePalletRule>(sortableFields);

            // The paginator owns both the query builder and the sorter, which is how Sort and
            // ChangePage reach them later.
            Paginator = new Paginator<TransactionTypePalletRule>(queryBuilder, domainSpecificNumerics.PageSize, domainSpecificNumerics.PageMaxButtons, sorter);

            #endregion BUILD PAGINATOR

            // The first page is loaded synchronously while the list is constructed, unlike the
            // asynchronous reloads below.
            BuildList(ModelBuilder);
        }

        #endregion

        #region MODEL BUILDER
        public override TransactionTypePalletRuleModel ModelBuilder(TransactionTypePalletRule entity)
        {
            return new TransactionTypePalletRuleModel(entity);
        }
        #endregion

        #region COMMAND METHODS

        public override void Add(object param)
        {
        }

        public override void Edit(TransactionTypePalletRuleModel model)
        {
        }

        public override void Delete(TransactionTypePalletRuleModel model)
        {
            // The delete view model is given this list as its source, so after deleting it can
            // call back into Filter on this instance.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new TransactionTypePalletRuleDeleteViewModel(this, model) }), string.Empty);
        }

        #endregion

        #region METHODS

        public override void Filter()
        {

        }

        public override void ChangePage(Page page)
        {
            // Rebuilds the rows for the requested page without blocking the caller.
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<TransactionTypePalletRule> sortableField)
        {
            // The chosen field's direction is set on the shared sorter before the rebuild, so the
            // reload uses the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }

        #endregion

    }
}
