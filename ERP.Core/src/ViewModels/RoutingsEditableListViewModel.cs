using System.Collections.Generic;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Routings;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class that represents the view model for the Routings Editable List.
    /// </summary>
    public class RoutingsEditableListViewModel : BaseEditableListViewModel<RoutingModel, Routing>
    {
        #region Instance

        /// <summary>
        /// Public constructor that initializes a new instance of the RoutingsEditableListViewModel class.
        /// </summary>
        /// <param name="shouldPaginate">Whether the list should be paginated.</param>
        public RoutingsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model gets this list's Filter method as its callback, so applying a
            // filter re-queries this list.
            FilterViewModel = new RoutingsFilterViewModel(Filter);

            //INITIALIZE METHOD 
            //You must define the query builder with alls the data that you need on edit list view. 
            //If you need filters you need personalize 'Filter' method and filtered collection of 'Where' clausule
            IQueryBuilder<Routing> queryBuilder = new QueryBuilder<Routing>(this.DbContext.Routings);
            // An always-true predicate keeps the default query unfiltered, so every routing is
            // listed until a filter narrows it.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            //Also, you must add all fields you need to sort.
            List<SortableField<Routing>> sortableFields = new List<SortableField<Routing>>
            {
                new SortableField<Routing>(entity => entity.Code, 0, 0),
                new SortableField<Routing>(entity => entity.Description, 1, 0)
            };
            // Code and Description are the only columns that can be sorted; sorting on any other
            // property needs a new SortableField here.
            ISorter<Routing> sorter = new Sorter<Routing>(sortableFields);

            // Pages hold 15 rows, and the sorter has to be given here because the paginator
            // applies its ordering to every page query.
            Paginator = new Paginator<Routing>(queryBuilder, 15, sorter: sorter);

            // The first load starts from the constructor, so the Paginator must be assigned before
            // this call.
            this.BuildListAsync(ModelBuilder);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Public method to models from entities.
        /// </summary>
        /// <param name="entity">Object that represents the entities that you want to transform.</param>
        /// <returns>Model to show on Edit List View</returns>
        public override RoutingModel ModelBuilder(Routing entity)
        {
            // Each list row wraps its entity, and Edit and Delete later read the Id back from
            // model.Entity.
            return new RoutingModel(entity);
        }

        /// <summary>
        /// Public method that changes to UserControl of Add an entity
        /// </summary>
        /// <param name="param">This parameter is null</param>
        public override void Add(object param)
        {
            // Refreshes whether Clear Filter can run before the add window opens.
            ClearFilterCommand.RaiseCanExecuteChanged();
            // The new routing is handed to the add control together with this list, which that
            // control can use to refresh the list after a save.
            WindowsManager.OpenWindow(new AddWindow(new RoutingAdd(this, new RoutingModel(new Routing())))
            {
                // Maximized needs SizeToContent set to Manual; otherwise the window would size
                // itself to its content.
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Routings.RoutingAdd.Title.Label");
        }

        /// <summary>
        /// Public method that changes to UserControl of Edit an entity
        /// </summary>
        /// <param name="model">Model for send id to the next edit View</param>
        public override void Edit(RoutingModel model)
        {
            // Only the Id is passed, so the edit view loads its own copy of the record instead of
            // sharing the row object.
            WindowsManager.OpenWindow(new EditWindow(new RoutingEdit(this, model.Entity.Id))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Routings.RoutingEdit.Title.Label");
        }

        /// <summary>
        /// Public method that deletes an entity
        /// </summary>
        /// <param name="model">Model that contains entity to delete</param>
        public override void Delete(RoutingModel model)
        {
            // Nothing is deleted here; the confirmation dialog's RoutingDeleteViewModel performs
            // the delete once the user confirms.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(
                new ConfirmDeletionDialog()
                {
                    DataContext = new RoutingDeleteViewModel(this, model)
                }), string.Empty);
        }

        /// <summary>
        /// Public method that undocks the list into a external window view.
        /// </summary>
        /// <param name="param">This parameter is null</param>
        public override void UndockEditableList(object param)
        {
            // The base behaviour runs first, and then the list is opened again as a new
            // RoutingsEditableList in its own maximized child window.
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new RoutingsEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.Routings.Text");
        }

        #endregion
    }
}
