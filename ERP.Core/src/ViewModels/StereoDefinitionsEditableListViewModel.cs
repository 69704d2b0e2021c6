/*
 * Lists stereo definitions in pages sorted by quality code, piece length and piece width, built on
 * the base editable list. The constructor wires a query builder, sorter and paginator and then
 * builds the first page synchronously, so the list is filled as soon as the view model exists.
 * Filter, ChangePage and Sort later rebuild it asynchronously. Filter turns each space-separated
 * word of the mixed filter into a quality code or description match.
 */
using System.Linq.Expressions;
using System.Collections.Generic;
using System;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Sorter;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Components.Paginator;
using ERP.Core.Models;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionsEditableListViewModel : BaseEditableListViewModel<StereoDefinitionModel, StereoDefinition>
    {
        public StereoDefinitionsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Queries run against the stereo definition DbSet exposed by the base model.
            IQueryBuilder<StereoDefinition> queryBuilder = new QueryBuilder<StereoDefinition>(BaseModel<StereoDefinition, IGenericTable<ITableField>>.DbSet);

            // This always-true default includes every definition until Filter adds its conditions.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<StereoDefinition>> sortableFields = new List<SortableField<StereoDefinition>>()
            {
                new SortableField<StereoDefinition>(entity => entity.Quality.Code, 1),
                new SortableField<StereoDefinition>(entity => entity.PieceLength),
                new SortableField<StereoDefinition>(entity => entity.PieceWidth)
            };

            ISorter<StereoDefinition> sorter = new Sorter<StereoDefinition>(sortableFields);

            Paginator = new Paginator<StereoDefinition>(queryBuilder, 15, 7, sorter);

            // The synchronous build must come after Paginator is assigned, because building the
            // list goes through it.
            BuildList(ModelBuilder);
        }

        public override StereoDefinitionModel ModelBuilder(StereoDefinition entity)
        {
            return new StereoDefinitionModel(entity);
        }

        public override void Add(object param)
        {
        }

        public override void Edit(StereoDefinitionModel model)
        {
        }

        public override void Delete(StereoDefinitionModel model)
        {
            
        }

        public override void Filter()
        {
            // Defaults are reset first so that conditions from an earlier filter are dropped
            // before the new ones are added.
            Paginator.QueryBuilder.ResetDefaults();

            List<Expression<Func<StereoDefinition, bool>>> whereExpressions = new List<Expression<Func<StereoDefinition, bool>>>();

            Page page = null;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // The filter is split on single spaces, so doubled spaces produce empty words that
                // match every quality.
                string[] filterStrings = FilterModel.MixedFilterString.Split(' ');

                foreach (string mixedFilter in filterStrings)
                {
                    // Each word is matched against the quality code or the quality description.
                    Expression<Func<StereoDefinition, bool>> whereExpression = entity => entity.Quality.Code.Contains(mixedFilter) || entity.Quality.Description.Contains(mixedFilter);

                    whereExpressions.Add(whereExpression);
                }
                
                // A non-empty filter restarts at the first page, while an empty one passes a null
                // page and no conditions.
                page = Page.FirstPage;
            }

            BuildListAsync(StereoDefinition => new StereoDefinitionModel(StereoDefinition)
                           , page, whereExpressions);
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<StereoDefinition> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            // The list is rebuilt only after the sorter has changed, so the new order applies to
            // the reloaded rows.
            BuildListAsync(ModelBuilder);
        }
    }
}
