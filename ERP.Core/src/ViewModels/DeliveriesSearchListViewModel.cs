/*
 * Lists deliveries for searching and paging. InitializeViewModel sets dotted paths from a delivery
 * to its customer and that customer's agent and commercial keys, then builds a query over
 * DbContext.Deliveries with related rows included, a fixed default order and sortable fields, and
 * hands it to a Paginator. ModelBuilder turns each Delivery into a DeliveryModel, and Sort reuses
 * it to rebuild the list. A flag chosen at construction decides which user control
 * GetSearchListWindow shows and is also passed to the filter view model.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Deliveries;
using ERP.Core.ViewModels.Deliveries;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;

namespace ERP.Core.ViewModels
{
    public class DeliveriesSearchListViewModel : BaseSearchListViewModel<DeliveryModel, Delivery>
    {
        /// <summary>
        /// Defaults to true, so constructors that take no flag show the standard deliveries
        /// control.
        /// </summary>
        private bool _shouldUseDefaultUserControl { get; set; } = true;
        public DeliveriesSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow) { }
        public DeliveriesSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow) { }

        public DeliveriesSearchListViewModel(int id, bool shouldUseDefaultUserControl, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
            _shouldUseDefaultUserControl = shouldUseDefaultUserControl;
            // The flag is forwarded so the filter view model follows the same choice that
            // GetSearchListWindow makes.
            FilterViewModel = new DeliveriesFilterViewModel(() => Filter(), _shouldUseDefaultUserControl);
        }
        public DeliveriesSearchListViewModel(bool shouldUseDefaultUserControl, DynaWindow dynaWindow = null) : base(dynaWindow)
        {
            _shouldUseDefaultUserControl = shouldUseDefaultUserControl;
            FilterViewModel = new DeliveriesFilterViewModel(() => Filter(), _shouldUseDefaultUserControl);
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each path walks from Delivery through SalesOrderRow and Order to Customer, ending at
            // the customer key or at one of that customer's agent or commercial keys.
            GuestSalesAgent1Path = "SalesOrderRow.Order.Customer.SalesAgentId";
            GuestSalesAgent2Path = "SalesOrderRow.Order.Customer.SalesAgent2Id";
            GuestCommercial1Path = "SalesOrderRow.Order.Customer.CommercialId";
            GuestCommercial2Path = "SalesOrderRow.Order.Customer.Commercial2Id";
            GuestCommercial3Path = "SalesOrderRow.Order.Customer.Commercial3Id";
            GuestCustomerPath = "SalesOrderRow.Order.CustomerId";

            // Created without the flag; the flag-taking constructors assign their own filter view
            // model, and whichever assignment runs last is the one kept.
            FilterViewModel = new DeliveriesFilterViewModel(() => Filter());

            // Navigation paths handed to the query builder together with the Deliveries set; the
            // nested entries reach the products, product groups and product categories of both
            // sales and production order rows.
            var includedModels = new List<string>
            {
                "SalesOrderRow",
                "SalesOrderRow.Order",
                "SalesOrderRow.Product",
                "SalesOrderRow.Product.ProductGroup",
                "SalesOrderRow.Product.ProductCategory",
                "Destination",
                "SalesOrderRow",
                "ProductionOrderRow.Order",
                "ProductionOrderRow.Product",
                "ProductionOrderRow.Product.ProductGroup",
                "ProductionOrderRow.Product.ProductCategory",
                "Plant"
            };

            IQueryBuilder<Delivery> queryBuilder = new QueryBuilder<Delivery>(DbContext.Deliveries, null, null, null, includedModels);

            queryBuilder.DefaultWhereExpressions.Add(entity => true); //default select * from table

            // Rows come grouped by sales order, then ordered by row number and shipping date, with
            // Id as the last tie-breaker among rows whose earlier keys are equal.
            queryBuilder.DefaultOrderAscExpressions.Add(entity => entity.SalesOrderRow.SalesOrderId);
            queryBuilder.DefaultOrderAscExpressions.Add(entity => entity.SalesOrderRow.RowNumber);
            queryBuilder.DefaultOrderAscExpressions.Add(entity => entity.ShippingDate);
            queryBuilder.DefaultOrderAscExpressions.Add(entity => entity.Id);

            // Each field pairs a Delivery key with two numbers passed unchanged to the Sorter; the
            // keys of the default order appear here too, plus ShippingQuantity.
            var sortableFields = new List<SortableField<Delivery>>
            {
                new SortableField<Delivery>(entity => entity.ShippingQuantity, 0, 0),
                new SortableField<Delivery>(entity => entity.ShippingDate, 1, 2),
                new SortableField<Delivery>(entity => entity.Id, 1, 3),
                new SortableField<Delivery>(entity => entity.SalesOrderRow.SalesOrderId, 1, 0),
                new SortableField<Delivery>(entity => entity.SalesOrderRow.RowNumber, 1, 1),

            };

            ISorter<Delivery> sorter = new Sorter<Delivery>(sortableFields);
            Paginator = new Paginator<Delivery>(queryBuilder, 5, 7, sorter);
        }

        public override DeliveryModel ModelBuilder(Delivery entity)
        {
            return new DeliveryModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            // True selects DeliveriesSearchList and false selects ReturnDeliveriesSearchList; in
            // both cases this view model becomes the control's DataContext.
            if (_shouldUseDefaultUserControl)
            {
                return new SearchListWindow(new DeliveriesSearchList { DataContext = this });
            }
            else
            {
                return new SearchListWindow(new ReturnDeliveriesSearchList { DataContext = this });
            }
        }

        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            // Base cleanup runs on every call; the local flag is only set once, and nothing else
            // is released here.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public override bool CanOpenWindow(DeliveryModel model)
        {
            // Returns false for every model, whatever its contents.
            return false;
        }

        public override void Sort(SortableField<Delivery> sortableField)
        {
            // The direction is set on the sorter first, so the rebuild that follows uses the new
            // order; ModelBuilder then turns each fetched entity back into a model.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            BuildListAsync(ModelBuilder);
        }
    }
}
