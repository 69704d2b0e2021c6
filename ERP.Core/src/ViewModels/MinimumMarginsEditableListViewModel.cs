/*
 * Lists minimum margins in a paginated, sortable grid backed by a query on the MinimumMargins set
 * that includes each margin's estimate structure detail and business unit. A filter view model is
 * tied to Filter, and each loaded entity is wrapped in a model through ModelBuilder. Add and Edit
 * open separate windows that receive this list so they can refresh it, Edit passing only the id;
 * Delete shows a confirmation dialog whose view model also gets this list.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.MinimumMargins;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.ComponentModel;
using Model = ERP.Core.Models.MinimumMarginModel;
using Entity = ERP.Database.MinimumMargin;

namespace ERP.Core.ViewModels
{
    public class MinimumMarginsEditableListViewModel : BaseEditableListViewModel<Model, Entity>
    {
        #region Constructors

        public MinimumMarginsEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            // The filter view model receives Filter as its callback, so applying a filter reloads
            // the list.
            FilterViewModel = new MinimumMarginsFilterViewModel(Filter);
            var include = new System.Collections.Generic.List<string>() { nameof(Entity.EstimateStructureDetail), nameof(Entity.BusinessUnit) };

            //Query builder
            var queryBuilder = new Domain.Components.Queries.QueryBuilder<Entity>(
                DbContext.MinimumMargins, null, null, null, include);

            //Where expressions
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // The sortable field list covers the estimate structure detail description, the four
            // percent and value pairs A to D, and the business unit description.
            Paginator = new Paginator<Entity>(
                queryBuilder, 15, 7,
                new Sorter<Entity>(
                    new System.Collections.Generic.List<SortableField<Entity>> {
                        new SortableField<Entity>(entity => entity.EstimateStructureDetail.Description, 1,0),
                        new SortableField<Entity>(entity => entity.MinMarginPercentA, 0,0),
                        new SortableField<Entity>(entity => entity.MinMarginValueA, 0,0),
                        new SortableField<Entity>(entity => entity.MinMarginPercentB, 0,0),
                        new SortableField<Entity>(entity => entity.MinMarginValueB, 0,0),
                        new SortableField<Entity>(entity => entity.MinMarginPercentC, 0,0),
                        new SortableField<Entity>(entity => entity.MinMarginValueC, 0,0),
                        new SortableField<Entity>(entity => entity.MinMarginPercentD, 0,0),
                        new SortableField<Entity>(entity => entity.MinMarginValueD, 0,0),
                        new SortableField<Entity>(entity => entity.BusinessUnit.Description, 0,0)
                    })
            );

            // The list is built with ModelBuilder, so every entity reaches the grid wrapped in a
            // MinimumMarginModel.
            BuildListAsync(ModelBuilder);
        }//constructor   
        #endregion

        public override Model ModelBuilder(Entity entity)
        {
            // Wraps the entity in a model without loading anything else.
            return new Model(entity);
        }

        /// <summary>
        /// Opens a new window to add a minimum margin
        /// </summary>
        public override void Add(object param)
        {
            //Open AddWindow
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(new AddWindow(new MinimumMarginAdd(this, new Model(new Entity())), false), App.Resources.GetByKey("MinimumMargins.MinimumMarginAdd.Title.Label"));
        }//Add

        /// <summary>
        /// Edit command
        /// </summary>
        public override void Edit(Model model)
        {
            //Open EditWindow
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(new EditWindow(new MinimumMarginEdit(this, model.Entity.Id), false), App.Resources.GetByKey("MinimumMargins.MinimumMarginEdit.Title.Label"));
        }//Edit


        /// <summary>
        /// Delete command
        /// </summary>
        public override void Delete(Model model)
        {
            // The delete view model receives both this list and the model; the dialog is shown
            // with an empty title.
            ShowDialog(UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog()
            { DataContext = new MinimumMarginDeleteViewModel(this, model) }), "");
        }//Delete
    }//MinimumMarginsEditableListViewModel
}//ERP.Core.ViewModels
