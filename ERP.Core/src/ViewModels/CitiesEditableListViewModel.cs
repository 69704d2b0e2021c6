using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.Geographics.Cities;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.Collections.Generic;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel class for cities editable list UserControl.
    /// </summary>
    public class CitiesEditableListViewModel : BaseEditableListViewModel<CityModel, City>
    {

        /// <summary>
        /// Constructor method for cities editable list view model.
        /// </summary>
        /// <param name="shouldPaginate">Defines if viewmodel's list should use pagination.</param>
        public CitiesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Navigation paths loaded with each city; the Province, Region, Country and
            // VehicleType sort fields below go through them.
            List<string> defaultForeignKeyDescriptors = new() { "Province.Region.Country", "VehicleType" };

            // The fully qualified name picks the filter view model from the Cities namespace.
            this.FilterViewModel = new ERP.Core.ViewModels.Cities.CitiesFilterViewModel(() => { this.Filter(); });

            // Only the last argument is supplied; the three nulls leave the builder's other
            // options unset.
            IQueryBuilder<City> queryBuilder = new QueryBuilder<City>(DbContext.Cities, null, null, null, defaultForeignKeyDescriptors);

            // A where clause that keeps every row, so the default query filters nothing out.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Code and Name both start ascending, so the starting order depends on how the sorter
            // ranks two primary fields.
            Sorter<City> sorter = new(new()
            {
                new SortableField<City>(entity => entity.Code, SortDirection.Ascending),

                new SortableField<City>(entity => entity.Name, SortDirection.Ascending),

                new SortableField<City>(entity => entity.Province.Name, SortDirection.None),

                new SortableField<City>(entity => entity.Province.Region.Name, SortDirection.None),

                new SortableField<City>(entity => entity.Province.Region.Country.Name, SortDirection.None),

                new SortableField<City>(entity => entity.DeliveryDelay, SortDirection.None),

                new SortableField<City>(entity => entity.Distance, SortDirection.None),

                new SortableField<City>(entity => entity.VehicleType.Description, SortDirection.None)
            });

            // Fifteen rows per page and at most seven page buttons.
            this.Paginator = new Paginator<City>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);

            // Not awaited, so the constructor returns before the first page has loaded.
            this.BuildListAsync(this.ModelBuilder);
        }

        /// <summary>
        /// Model builder method for building city model.
        /// </summary>
        /// <param name="entity">Entity to be used as base to build list item model.</param>
        /// <returns></returns>
        public override CityModel ModelBuilder(City entity) => new(entity);

        /// <summary>
        /// Method that proceds to build city add model and open form window.
        /// </summary>
        /// <param name="param">Command binding parameter</param>
        public override void Add(object param)
        {
            WindowsManager.OpenWindow(new AddWindow(new CityAdd(this, new CityModel(new City())), false), "Cities.CityAdd.Title.Label");
        }

        /// <summary>
        /// Method that proceds to build city edit model and open form window.
        /// </summary>
        /// <param name="model">City model</param>
        public override void Edit(CityModel model)
        {
            WindowsManager.OpenWindow(new EditWindow(new CityEdit(this, model.Entity.Id), false), "Cities.CityEdit.Title.Label");
        }

        /// <summary>
        /// Method that proceds to open city delete form controller.
        /// </summary>
        /// <param name="model">City model</param>
        public override void Delete(CityModel model)
        {
            this.ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new CityDeleteViewModel(this, model) }), string.Empty);
        }

        /// <summary>
        /// Method that proceds to open cities editable list and open window using edited filter view model.
        /// </summary>
        /// <param name="param">Command binding parameter</param>
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new CitiesEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.Cities.Text");
        }

        /// <summary>
        /// Method that proceds to reload list form database using paginator returned page.
        /// </summary>
        /// <param name="page">Paginator returned page.</param>
        public override void ChangePage(Page page)
        {
            // Reloads only the requested page with the current sort.
            this.BuildListAsync(this.ModelBuilder, page);
        }

        /// <summary>
        /// Method that proceds to reload list form database using paginator returned page.
        /// </summary>
        /// <param name="sortableField">Target column to be sorted.</param>
        public override void Sort(SortableField<City> sortableField)
        {
            // Changes the direction for the clicked column, ordered by priority, before the
            // reload.
            this.Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            // No page is passed, so the list rebuilds from the paginator's default page.
            this.BuildListAsync(this.ModelBuilder);
        }
    }
}
