/*
 * Lists purchase orders for selection. InitializeViewModel wires a filter view model whose
 * callback runs Filter, a query builder with the supplier, payment, deadline, row and reason
 * relations included, a sorter over the listed fields and a paginator over them. ModelBuilder
 * wraps each loaded entity in a PurchaseOrderModel, and Sort changes the sort direction and
 * rebuilds the list with it. Opening a window for a listed order is always refused.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrdersSearchListViewModel : BaseSearchListViewModel<PurchaseOrderModel, PurchaseOrder>
    {
        private bool disposedValue;

        #region Constructors

        /// <summary>
        /// The id and window are forwarded to the base class along with a fixed true flag; both
        /// constructors pass the same flag.
        /// </summary>
        public PurchaseOrdersSearchListViewModel(int id, UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        public PurchaseOrdersSearchListViewModel(UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        #endregion

        #region Functions

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The filter view model calls back into Filter when its criteria are applied.
            this.FilterViewModel = new ERP.Core.ViewModels.PurchaseOrders.PurchaseOrdersFilterViewModel(() => Filter());

            List<string> includings = new List<string>() {
                "Supplier",
                "PaymentMethod",
                "Deadline",
                "PurchaseOrderRows",
                "PurchaseOrderReason"
            };

            IQueryBuilder<PurchaseOrder> queryBuilder = new Domain.Components.Queries.QueryBuilder<PurchaseOrder>(DbContext.PurchaseOrders,
                includes: includings);

            // A condition that is always true, so no rows are excluded by default.
            queryBuilder.DefaultWhereExpressions
                .Add(entity => true);

            List<SortableField<PurchaseOrder>> purchaseOrderSortableFields = new List<SortableField<PurchaseOrder>>()
            {
                new SortableField<PurchaseOrder>(x => x.DocumentNumber, 2),
                new SortableField<PurchaseOrder>(x => x.DocumentDate),
                new SortableField<PurchaseOrder>(x => x.Supplier.Code),
                new SortableField<PurchaseOrder>(x => x.Supplier.ExternalCode),
                new SortableField<PurchaseOrder>(x => x.Supplier.Name1),
                new SortableField<PurchaseOrder>(x => x.PaymentMethod.Description),
                new SortableField<PurchaseOrder>(x => x.Deadline.Description),
                new SortableField<PurchaseOrder>(x => x.PurchaseRequestReference),
                new SortableField<PurchaseOrder>(x => x.PurchaseRequestReferenceDate)
            };

            ISorter<PurchaseOrder> purchaseOrderSorter = new Sorter<PurchaseOrder>(purchaseOrderSortableFields);

            // Pages are built from the query builder and ordered by the sorter created above.
            Paginator = new Paginator<PurchaseOrder>(queryBuilder, 5, 7, purchaseOrderSorter);
        }

        public override PurchaseOrderModel ModelBuilder(PurchaseOrder entity)
        {
            return new PurchaseOrderModel(entity);
        }

        #endregion

        #region Methods

        public override SearchListWindow GetSearchListWindow() => new SearchListWindow(new PurchaseOrdersSearchList() { DataContext = this });

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The base class is disposed first on every call; the flag is only recorded once.
            if (!disposedValue)
            {

                disposedValue = true;
            }
        }

        public override bool CanOpenWindow(PurchaseOrderModel model)
        {
            return false;
        }

        /// <summary>
        /// Updates the directions held by the paginator's sorter, then starts rebuilding the list
        /// without awaiting it.
        /// </summary>
        public override void Sort(SortableField<PurchaseOrder> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
        #endregion
    }
}
