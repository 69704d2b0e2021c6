using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Carriers;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Domain.Interfaces.Sorter;
using System.Windows;
using System.Threading.Tasks;
using System;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class that represents the view model for the Carriers Editable List.
    /// </summary>
    public class CarriersSearchListViewModel : BaseSearchListViewModel<CarrierModel, Carrier>
    {
        #region Instance

        /// <summary>
        /// Fields to control dispose state. To detect redundant calls
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Public memeber to get MenuItems.
        /// </summary>
        public override List<string> MenuItems
        {
            get
            {
                return new List<string>() { "ERP.Core.UserControls.Carriers.CarriersViewList" };
            }
        }

        /// <summary>
        /// Public constructor that initializes a new instance of the CarriersSearchListViewModel class.
        /// </summary>
        /// <param name="id">The id of the entity to search.</param>
        /// <param name="dynaWindow">The window that contains the view.</param>
        public CarriersSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        /// <summary>
        /// Public constructor that initializes a new instance of the CarriersSearchListViewModel class.
        /// </summary>
        /// <param name="dynaWindow">The window that contains the view.</param>
        public CarriersSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        /// <summary>
        /// Public method to initialize view model.
        /// </summary>
        /// <param name="shouldLoadAdvancedFilters">Whether advanced filters should be loaded or not.</param>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Filtering goes through a lambda, so the current Filter override is called whenever
            // the filter changes.
            this.FilterViewModel = new CarriersFilterViewModel(() => Filter());
            // These navigation property names are passed to the query builder alongside the
            // carrier set. Each one must match a property on Carrier exactly, or the query cannot
            // be built.
            List<string> properties = new List<string>() { "VehicleType", "Supplier", "City" };

            //INITIALIZE METHOD 
            //You must define the query builder with alls the data that you need on edit list view. 
            //If you need filters you need personalize 'Filter' method and filtered collection of 'Where' clausule
            IQueryBuilder<Carrier> queryBuilder = new QueryBuilder<Carrier>(this.DbContext.Carriers, null, null, null, properties);
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            //Also, you must add all fields you need to sort.
            List<SortableField<Carrier>> sortableFields = new List<SortableField<Carrier>>
            {
                new SortableField<Carrier>(entity => entity.Description, 1)
            };
            ISorter<Carrier> sorter = new Sorter<Carrier>(sortableFields);

            // The search list shows 5 rows per page, fewer than the 15 used by the editable lists.
            this.Paginator = new Paginator<Carrier>(queryBuilder, 5, sorter: sorter);
        }

        /// <summary>
        /// Public method to models from entities.
        /// </summary>
        /// <param name="entity">Object that represents the entities that you want to transform.</param>
        /// <returns>Model to show on Edit List View</returns>
        public override CarrierModel ModelBuilder(Carrier entity)
        {
            return new CarrierModel(entity);
        }

        /// <summary>
        /// Public method that returns the window.
        /// </summary>
        /// <returns>A search list window.</returns>
        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new CarriersSearchList() { DataContext = this });
        }

        /// <summary>
        /// Public method that dispose elements and the other classes used on this viewmodel.
        /// </summary>
        /// <param name="disposing">Boolean value that indicate if disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // The base disposal always runs, even on repeated calls; the flag below only records
            // that this instance has been disposed.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// Public method that sorts the list by the given SortableField.
        /// </summary>
        /// <param name="sortableField">The SortableField to sort by.</param>
        public override void Sort(SortableField<Carrier> sortableField)
        {
            // The sort direction is switched on the chosen field before the list is rebuilt, so
            // the new order is already in place when the first page is reloaded.
            this.Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            this.BuildListAsync(ModelBuilder);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Public method that changes to UserControl of Edit an entity.
        /// </summary>
        /// <param name="model">Model for send id to the next edit View.</param>
        public override void Open(CarrierModel model, bool canEdit)
        {
            DynaWindow dynaWindow = null;
            // The edit control gets no source list (null), so saving from this window does not
            // refresh the search list by itself.
            CarrierEdit carrierEdit = new CarrierEdit(null, model.Entity.Id);
            // The same control is used in both cases; canEdit only chooses whether it opens in an
            // edit window or a read-only view window.
            if (canEdit)
            {
                dynaWindow = new EditWindow(carrierEdit);
            }
            else
            {
                dynaWindow = new ViewWindow(carrierEdit);
            }
            WindowsManager.OpenWindow(dynaWindow, "Carriers.CarrierEdit.Title.Label");
        }

        /// <summary>
        /// Public method that changes to UserControl of Add an entity.
        /// </summary>
        public override void Add()
        {
            // The model is kept outside the callback so that, once the add window closes, its
            // entity Id can be read.
            CarrierModel model = new CarrierModel(new Carrier());
            WindowsManager.OpenWindow(new AddWindow(new CarrierAdd(null, model)), "Carriers.CarrierAdd.Title.Label", () =>
            {
                // The callback runs after the add window closes. AfterAdd is optional and is
                // skipped when nothing is subscribed. The new record is then selected by its Id.
                if (AfterAdd != null)
                {
                    AfterAdd(model.Entity.Id);
                }
                this.SetSelectedModel(model.Entity.Id);
            });
        }

        /// <summary>
        /// Publuc Method called when the user stops typing and the view model is validated.
        /// </summary>
        /// <returns>An awaitable Task.</returns>
        public override Task OnValidationTickElapsed()
        {
            // The View command depends on the current selection and validation state, so its
            // availability is refreshed before the base validation runs.
            this.ViewCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
        #endregion
    }
}
