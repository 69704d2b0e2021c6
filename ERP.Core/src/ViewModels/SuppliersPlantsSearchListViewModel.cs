/*
 * Search list for supplier plants. It connects a filter view model whose callback re-runs the
 * search, a query over SuppliersPlants that loads each row's plant and that plant's city, and a
 * sorter over plant columns. A paginator sits on top of the query and sorter. Rows become
 * SupplierPlantModel instances and are shown in a SearchListWindow that hosts the suppliers-plants
 * control bound to this view model. CanOpenWindow refuses to open a window for any row.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SuppliersPlants;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class SuppliersPlantsSearchListViewModel : BaseSearchListViewModel<SupplierPlantModel, SupplierPlant>
    {
        public SuppliersPlantsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        public SuppliersPlantsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The filter callback calls ApplyFilter, which calls Filter, so a change to the filter
            // criteria refreshes the paged results.
            FilterViewModel = new SuppliersPlantsFilterViewModel(() => ApplyFilter());

            // The include paths are given as strings and load each row's Plant, and that plant's
            // City, together with the query.
            List<string> incudeEntities = new List<string>() { "Plant", "Plant.City" };

            var queryBuilder = new QueryBuilder<SupplierPlant>(DbContext.SuppliersPlants, null, null, null, incudeEntities);
            // This where clause is always true, so the default query admits every supplier plant.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Only the plant code field is given a direction, Ascending. The other fields are
            // built without one.
            var sorter = new Sorter<SupplierPlant>(new List<SortableField<SupplierPlant>>
            {
                new SortableField<SupplierPlant>(entity => entity.Plant.Code, SortDirection.Ascending),
                new SortableField<SupplierPlant>(entity => entity.Plant.ExternalCode),
                new SortableField<SupplierPlant>(entity => entity.Plant.Name1),
                new SortableField<SupplierPlant>(entity => entity.Plant.Name2),
                new SortableField<SupplierPlant>(entity => entity.Plant.Name3),
                new SortableField<SupplierPlant>(entity => entity.Plant.City.Name),
                new SortableField<SupplierPlant>(entity => entity.Plant.Cap),
                new SortableField<SupplierPlant>(entity => entity.Plant.Address),
                new SortableField<SupplierPlant>(entity => entity.Plant.IsActive)
        });

            Paginator = new Paginator<SupplierPlant>(queryBuilder, 5, 7, sorter);
        }

        public override SupplierPlantModel ModelBuilder(SupplierPlant entity)
        {
            return new SupplierPlantModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new SuppliersPlantsSearchList(){DataContext = this});
        }

        #region IDisposable Support
        /// <summary>
        /// The flag is set on the first Dispose call. base.Dispose runs on every call, before the
        /// flag is checked.
        /// </summary>
        private bool disposedValue = false; // Para detectar llamadas redundantes

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion

        /// <summary>
        /// Returns false for every model, so this list never opens a window for a selected row.
        /// </summary>
        public override bool CanOpenWindow(SupplierPlantModel model)
        {
            return false;
        }

        private void ApplyFilter()
        {
            Filter();
        }
    }
}
