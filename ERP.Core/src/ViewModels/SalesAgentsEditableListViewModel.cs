/*
 * Shows the sales agents as a paged, sortable, filterable list and opens the add, edit, view,
 * delete and undock windows for it. The constructor wires a query over every sales agent into a
 * sorter and a paginator, then fills the list through ModelBuilder. Add, edit, view and delete
 * each hand this view model to the control or dialog they open, so that control can refresh this
 * list afterwards.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.SalesAgents;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    ///<summary>
    /// Provides the ViewModel for the SalesAgentsEditableList view.
    ///</summary>
    public class SalesAgentsEditableListViewModel : BaseEditableListViewModel<SalesAgentModel, SalesAgent>
    {
        #region Constructors

        /// <summary>
        /// Sets the filter view model, the query, the sort fields and the paginator before
        /// BuildListAsync is called, so the list is filled only once all of them are assigned.
        /// </summary>
        public SalesAgentsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            GuestSalesAgent1Path = "Id";
            // The filter view model gets a callback that reruns Filter() on this list whenever it
            // raises a filter.
            FilterViewModel = new SalesAgentsFilterViewModel(() => Filter());

            QueryBuilder<SalesAgent> queryBuilder = new(DbContext.SalesAgents);
            // A where clause that always holds, so with no other filter every SalesAgent row is
            // included.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Create sortable fields collection
            var sortableFields = new List<SortableField<SalesAgent>>
            {
                new SortableField<SalesAgent>(entity => entity.Code, 0),
                new SortableField<SalesAgent>(entity => entity.Description, 1),
                new SortableField<SalesAgent>(entity => entity.Email, 0),
                new SortableField<SalesAgent>(entity => entity.Commission.ToString(), 0),
                new SortableField<SalesAgent>(entity => entity.TransportDeduction.ToString(), 0),
                new SortableField<SalesAgent>(entity => entity.MinCostId.ToString(), 0),
                new SortableField<SalesAgent>(entity => entity.MaxCostId.ToString(), 0),
                new SortableField<SalesAgent>(entity => entity.EffectiveDate.ToString(), 0),
                new SortableField<SalesAgent>(entity => entity.ExpirationDate.ToString(), 0)
            };
            // The numeric, id and date fields are given to the sorter as ToString() text, so any
            // comparison on them is between strings, where "10" comes before "9".
            var sorter = new Sorter<SalesAgent>(sortableFields);

            Paginator = new Paginator<SalesAgent>(queryBuilder, 15, 7, sorter); // Select * from SalesAgent where 1 = 1
            BuildListAsync(ModelBuilder);
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Wraps one entity in its model; BuildListAsync uses this to turn each loaded row into a
        /// list item.
        /// </summary>
        public override SalesAgentModel ModelBuilder(SalesAgent entity)
        {
            return new SalesAgentModel(entity);
        }

        /// <summary>
        /// A new, empty SalesAgent is wrapped in a model, and the add control also gets this list
        /// view model.
        /// </summary>
        public override void Add(object param)
        {
            // Add means creating a new SalesAgent
            SalesAgentModel model = new(new());

            AddWindow addWindow = new(new SalesAgentAdd(this, model));
            WindowsManager.OpenWindow(addWindow, "SalesAgents.SalesAgentAdd.Title.Label");
        }

        public override void Edit(SalesAgentModel model)
        {
            // Only the Id is passed, so the edit control works from that Id rather than from the
            // list's model instance; the window is capped at 1920 by 1080.
            EditWindow editWindow = new(new SalesAgentEdit(this, model.Entity.Id))
            {
                MaxHeight = 1080,
                MaxWidth = 1920
            };
            WindowsManager.OpenWindow(editWindow, "SalesAgents.SalesAgentEdit.Title.Label");
        }

        public override void View(SalesAgentModel model)
        {
            // Viewing reuses the edit control inside a ViewWindow, with a separate title key.
            ViewWindow viewWindow = new(new SalesAgentEdit(this, model.Entity.Id));
            WindowsManager.OpenWindow(viewWindow, "SalesAgents.SalesAgentView.Title.Label");
        }

        public override void Delete(SalesAgentModel model)
        {
            // The delete view model gets both this list and the chosen model, so it can delete the
            // row and then refresh this list.
            var content = new ConfirmDeletionDialog()
            {
                DataContext = new SalesAgentDeleteViewModel(this, model)
            };
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(content));
        }

        public override void UndockEditableList(object param)
        {
            // Close editable list of child form
            base.UndockEditableList(param);

            // Open editable list in new window
            Child child = new(ContentPresenterTemplate.BuildContentPresenterTemplate(new SalesAgentsEditableList()))
            {
                // Manual sizing stops the window from fitting its content, so the maximized state
                // sets its size.
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };
            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.SalesAgents.Text");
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
