/*
 * Shows Cost records in a paged, sortable list. The constructor wires a query builder over the
 * cost set, a sorter and a paginator, then loads the list through BuildListAsync, with
 * ModelBuilder wrapping each entity in a CostModel. Filter, ChangePage and Sort all reload through
 * that same BuildListAsync, differing only in the page and the extra where expressions they pass.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class CostsEditableListViewModel : BaseEditableListViewModel<CostModel, Cost>
    {
        public CostsEditableListViewModel(bool shouldPaginate = true)
                : base(shouldPaginate)
        {
            IQueryBuilder<Cost> queryBuilder = new QueryBuilder<Cost>(CostModel.DbSet);
            // The always-true default condition places no restriction on the base query, so any
            // narrowing comes from the expressions Filter adds.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Description starts ascending and the other two fields unsorted, so the first load is
            // ordered by description.
            List<SortableField<Cost>> sortableFields = new()
            {
                new SortableField<Cost>(entity => entity.Description, SortableField<Cost>.Ascending, 0),
                new SortableField<Cost>(entity => entity.Code, SortableField<Cost>.None, 0),
                new SortableField<Cost>(entity => entity.NameResourceKey, SortableField<Cost>.None, 0),
            };
            Sorter<Cost> sorter = new(sortableFields);
            Paginator = new Paginator<Cost>(queryBuilder, 15, 7, sorter);

            BuildListAsync(ModelBuilder);
        }
        #region Methods
        public override CostModel ModelBuilder(Cost entity)
        {
            return new CostModel(entity);
        }
        public override void Add(object param)
        {
        }
        public override void Edit(CostModel model)
        {

        }
        public override void Delete(CostModel model)
        {
        }
        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();
            // Adding custom filter
            var customWhereExpressions = new List<Expression<System.Func<Cost, bool>>>();
            Domain.Components.Paginator.Page page = null;
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Each space-separated word gets its own expression testing Code or Description;
                // for "abc 12" two expressions are built, one for "abc" and one for "12".
                var mixedFilters = FilterModel.MixedFilterString.Split(' ');
                foreach (var mixedFilter in mixedFilters)
                {
                    // The lambda captures the loop variable, which C# scopes per iteration, so
                    // each expression keeps its own word.
                    Expression<System.Func<Cost, bool>> baseFilterWhereExpression = entity =>
                            entity.Code.Contains(mixedFilter)
                    || entity.Description.Contains(mixedFilter);

                    customWhereExpressions.Add(baseFilterWhereExpression);
                }
                // Any filter text sends the list back to the first page; with empty text page
                // stays null when passed to BuildListAsync.
                page = Domain.Components.Paginator.Page.FirstPage;
            }

            BuildListAsync(ModelBuilder, page, customWhereExpressions);
        }
        public override void ChangePage(Domain.Components.Paginator.Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Cost> sortableField)
        {
            // The chosen field's direction is set on the paginator's sorter before reloading, so
            // the rebuilt list uses the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
        #endregion
    }
}
