/*
 * Lists stereo definition inks in pages sorted by product code, built on the base editable list.
 * The constructor wires a query builder, a sorter and a paginator but does not load anything. The
 * first load comes from Filter, ChangePage or Sort, each of which rebuilds the list
 * asynchronously. Filter turns each space-separated word of the mixed filter into a product code
 * or description match.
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
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionInksEditableListViewModel : BaseEditableListViewModel<StereoDefinitionInkModel, StereoDefinitionInk>
    {
        public StereoDefinitionInksEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Queries run against the ink DbSet exposed by the base model.
            IQueryBuilder<StereoDefinitionInk> queryBuilder = new QueryBuilder<StereoDefinitionInk>(BaseModel<StereoDefinitionInk, IGenericTable<ITableField>>.DbSet);

            // This always-true default lets every ink through until Filter adds its own
            // expressions.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<StereoDefinitionInk>> sortableFields = new List<SortableField<StereoDefinitionInk>>()
            {
                new SortableField<StereoDefinitionInk>(entity => entity.Product.Code, 1)
            };

            ISorter<StereoDefinitionInk> sorter = new Sorter<StereoDefinitionInk>(sortableFields);

            Paginator = new Paginator<StereoDefinitionInk>(queryBuilder, 15, 7, sorter);
        }

        public override StereoDefinitionInkModel ModelBuilder(StereoDefinitionInk entity)
        {
            return new StereoDefinitionInkModel(entity);
        }

        public override void Add(object param)
        {
        }

        public override void Edit(StereoDefinitionInkModel model)
        {
        }

        public override void Delete(StereoDefinitionInkModel model)
        {
        }

        public override void Filter()
        {
            // Defaults are reset first so that conditions from an earlier filter do not pile up on
            // the new ones.
            Paginator.QueryBuilder.ResetDefaults();

            List<Expression<Func<StereoDefinitionInk, bool>>> whereExpressions = new List<Expression<Func<StereoDefinitionInk, bool>>>();

            Page page = null;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // The filter is split on single spaces, so doubled spaces yield empty words. An
                // empty word matches every product.
                string[] filterStrings = FilterModel.MixedFilterString.Split(' ');

                foreach (string mixedFilter in filterStrings)
                {
                    // Each word is matched against the product code or the first description.
                    Expression<Func<StereoDefinitionInk, bool>> whereExpression = entity => entity.Product.Code.Contains(mixedFilter) || entity.Product.Description1.Contains(mixedFilter);

                    whereExpressions.Add(whereExpression);
                }
                
                // A new non-empty filter restarts at the first page. An empty filter passes a null
                // page along with no conditions.
                page = Page.FirstPage;
            }

            BuildListAsync(StereoDefinitionInk => new StereoDefinitionInkModel(StereoDefinitionInk)
                           , page, whereExpressions);
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<StereoDefinitionInk> sortableField)
        {
            // The sorter is updated before the rebuild so that the reloaded list uses the new
            // order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }
    }
}
