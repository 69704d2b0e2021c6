/*
 * Lists Department records fifteen per page, sortable by Code or Description and filterable by
 * words matched against those fields. The constructor builds a query over the Department DbSet
 * with an accept-all default predicate, a sorter and a Paginator, and then loads the list once.
 * Filter, ChangePage and Sort each rebuild the list asynchronously on that shared Paginator.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
    public class DepartmentsViewListViewModel : BaseViewListViewModel<DepartmentModel, Database.Department>
    {
        public DepartmentsViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            var globalQueryDefinition = new QueryBuilder<Department>(Domain.BaseModel<Department, IGenericTable<ITableField>>.DbSet);

            globalQueryDefinition.DefaultWhereExpressions.Add(entity => true);

            var sortableFields = new List<SortableField<Department>>()
            {
                new SortableField<Department>(entity => entity.Code),
                new SortableField<Department>(entity => entity.Description),
            };
            var sorter = new Sorter<Department>(sortableFields);

            this.Paginator = new Paginator<Department>(globalQueryDefinition, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);

            // Fills the list synchronously at construction, while the later rebuilds use
            // BuildListAsync.
            this.BuildList(ModelBuilder);
        }

        public override DepartmentModel ModelBuilder(Department entity) => new DepartmentModel(entity);

        public override void Filter()
        {
            // Clears the query back to its defaults before new clauses are passed, so a filter
            // starts from the same base query each time.
            Paginator.QueryBuilder.ResetDefaults();
            var whereExpressions = new List<System.Linq.Expressions.Expression<Func<Database.Department, bool>>>();

            Page page = null;
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Each space-separated word becomes its own clause: "hr 04" yields one clause
                // testing Code or Description for "hr" and another for "04".
                var splitMixedFilterString = FilterModel.MixedFilterString.Split(' ');
                foreach (var mixedFilter in splitMixedFilterString)
                {
                    // The foreach variable is captured fresh on each iteration, so each expression
                    // keeps its own word.
                    System.Linq.Expressions.Expression<Func<Database.Department, bool>> whereClause =
                       entity => entity.Code.Contains(mixedFilter) ||
                       entity.Description.Contains(mixedFilter);

                    whereExpressions.Add(whereClause);
                }

                // A non-empty filter returns to the first page; with an empty filter page stays
                // null and no clauses are passed.
                page = Page.FirstPage;
            }

            this.BuildListAsync(Department => new DepartmentModel(Department),
                page: page,
                whereExpressions);
        }

        public override void ChangePage(Page page)
        {
            this.BuildListAsync(ModelBuilder, page: page);
        }

        public override void Sort(SortableField<Database.Department> sortableField)
        {
            // Changes the chosen field's direction on the shared sorter, then reloads with the
            // current page and filter state.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, resetSortingDirections: false);
            this.BuildListAsync(ModelBuilder);
        }
    }
}
