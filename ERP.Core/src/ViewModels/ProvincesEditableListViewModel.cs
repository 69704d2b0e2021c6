/*
 * Builds the paged, sortable province list and sends its add, edit, delete and undock commands to
 * separate windows and dialogs. The constructor links a filter view model back to Filter, builds a
 * QueryBuilder over DbContext.Provinces with region and country paths, and wraps it with a Sorter
 * in a Paginator before starting the first BuildListAsync. Later page and sort changes rebuild the
 * list through that same Paginator, with ModelBuilder wrapping each loaded Province. Forms and
 * dialogs it opens receive this instance.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Geographics.Provinces;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using ERP.Core.ViewModels.Provinces;
using ERP.Database;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ProvincesEditableListViewModel : BaseEditableListViewModel<ProvinceModel, Province>
    {
        #region Constructors

        public ProvincesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Navigation paths handed to the query builder to load with each province; the second
            // reaches the country through the region.
            List<string> includedProperties = new List<string>()
            {
                "Region",
                "Region.Country",
            };

            // Filter changes reach this list through its own Filter method.
            FilterViewModel = new ProvincesFilterViewModel(() => Filter());

            var queryBuilder = new QueryBuilder<Province>(DbContext.Provinces) { IncludedProperties = includedProperties };
            // A where-expression that is true for every province, so by default no row is
            // excluded.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            //Default sorter.
            var sortableFields = new List<SortableField<Province>>
            {
                new SortableField<Province>(entity => entity.Code, 0),
                new SortableField<Province>(entity => entity.Name, 1),
                new SortableField<Province>(entity => entity.Region.Name, 0),
                new SortableField<Province>(entity => entity.Region.Country.Name, 0),
                new SortableField<Province>(entity => entity.DeliveryDelay, 0)
            };

            // The sort keys are kept in list order. Name is the only key created with 1, and the
            // others use 0; Sort later changes directions through Paginator.Sorter.
            var sorter = new Sorter<Province>(sortableFields);

            // From here on the Paginator owns the query builder and sorter, and ChangePage and
            // Sort both work through it.
            Paginator = new Paginator<Province>(queryBuilder, 15, 7, sorter);

            // Called last, once Paginator is assigned, with ModelBuilder as the entity-to-model
            // converter.
            BuildListAsync(ModelBuilder);
        }

        #endregion // Constructors

        #region Main Methods

        /// <summary>
        /// Creates a Model from an Entity
        /// </summary>
        public override ProvinceModel ModelBuilder(Province entity)
        {
            return new ProvinceModel(entity);
        }

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            // The add form gets this list and a model around a new, unsaved Province; the last
            // argument is a resource key for the window title.
            WindowsManager.OpenWindow(new AddWindow(
                new ProvinceAdd(this, new ProvinceModel(new Province())), false), 
                "Provinces.ProvinceAdd.Title.Label");
        }

        /// <summary>
        /// Edit
        /// </summary>
        /// <param name="model"></param>
        public override void Edit(ProvinceModel model)
        {
            // Passes only the province's Id, not this list's model instance.
            WindowsManager.OpenWindow(new EditWindow(new ProvinceEdit(this, model.Entity.Id), false), "Provinces.ProvinceEdit.Title.Label");
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="model"></param>
        public override void Delete(ProvinceModel model)
        {
            // The deletion itself is left to the ProvinceDeleteViewModel set as the confirmation
            // dialog's DataContext.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new ProvinceDeleteViewModel(this, model) }));
        }

        /// <summary>
        /// Undocks the EditableList from the MainWindow
        /// </summary>
        /// <param name="param"></param>
        public override void UndockEditableList(object param)
        {
            // Base handling runs first, and then a fresh ProvincesEditableList is hosted in a
            // separate Child window.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ProvincesEditableList()))
            {
                // Maximized with manual sizing, so the list's content does not set the window
                // size.
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            },
            "Views.MainWindow.Menu.Items.Provinces.Text");
        }

        /// <summary>
        /// Handles page change
        /// </summary>
        /// <param name="page"></param>
        public override void ChangePage(Page page)
        {
            // Reloads the requested page through the same Paginator query and sort order.
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Handle sort
        /// </summary>
        /// <param name="sortableField"></param>
        public override void Sort(SortableField<Province> sortableField)
        {
            // Directions are changed before the rebuild so it uses the new order; unlike
            // ChangePage, the rebuild passes no page.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }

        #endregion // Main Methods
    }
}
