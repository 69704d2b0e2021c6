/*
 * Provides the city search list. InitializeViewModel sets up the filter and a paged, sortable
 * query over all cities, with each city's province, region and country loaded. GetSearchListWindow
 * shows a search window bound to this instance. Rows cannot open a window, and sorting rebuilds
 * the list directly.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Geographics;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class GeographicsSearchListViewModel : BaseSearchListViewModel<CityModel, City>
    {
        public GeographicsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        public GeographicsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterViewModel = new ViewModels.Geographics.GeographicsFilterViewModel(() => Filter());

            // Loading the whole chain from province to region to country lets the nested sort
            // fields and the displayed names read from loaded data.
            List<string> includes = new List<string>() { "Province", "Province.Region", "Province.Region.Country" };
            IQueryBuilder<City> queryBuilder = new QueryBuilder<City>(DbContext.Cities, null, null, null, includes);
            // A condition that is always true, so no city is excluded by default.
            queryBuilder.DefaultWhereExpressions.Add((entity) => true);

            // City name is the only field given 1 as its second argument.
            List<SortableField<City>> sortableFields = new List<SortableField<City>>
            {
                new SortableField<City>(entity => entity.Name, 1 , 0),
                new SortableField<City>(entity => entity.Province.Name, 0 , 0),
                new SortableField<City>(entity => entity.Province.Region.Name, 0 , 0),
                new SortableField<City>(entity => entity.Province.Region.Country.Name, 0 , 0),
            };
            ISorter<City> sorter = new Sorter<City>(sortableFields);
            // Passes 5 as its second argument, where the box and product lists pass 15.
            Paginator = new Paginator<City>(queryBuilder, 5, 7, sorter);
        }

        public override CityModel ModelBuilder(City entity)
        {
            return new CityModel(entity);
        }

        public override bool CanOpenWindow(CityModel model)
        {
            return false;
        }

        /// <summary>
        /// Sets the chosen field's direction through the sorter with true as the flag, then
        /// rebuilds the list with ModelBuilder without awaiting it.
        /// </summary>
        public override void Sort(SortableField<City> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            // The window's content has this instance as its DataContext, so its filters and paging
            // act on this view model.
            return new SearchListWindow(new GeographicsSearchList() { DataContext = this });
        }

        #region IDisposable

        private bool disposedValue;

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
