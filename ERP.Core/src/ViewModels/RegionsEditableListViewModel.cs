/*
 * Builds the paged, sortable region list and sends its add, edit, delete and undock commands to
 * their windows and dialogs. The constructor links a RegionsFilterViewModel back to Filter and
 * builds a query over DbContext.Regions that also names the Country path. It then sets up four
 * sort keys and a Paginator and starts the first BuildListAsync. RegionDeleteViewModel calls this
 * list's Filter after deleting.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Geographics.Regions;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using ERP.Core.ViewModels.Regions;
using ERP.Database;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class RegionsEditableListViewModel : BaseEditableListViewModel<RegionModel, Region>
    {
        #region Constructors

        public RegionsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Navigation path handed to the query builder to load with each region.
            List<string> includedProperties = new List<string>()
            {
                "Country",
            };

            FilterViewModel = new RegionsFilterViewModel(() => Filter());

            var queryBuilder = new QueryBuilder<Region>(DbContext.Regions) { IncludedProperties = includedProperties };
            // True for every region, so the default query excludes nothing.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            //Default sorter.
            var sortableFields = new List<SortableField<Region>>
            {
                new SortableField<Region>(entity => entity.Code, 0),
                new SortableField<Region>(entity => entity.Name, 1),
                new SortableField<Region>(entity => entity.Country.Name, 0),
                new SortableField<Region>(entity => entity.DeliveryDelay, 0)
            };

            // Name is the only sort key created with 1, while Code, Country.Name and DeliveryDelay
            // use 0.
            var sorter = new Sorter<Region>(sortableFields);

            Paginator = new Paginator<Region>(queryBuilder, 15, 7, sorter);

            // Starts loading the list once Paginator holds the query and sorter.
            BuildListAsync(ModelBuilder);
        }

        #endregion // Constructors

        #region Main Methods

        /// <summary>
        /// Creates a Model from an Entity
        /// </summary>
        public override RegionModel ModelBuilder(Region entity)
        {
            return new RegionModel(entity);
        }

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            // The add form gets this list and a model around a new, unsaved Region.
            WindowsManager.OpenWindow(new AddWindow(
                new RegionAdd(this, new RegionModel(new Region())), false), 
                "Regions.RegionAdd.Title.Label");
        }

        /// <summary>
        /// Edit
        /// </summary>
        /// <param name="model"></param>
        public override void Edit(RegionModel model)
        {
            // Only the Id is passed, not this list's model instance.
            WindowsManager.OpenWindow(new EditWindow(new RegionEdit(this, model.Entity.Id), false), "Regions.RegionEdit.Title.Label");
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="model"></param>
        public override void Delete(RegionModel model)
        {
            // The dialog's RegionDeleteViewModel performs the delete and then calls this list's
            // Filter.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new RegionDeleteViewModel(this, model) }));
        }

        /// <summary>
        /// Undocks the EditableList from the MainWindow
        /// </summary>
        /// <param name="param"></param>
        public override void UndockEditableList(object param)
        {
            // After base handling, a fresh RegionsEditableList opens maximized in a separate Child
            // window, titled from a resource key.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new RegionsEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            },
            "Views.MainWindow.Menu.Items.Regions.Text");
        }

        #endregion // Main Methods
    }
}
