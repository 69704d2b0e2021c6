/*
 * Drives the paged, sortable and filterable list of qualities. The constructor sets up a query
 * builder over DbSet, a sorter over eleven fields and a Paginator, then builds the first page.
 * Filter, ChangePage and Sort each adjust the paginator's query or sorter and call BuildListAsync
 * to reload the models, with Filter also turning free text into where expressions.
 */
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;
using ERP.Database;
using ERP.Core.Models;
using System.Collections.Generic;
using System.Linq.Expressions;
using System;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
    public class QualitiesViewListViewModel : BaseViewListViewModel<QualityModel, Quality>
    {
        public QualitiesViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            IQueryBuilder<Quality> queryBuilder = new QueryBuilder<Quality>(DbSet);
            // An always-true predicate, so the default query returns every quality.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Only the Code entry gets 1 as its second argument; the rest get 0, and every field
            // starts with direction None. Product is sorted by Description1, the same column the
            // text filter searches.
            List<SortableField<Quality>> sortableFields = new List<SortableField<Quality>> {
                new SortableField<Quality>(entity => entity.Code, 1, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Product.Description1, 0, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.FluteDefinition.Code, 0, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Outerliner.Code, 0, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Flute1.Code, 0, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Innerliner1.Code, 0, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Flute2.Code, 0, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Innerliner2.Code, 0, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Flute3.Code, 0, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.Innerliner3.Code, 0, (int)SortDirection.None),
                new SortableField<Quality>(entity => entity.IsWaterproof, 0, (int)SortDirection.None)
            };

            Sorter<Quality> _sorter = new Sorter<Quality>(sortableFields);
            // The query builder and sorter built above become part of the paginator, which the
            // other methods reach through Paginator.QueryBuilder and Paginator.Sorter.
            Paginator = new Paginator<Quality>(queryBuilder, 15, 7, _sorter);

            // Loads the first list at construction, synchronously, unlike the later reloads.
            BuildList(ModelBuilder);
        }

        public override QualityModel ModelBuilder(Quality entity)
        {
            return new QualityModel(entity);
        }

        public override void Filter()
        {
            // Resets the query builder before new expressions are built, so each call starts again
            // from its defaults.
            Paginator.QueryBuilder.ResetDefaults();

            List<Expression<Func<Quality, bool>>> whereExpressions = new List<Expression<Func<Quality, bool>>>();

            Page _page = null;

            //Mixed filter

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Splitting on single spaces gives one token per word, so "BC 120" yields the
                // tokens "BC" and "120".
                string[] mixedFilterElements = FilterModel.MixedFilterString.Split(' ');

                foreach (string mixedFilter in mixedFilterElements)
                {
                    // Each token gets its own expression that is true when the token appears in
                    // the code, the product description or any of the flute and liner codes. The
                    // foreach variable is fresh on each pass, so each lambda keeps its own token.
                    Expression<Func<Quality, bool>> filterEx = entity => entity.Code.Contains(mixedFilter) || entity.Product.Description1.Contains(mixedFilter) || entity.FluteDefinition.Code.Contains(mixedFilter) || entity.Outerliner.Code.Contains(mixedFilter) || entity.Flute1.Code.Contains(mixedFilter) || entity.Innerliner1.Code.Contains(mixedFilter) || entity.Flute2.Code.Contains(mixedFilter) || entity.Innerliner2.Code.Contains(mixedFilter) || entity.Flute3.Code.Contains(mixedFilter) || entity.Innerliner3.Code.Contains(mixedFilter);
                    whereExpressions.Add(filterEx);
                }

                // A new text filter moves back to the first page; with no text, _page stays null
                // and whereExpressions stays empty.
                _page = Page.FirstPage;

            }

            BuildListAsync(
                Quality => new QualityModel(Quality),
                _page,
                whereExpressions
                );
        }

        public override void ChangePage(Page page)
        {
            // Reloads the requested page using the query and sort settings already on the
            // paginator.
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Quality> sortableField)
        {
            // The sorter is updated before the reload, so the new list uses the chosen direction.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);

            BuildListAsync(ModelBuilder);
        }

    }

}
