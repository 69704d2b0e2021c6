/*
 * Lists orders that are not deleted, each loaded with its customer, in pages whose order the user
 * can change by column. InitializeViewModel has to run before the list is used, because it creates
 * the filter, the query builder, the sorter and the paginator that every other call reads. Each
 * loaded entity is wrapped one to one in an OrderModel. A sort request changes the sorter's field
 * directions and then reloads the list through the same paginator.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Order search list (sales and production orders alike); rows cannot open a detail window.
    /// </summary>
    public class OrdersSearchListViewModel : BaseSearchListViewModel<OrderModel, Order>
    {
        #region Constructors

        public OrdersSearchListViewModel(int id, UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        public OrdersSearchListViewModel(UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        #endregion

        #region Functions

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The filter gets a callback that runs Filter again whenever its criteria are applied.
            this.FilterViewModel = new OrdersFilterViewModel(() => Filter());

            // The customer is loaded with each order for the list columns and sort keys.
            IQueryBuilder<Order> queryBuilder = new Domain.Components.Queries.QueryBuilder<Order>(DbContext.Orders,
                includes: new List<string>() { "Customer" });

            // Every query the builder makes carries this condition, so deleted orders never reach
            // the list, whatever filter is active.
            queryBuilder.DefaultWhereExpressions.Add(entity => !entity.IsDeleted);

            // The customer's code and name can be sort keys only because the Customer include
            // above loads them with each order. DocumentNumber's field alone passes a second
            // argument of 2.
            List<SortableField<Order>> orderSortableFields = new List<SortableField<Order>>()
            {
                new SortableField<Order>(x => x.DocumentNumber, 2),
                new SortableField<Order>(x => x.Date),
                new SortableField<Order>(x => x.Customer.Code),
                new SortableField<Order>(x => x.Customer.Name1),
                new SortableField<Order>(x => x.CustomerReference)
            };

            ISorter<Order> orderSorter = new Sorter<Order>(orderSortableFields);

            // The paginator ties the query builder and the sorter together, so each page is read
            // with both the default conditions and the chosen order.
            Paginator = new Paginator<Order>(queryBuilder, 5, 7, orderSorter);
        }

        public override OrderModel ModelBuilder(Order entity)
        {
            return new OrderModel(entity);
        }

        public override bool CanOpenWindow(OrderModel model)
        {
            // Returning false for every model means no row opens a window, whatever the order.
            return false;
        }

        public override void Sort(SortableField<Order> sortableField)
        {
            // The direction is set on the paginator's own sorter, so the next load reads the new
            // order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            // The call is not awaited, so Sort returns before the reload finishes.
            BuildListAsync(ModelBuilder);
        }

        #endregion
    }
}
