/*
 * Shows deadlines as a paged, sortable and filterable list, and opens the add, edit, delete and
 * undocked windows for it. The constructor wires the filter callback, the sorter and the
 * paginator, then loads the first list. Add and Delete pass this instance to the new view models,
 * which call back into Filter after saving or deleting.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Deadlines;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace ERP.Core.ViewModels
{
    public class DeadlinesEditableListViewModel : BaseEditableListViewModel<DeadlineModel, Deadline>
    {

        #region Constructor
        public DeadlinesEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            // Search Filter
            FilterViewModel = new DeadlinesFilterViewModel(new Action(() => {
                // The filter view model calls back into this list's Filter whenever its criteria
                // change.
                this.Filter();
            }));

            // Basic Sort
            var qb = new QueryBuilder<Deadline>(DbContext.Deadlines);

            //querybuilder temporal que siempre será cierto, para que siempre se cumpla esta condición y entonce ponderen llamarse los sortables por defecto
            qb.DefaultWhereExpressions.Add(entity => true);

            // Code and ExternalCode sort descending and Description ascending. Each entry also
            // carries a further argument, 0 or 1.
            var sortableFields = new List<SortableField<Deadline>>{
                new SortableField<Deadline>(entity => entity.Code, SortableField<Deadline>.OrderBy.Descending, 0),
                new SortableField<Deadline>(entity => entity.ExternalCode, SortableField<Deadline>.OrderBy.Descending, 0),
                new SortableField<Deadline>(entity => entity.Description, SortableField<Deadline>.OrderBy.Ascending, 1)
            };

          
            // The sorter and the query builder both go to the paginator, which together drive
            // every later build of the list.
            var sorter = new Sorter<Deadline>(sortableFields);


            // Pagination
            this.Paginator = new Paginator<Deadline>(qb, 15, 7, sorter);


            // The list is loaded once at construction, with ModelBuilder wrapping each entity.
            this.BuildListAsync(this.ModelBuilder);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Wraps a database entity in its model for display.
        /// </summary>
        public override DeadlineModel ModelBuilder(Deadline entity)
        {
            return new DeadlineModel(entity);
        }

        public override void Add(object param)
        {
            // A new, empty Deadline entity is wrapped in a model. This list is passed along so a
            // later save can refresh it.
            var deadlineAdd = new DeadlineAdd(this, new DeadlineModel(new Deadline()));

            var addWindow = new AddWindow(deadlineAdd);

            // The window title is given as a resource key, not as literal text.
            WindowsManager.OpenWindow(addWindow, "Deadlines.DeadlineAdd.Title.Label");
        }

        public override void Edit(DeadlineModel model)
        {
            // The edit control receives only the entity id, not the model shown in the list.
            var deadlineEdit = new DeadlineEdit(this, model.Entity.Id);

            var editWindow = new EditWindow(deadlineEdit);

            WindowsManager.OpenWindow(editWindow, "Deadlines.DeadlineEdit.Title.Label");
        }

        public override void Delete(DeadlineModel model)
        {
            // The confirmation dialog uses DeadlineDeleteViewModel as its DataContext. That view
            // model deletes the deadline and then calls Filter on this list.
            var dialog = new ConfirmDeletionDialog { DataContext = new DeadlineDeleteViewModel(this, model) };

            // The dialog is opened with an empty title.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(dialog), string.Empty);
        }

        /// <summary>
        /// After the base undock step, a new DeadlinesEditableList is opened in a maximized child
        /// window. SizeToContent is Manual so the maximized size is not overridden by the content.
        /// </summary>
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            var deadlinesEditableListContentPresenter = ContentPresenterTemplate.BuildContentPresenterTemplate(new DeadlinesEditableList());

            var deadlinesEditableListChild = new Child(deadlinesEditableListContentPresenter) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };

            WindowsManager.OpenWindow(deadlinesEditableListChild, nameResourceKey: "Views.MainWindow.Menu.Items.Deadlines.Text");
        }
        #endregion
    }
}
