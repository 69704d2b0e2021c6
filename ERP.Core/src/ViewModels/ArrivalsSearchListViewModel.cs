/*
 * Arrivals are listed for lookup on the search-list base. InitializeViewModel builds a paginator
 * over DbContext.Arrivals, and ModelBuilder wraps each loaded entity in an ArrivalModel.
 * GetSearchListWindow hosts an ArrivalsSearchList control bound to this instance, and Sort changes
 * the sorter's direction before rebuilding the list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Arrivals;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using System.Collections.Generic;
using ERP.Domain.Components.Sorter;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Lookup list of arrivals with pages of 5 rows; rows never open a window.
    /// </summary>
    public class ArrivalsSearchListViewModel : BaseSearchListViewModel<ArrivalModel, Arrival>
    {
        /// <summary>
        /// Becomes true on the first Dispose call and stays true; later calls still run
        /// base.Dispose first.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Passes true to the base constructor in both overloads.
        /// </summary>
        public ArrivalsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        public ArrivalsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        /// <summary>
        /// Sort reads the paginator created here, so this has to run before any sort or list build.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Eager-loads the row, the order and the product, because the sort fields go through
            // these navigations.
            List<string> includedProperties = new List<string>() { nameof(PurchaseOrderRow), nameof(PurchaseOrderRow) + "." + nameof(PurchaseOrder), nameof(PurchaseOrderRow) + "." + nameof(Product) };

            // Pages hold 5 rows, against 15 in the editable arrivals lists, with up to 7 page
            // links; the eight fields follow the columns from row number to shipping date.
            Paginator = new Paginator<Arrival>(new QueryBuilder<Arrival>(DbContext.Arrivals, includes: includedProperties), pageSize: 5, pagesDisplayLimit: 7, sorter: new Sorter<Arrival>(new List<SortableField<Arrival>>() {
                new SortableField<Arrival>(entity => entity.PurchaseOrderRow.RowNumber),
                new SortableField<Arrival>(entity => entity.PurchaseOrderRow.PurchaseOrder.DocumentDate),
                new SortableField<Arrival>(entity => entity.PurchaseOrderRow.Product.Code),
                new SortableField<Arrival>(entity => entity.PurchaseOrderRow.Product.Description1),
                new SortableField<Arrival>(entity => entity.PurchaseOrderRow.Product.Description2),
                new SortableField<Arrival>(entity => entity.PurchaseOrderRow.Product.Description3),
                new SortableField<Arrival>(entity => entity.ShippingQuantity),
                new SortableField<Arrival>(entity => entity.ShippingDate),
            }));
        }

        public override ArrivalModel ModelBuilder(Arrival entity)
        {
            return new ArrivalModel(entity);
        }

        #region -    Overrides    -
        /// <summary>
        /// The control gets this view model as its DataContext, so its bindings read this
        /// instance's list and paginator.
        /// </summary>
        public override SearchListWindow GetSearchListWindow()
        {
            ArrivalsSearchList common = new ArrivalsSearchList()
            {
                DataContext = this
            };

            return new SearchListWindow(common);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Marks this instance disposed only after base cleanup has run.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public override bool CanOpenWindow(ArrivalModel model)
        {
            return false;
        }

        public override void Sort(SortableField<Arrival> sortableField)
        {
            // The direction is set first, so the rebuild uses the new order; no page is passed, so
            // BuildListAsync uses its default page.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }

        #endregion
    }
}
