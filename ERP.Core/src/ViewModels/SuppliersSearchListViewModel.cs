/*
 * Sets up the supplier search list used to pick or open suppliers. InitializeViewModel builds the
 * filter view model, then a query over DbContext.Suppliers that eagerly loads related lookups, a
 * sorter over supplier columns and the Paginator that pages the results. ModelBuilder wraps each
 * fetched Supplier in a SupplierModel for display, and GetSearchListWindow hosts the list control
 * bound to this instance. Open shows one supplier by its Id in an editable or read-only window.
 * The transport cost add and edit view models each hold one of these as their supplier picker.
 */
using System.Collections.Generic;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Suppliers;
using ERP.Core.ViewModels.Suppliers;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    public class SuppliersSearchListViewModel : BaseSearchListViewModel<SupplierModel, Supplier>
    {
        private bool disposedValue;

        /// <summary>
        /// A new list is built on every read, so callers can't change the stored value through it.
        /// </summary>
        public override List<string> MenuItems => new List<string>()
        {
            "ERP.Core.UserControls.SuppliersView.SuppliersViewList"
        };

        #region Constructors

        /// <summary>
        /// The transport cost edit view model passes the current SupplierId here; both constructors
        /// pass true to the base.
        /// </summary>
        public SuppliersSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }

        public SuppliersSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {
        }

        #endregion

        #region Methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The filter view model gets the same Filter instance the base class holds, so
            // criteria set in the filter UI are the ones this list reads.
            FilterViewModel = new SuppliersFilterViewModel(Filter);

            // These navigation properties are passed as includes, so each supplier comes back with
            // its city, group, bank and other lookups already loaded for the columns below.
            List<string> innerQueryPropertyNames = new List<string>()
            {
                nameof(Supplier.City),
                nameof(Supplier.SuppliersStatisticalGroup),
                nameof(Supplier.Bank),
                nameof(Supplier.CarriageType),
                nameof(Supplier.SalesAgent),
                nameof(Supplier.TransportType),
                nameof(Supplier.Currency)
            };

            QueryBuilder<Supplier> queryBuilder = new QueryBuilder<Supplier>(DbContext.Suppliers, includes: innerQueryPropertyNames);
            // This predicate is true for every row, so the default filter keeps all suppliers.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // The second argument 1 marks Name1, the same way the extensions list marks City as
            // its first sort field.
            List<SortableField<Supplier>> sortableFields = new List<SortableField<Supplier>>()
            {
                new SortableField<Supplier>(entity => entity.Code),
                new SortableField<Supplier>(entity => entity.ExternalCode),
                new SortableField<Supplier>(entity => entity.Name1, 1),
                new SortableField<Supplier>(entity => entity.Name2),
                new SortableField<Supplier>(entity => entity.Name3),
                new SortableField<Supplier>(entity => entity.Address),
                new SortableField<Supplier>(entity => entity.Cap),
                new SortableField<Supplier>(entity => entity.City.Name),
                new SortableField<Supplier>(entity => entity.VatNumber),
                new SortableField<Supplier>(entity => entity.FiscalCode),
                new SortableField<Supplier>(entity => entity.PhoneNumber),
                new SortableField<Supplier>(entity => entity.FaxNumber),
                new SortableField<Supplier>(entity => entity.Email),
                new SortableField<Supplier>(entity => entity.SuppliersStatisticalGroup.Description),
                new SortableField<Supplier>(entity => entity.Discount1),
                new SortableField<Supplier>(entity => entity.Discount2),
                new SortableField<Supplier>(entity => entity.SalesAgent.Description),
                new SortableField<Supplier>(entity => entity.PaymentMethod.Description),
                new SortableField<Supplier>(entity => entity.TransportType.Description),
                new SortableField<Supplier>(entity => entity.CarriageType.Description),
                new SortableField<Supplier>(entity => entity.Currency.Code)
            };
            Sorter<Supplier> sorter = new Sorter<Supplier>(sortableFields);
            // The page size is 5 rows; the 7 is passed through unchanged.
            Paginator = new Paginator<Supplier>(queryBuilder, 5, 7, sorter);
        }

        public override SupplierModel ModelBuilder(Supplier entity)
        {
            return new SupplierModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            // Binding the control to this instance lets it reach Paginator, FilterViewModel and
            // the commands defined here.
            SuppliersSearchList suppliersSearchList = new SuppliersSearchList()
            {
                DataContext = this
            };
            SearchListWindow window = new SearchListWindow(suppliersSearchList);

            return window;
        }

        public override void Open(SupplierModel model, bool canEdit)
        {
            DynaWindow window = null;

            // Both branches use the same SupplierEdit control for the supplier's Id; only the
            // window wrapper decides whether it can be edited.
            SupplierEdit update = new SupplierEdit(null, model.Entity.Id);
            if (canEdit)
            {
                window = new EditWindow(update);
            }
            else
            {
                window = new ViewWindow(update);
            }

            // The second argument is a resource key for the window title.
            WindowsManager.OpenWindow(window, "Suppliers.SuppliersView.Title.Text");
        }

        /// <summary>
        /// The base cleanup always runs first; this class only records that it has been disposed
        /// and has nothing of its own to release.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion
    }
}
