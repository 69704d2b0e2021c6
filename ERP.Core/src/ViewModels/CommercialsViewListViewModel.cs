/*
 * Lists Commercial records fifteen per page, sortable by Code or Description and filterable by
 * words matched against those two fields. The constructor builds a query over the Commercial
 * DbSet, a sorter and a Paginator, then loads the list once. Filter, ChangePage and Sort each
 * rebuild the list through BuildListAsync on that same Paginator.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class CommercialsViewListViewModel : BaseViewListViewModel<CommercialModel, Database.Commercial>
    {
        public CommercialsViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            var globalQueryDefinition = new QueryBuilder<Commercial>(Domain.BaseModel<Commercial, IGenericTable<ITableField>>.DbSet);

            // Default predicate that accepts every row.
            globalQueryDefinition.DefaultWhereExpressions.Add(entity => true);

            var sortableFields = new List<SortableField<Commercial>>()
            {
                new SortableField<Commercial>(entity => entity.Code),
                new SortableField<Commercial>(entity => entity.Description),
            };
            var sorter = new Sorter<Commercial>(sortableFields);

            this.Paginator = new Paginator<Commercial>(globalQueryDefinition, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);

            // Fills the list synchronously at construction, while the later rebuilds go through
            // BuildListAsync.
            this.BuildList(ModelBuilder);
        }

        public override CommercialModel ModelBuilder(Commercial entity) => new CommercialModel(entity);

        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();
            var whereExpressions = new List<System.Linq.Expressions.Expression<Func<Database.Commercial, bool>>>();

            Page page = null;
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Each space-separated word becomes its own clause: "ab 12" yields one clause
                // testing Code or Description for "ab" and another for "12".
                var splitMixedFilterString = FilterModel.MixedFilterString.Split(' ');
                foreach (var mixedFilter in splitMixedFilterString)
                {
                    // The foreach variable is captured fresh on each iteration, so each expression
                    // keeps its own word rather than the last one.
                    System.Linq.Expressions.Expression<Func<Database.Commercial, bool>> whereClause =
                       entity => entity.Code.Contains(mixedFilter) ||
                       entity.Description.Contains(mixedFilter);

                    whereExpressions.Add(whereClause);
                }

                // A non-empty filter jumps back to the first page; an empty filter leaves page
                // null and passes an empty clause list.
                page = Page.FirstPage;
            }

            this.BuildListAsync(Commercial => new CommercialModel(Commercial),
                page: page,
                whereExpressions);
        }

        public override void ChangePage(Page page)
        {
            this.BuildListAsync(ModelBuilder, page: page);
        }

        public override void Sort(SortableField<Database.Commercial> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, resetSortingDirections: false);
            this.BuildListAsync(ModelBuilder);
        }
    }
}
