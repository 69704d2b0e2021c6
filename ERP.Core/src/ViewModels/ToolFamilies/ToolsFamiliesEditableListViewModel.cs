/*
 * Builds and drives an editable, paginated list of tool families. The constructor sets up a query
 * over DbContext.ToolFamilies that matches every row, a ToolsFamiliesFilterViewModel that calls
 * back into Filter, a sorter on Code and Description, and a Paginator. It then starts the first
 * BuildListAsync with ModelBuilder. Add and Edit open windows sized to the screen's work area
 * through WindowsManager. Delete shows a confirmation dialog whose view model receives this list
 * and the chosen model.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.ToolFamilies;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.ToolFamilies
{
    /// <summary>
    /// View model for pages containing ToolFamilyModel lists.<br/>
    /// Incorporates an edit window and a delete dialog.
    /// </summary>
    public class ToolsFamiliesEditableListViewModel : BaseEditableListViewModel<ToolFamilyModel, ToolFamily>
    {
        #region CONSTRUCTORS & INITIALIZATION

        public ToolsFamiliesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            var queryBuilder = new QueryBuilder<ToolFamily>(DbContext.ToolFamilies);
            // This condition matches every entity, so every tool family is listed until filters
            // narrow it.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            FilterViewModel = new ToolsFamiliesFilterViewModel(Filter);
            List<SortableField<ToolFamily>> sortableFields = new List<SortableField<ToolFamily>>() {
                new SortableField<ToolFamily>(entity => entity.Code, 0),
                new SortableField<ToolFamily>(entity => entity.Description, 1)
            };
            var sorter = new Sorter<ToolFamily>(sortableFields);
            
            Paginator = new Paginator<ToolFamily>(queryBuilder, 15, 7, sorter);
            // Loading starts here, after the query, filter and paginator are assigned, so creating
            // the view model begins filling the list.
            BuildListAsync(ModelBuilder);
        }

        #endregion
        #region METHODS

        public override void Add(object param)
        {
            // A new, empty ToolFamily entity is wrapped in a model for the add form, which also
            // receives this list view model.
            var window = new AddWindow(new ToolFamilyAdd(this, new ToolFamilyModel(new ToolFamily())));
            window.MaxHeight = System.Windows.SystemParameters.WorkArea.Height;
            // The width is 70% of the work area, for example 1344 for a 1920-wide area; the height
            // is only capped at the work area height.
            window.Width = System.Windows.SystemParameters.WorkArea.Width * 0.7;
            // Add uses the same title resource key as Edit.
            WindowsManager.OpenWindow(window, "ToolFamilies.ToolFamilyEdit.Title.Label");
        }

        public override void Edit(ToolFamilyModel model)
        {
            // Only the entity Id is passed, so the edit control receives the id rather than this
            // model instance.
            var window = new EditWindow(new ToolFamilyEdit(this, model.Entity.Id));
            window.MaxHeight = System.Windows.SystemParameters.WorkArea.Height;
            window.Width = System.Windows.SystemParameters.WorkArea.Width * 0.7;
            WindowsManager.OpenWindow(window, "ToolFamilies.ToolFamilyEdit.Title.Label");
        }

        public override void Delete(ToolFamilyModel model)
        {
            // The dialog's DataContext holds both this list and the model, so the delete step is
            // handled by ToolFamilyDeleteViewModel.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(
                            new ConfirmDeletionDialog() { DataContext = new ToolFamilyDeleteViewModel(this, model) }), string.Empty); 
        }

        /// <summary>
        /// Delegate for model building.<br></br>
        /// This method is called from AsyncTask in <see cref="BaseListViewModel{TModel, TEntity}"/><br></br>
        /// </summary>
        public override ToolFamilyModel ModelBuilder(ToolFamily entity)
        {
            return new ToolFamilyModel(entity);
        }
        #endregion
    }
}
