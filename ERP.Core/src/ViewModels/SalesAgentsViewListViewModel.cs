/*
 * Pages through all sales agents. The constructor builds an unfiltered query, a sorter over four
 * fields and a Paginator, then loads the list synchronously. Filter turns each space-separated
 * word of the mixed filter string into a where expression and reloads asynchronously. ChangePage
 * and Sort also reload asynchronously through ModelBuilder.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    #region SalesAgentsViewListViewModel (Sales Agent Headers)    
    public class SalesAgentsViewListViewModel : BaseViewListViewModel<SalesAgentModel, SalesAgent>
    {
        public SalesAgentsViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            IQueryBuilder<SalesAgent> queryBuilder = new QueryBuilder<SalesAgent>(DbSet);

            // This always-true condition selects every sales agent.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // The sortable keys are Code, Description, Email and the commission as text.
            ISorter<SalesAgent> sorter = new Sorter<SalesAgent>(new List<SortableField<SalesAgent>>
            {
                new SortableField<SalesAgent>(entity => entity.Code, 0, 0),
                new SortableField<SalesAgent>(entity => entity.Description, 1, 0),
                new SortableField<SalesAgent>(entity => entity.Email, 0, 0),
                new SortableField<SalesAgent>(entity => entity.Commission.ToString(), 0, 0),
            });

            Paginator = new ERP.Domain.Components.Paginator.Paginator<SalesAgent>(queryBuilder, 15, 7, sorter);

            BuildList(ModelBuilder);
        }

        public override SalesAgentModel ModelBuilder(SalesAgent entity)
        {
            return new SalesAgentModel(entity);
        }

        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();
            List<System.Linq.Expressions.Expression<System.Func<SalesAgent, bool>>> whereExpressions = new List<System.Linq.Expressions.Expression<System.Func<SalesAgent, bool>>>();

            Page page = null;
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Consecutive spaces produce empty words, and an empty word's Contains test
                // matches any non-null value.
                string[] filters = FilterModel.MixedFilterString.Split(' ');
                foreach (string mixedFilter in filters)
                {
                    // Each iteration has its own mixedFilter variable, so every expression keeps
                    // its own word. A word matches through any of three fields; for example, "5"
                    // matches a commission of 15.
                    System.Linq.Expressions.Expression<System.Func<SalesAgent, bool>> expression =
                        entity => entity.Code.Contains(mixedFilter) || entity.Description.Contains(mixedFilter) || entity.Commission.ToString().Contains(mixedFilter);

                    whereExpressions.Add(expression);
                }
                // The first page is requested only when a filter string is present. With an empty
                // string, page stays null and the where list stays empty.
                page = Page.FirstPage;
            }

            // The lambda builds the same model that ModelBuilder would.
            BuildListAsync(SalesAgentModel => { return new SalesAgentModel(SalesAgentModel); }, page, whereExpressions, null, null);
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<SalesAgent> sortableField)
        {
            // The direction is set on the paginator's sorter before the reload, so the reload uses
            // the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }
    }
    #endregion
}
