/*
 * Backs an editable list of BomRoutingMaterial rows. The constructor sets up a query builder over
 * DbSet with an always-true default condition, a sorter on Id and a paginator. Filter, ChangePage
 * and Sort all rebuild the list through BuildListAsync using that paginator. Add and Delete only
 * change the in-memory ModelsList, and Edit does nothing.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel EditableList for BaseObject
    /// </summary>
    public class BomRoutingMaterialsEditableListViewModel : BaseEditableListViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        #region BACKEND
        /// <summary>
        /// Initializes a new instance of the <see cref="BomRoutingMaterialsEditableListViewModel" /> class.
        /// </summary>
        /// <param name="shouldPaginate">Should the list be paginated</param>
        public BomRoutingMaterialsEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            var queryBuilder = new QueryBuilder<BomRoutingMaterial>(DbSet);
            // The always-true expression is a default condition that lets every row through;
            // Filter's search terms are handed to BuildListAsync separately as whereExpressions.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            var sorter = new Sorter<BomRoutingMaterial>(new List<SortableField<BomRoutingMaterial>>()
            {
                new SortableField<BomRoutingMaterial>(entity => entity.Id, 0)
            });
            

            // The paginator holds the query builder and sorter, which Filter and Sort later reach
            // through Paginator.QueryBuilder and Paginator.Sorter.
            Paginator = new Paginator<BomRoutingMaterial>(queryBuilder, 15, 7, sorter);
        }
        #endregion
        #region IEditableListViewModel Interface
        /// <summary>
        /// Builds the specified model from a database entity
        /// </summary>
        /// <param name="entity">The database entity</param>
        /// <returns></returns>
        public override BomRoutingMaterialModel ModelBuilder(BomRoutingMaterial entity)
        {
            return new BomRoutingMaterialModel(entity);
        }
        /// <summary>
        /// Add Method
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            // A new row starts with Quantity 1 and is only appended to ModelsList; nothing in this
            // method writes it to DbSet.
            ModelsList.Add(ModelBuilder(new BomRoutingMaterial() { Quantity = 1 }));
        }

        public override void Edit(BomRoutingMaterialModel model)
        {
        }

        public override void Delete(BomRoutingMaterialModel model)
        {
            // Removal happens in memory only; this method makes no database call.
            ModelsList.Remove(model);
        }
        /// <summary>
        /// Filter Method
        /// </summary>
        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();
            var whereExpressions = new List<System.Linq.Expressions.Expression<System.Func<BomRoutingMaterial, bool>>>();
            Page startingPage = null;
            // A null or empty search string leaves whereExpressions empty and startingPage null,
            // so the list is rebuilt with no extra conditions.
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                var mixedFilterStrings = FilterModel.MixedFilterString.Split(' ');
                foreach (var mixedFilter in mixedFilterStrings)
                {
                    // Each space-separated term gets its own expression, which is true when any of
                    // the product's three descriptions contains that term; for "red box" two
                    // expressions are added, one per word. Each lambda captures its own term
                    // because foreach variables are scoped per iteration.
                    System.Linq.Expressions.Expression<System.Func<BomRoutingMaterial, bool>> y = (entity => entity.Product.Description1.Contains(mixedFilter) || entity.Product.Description2.Contains(mixedFilter) || entity.Product.Description3.Contains(mixedFilter));
                    whereExpressions.Add(y);
                }
                // Any search, even a single term, passes Page.FirstPage instead of null.
                startingPage = Page.FirstPage;
            }

            BuildListAsync((BomRoutingMaterial BomRoutingMaterial) => { return new BomRoutingMaterialModel(BomRoutingMaterial); }, startingPage, whereExpressions);
        }

        /// <summary>
        /// Changes Page
        /// </summary>
        /// <param name="page">The page number</param>
        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Sorts List
        /// </summary>
        /// <param name="sortableField"></param>
        public override void Sort(SortableField<BomRoutingMaterial> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            // The sort direction is updated first, then the list is rebuilt with no page argument.
            BuildListAsync(ModelBuilder);
        }
        #endregion
    }
}
