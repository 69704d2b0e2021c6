/*
 * Shows suppliers statistical groups as a paged list sortable by code or description, with a
 * filter, and opens the add, edit, view, delete and undock windows for it. The constructor builds
 * a query over every group, a sorter and a paginator, then fills the list through ModelBuilder.
 * Each window or dialog it opens is given this view model so it can refresh the list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SuppliersStatisticalGroups;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    ///<summary>
    /// Provides the ViewModel for the SuppliersStatisticalGroupsEditableList view.
    ///</summary>
    public class SuppliersStatisticalGroupsEditableListViewModel : BaseEditableListViewModel<SuppliersStatisticalGroupModel, SuppliersStatisticalGroup>
    {
        #region Constructors

        /// <summary>
        /// The filter view model, query, sorter and paginator are all set before BuildListAsync is
        /// called.
        /// </summary>
        public SuppliersStatisticalGroupsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model is handed a callback that reruns Filter() on this list.
            FilterViewModel = new SuppliersStatisticalGroupsFilterViewModel(() => Filter());

            QueryBuilder<SuppliersStatisticalGroup> queryBuilder = new(DbContext.SuppliersStatisticalGroups);
            // The default where expression always holds, so with no other filter every row of the
            // table is listed.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Create sortable fields collection
            var sortableFields = new List<SortableField<SuppliersStatisticalGroup>>
            {
                new SortableField<SuppliersStatisticalGroup>(entity => entity.Code, 0),
                new SortableField<SuppliersStatisticalGroup>(entity => entity.Description, 1)
            };
            // Only code and description can be sorted; Description is the one field given 1 rather
            // than 0.
            var sorter = new Sorter<SuppliersStatisticalGroup>(sortableFields);

            Paginator = new Paginator<SuppliersStatisticalGroup>(queryBuilder, 15, 7, sorter);
            // Loads the list using ModelBuilder to wrap each entity.
            BuildListAsync(ModelBuilder);
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Turns one loaded entity into the model shown as a list row.
        /// </summary>
        public override SuppliersStatisticalGroupModel ModelBuilder(SuppliersStatisticalGroup entity)
        {
            return new SuppliersStatisticalGroupModel(entity);
        }

        /// <summary>
        /// A new, empty entity is wrapped in a model; the add control also gets this list so it can
        /// refresh it after saving.
        /// </summary>
        public override void Add(object param)
        {
            // Add means creating a new SuppliersStatisticalGroup
            SuppliersStatisticalGroupModel model = new(new());

            AddWindow addWindow = new(new SuppliersStatisticalGroupAdd(this, model));
            WindowsManager.OpenWindow(addWindow, "SuppliersStatisticalGroups.SuppliersStatisticalGroupAdd.Title.Text");
        }

        public override void Edit(SuppliersStatisticalGroupModel model)
        {
            // Only the Id is passed; the edit view model reloads the group from the database by
            // that Id.
            EditWindow editWindow = new(new SuppliersStatisticalGroupEdit(this, model.Entity.Id));
            WindowsManager.OpenWindow(editWindow, "SuppliersStatisticalGroups.SuppliersStatisticalGroupEdit.Title.Text");
        }

        public override void View(SuppliersStatisticalGroupModel model)
        {
            // The edit control is reused inside a ViewWindow with a view title key.
            ViewWindow viewWindow = new(new SuppliersStatisticalGroupEdit(this, model.Entity.Id));
            WindowsManager.OpenWindow(viewWindow, "SuppliersStatisticalGroups.SuppliersStatisticalGroupView.Title.Text");
        }

        public override void Delete(SuppliersStatisticalGroupModel model)
        {
            // The confirmation dialog's DataContext is a delete view model that holds this list,
            // so it can refresh the list after the delete.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new UserControls.Dialogs.ConfirmDeletionDialog()
            {
                DataContext = new SuppliersStatisticalGroupDeleteViewModel(this, model)
            }));
        }

        /// <summary>
        /// The base undock runs first, then a new maximized Child window opens with a new instance
        /// of the list control.
        /// </summary>
        public override void UndockEditableList(object param)
        {
            // Close editable list of child form
            base.UndockEditableList(param);

            // Open editable list in new window
            Child child = new(ContentPresenterTemplate.BuildContentPresenterTemplate(new SuppliersStatisticalGroupsEditableList()))
            {
                // Manual SizeToContent keeps the window from sizing itself to its content, so the
                // maximized state decides its size.
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };
            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.SuppliersStatisticalGroups.Text");
        }

        #endregion Public Methods

        #region Event Handlers

        /// <summary>
        /// Default filtering event.
        /// </summary>
        private void FilterViewModel_OnFilterEvent() => Filter();

        #endregion Event Handlers
    }
}
