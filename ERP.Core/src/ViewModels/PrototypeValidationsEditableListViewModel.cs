/*
 * Sets up a paged query over prototype validations and builds the list models from it. Add, Edit
 * and Delete open their window or dialog with this list view model as the owner.
 */
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.PrototypeValidations;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Editable list of prototype validations, sorted by code, 15 records per page; it opens the
    /// add and edit windows and the deletion dialog.
    /// </summary>
    public class PrototypeValidationsEditableListViewModel : BaseEditableListViewModel<PrototypeValidationModel, PrototypeValidation>
    {
        public PrototypeValidationsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The base Filter method is handed over as the callback that the filter view model
            // calls.
            FilterViewModel = new PrototypeValidationsFilterViewModel(Filter);
            var queryBuilder = new QueryBuilder<PrototypeValidation>(DbContext.PrototypeValidations);
            // This default condition accepts every row, so no prototype validation is left out
            // before the user filters.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Pages hold 15 records. Code is sorted ascending and is listed first. Description is
            // also sortable but starts with SortDirection.None.
            Paginator = new Paginator<PrototypeValidation>(queryBuilder, 15, 7, new Sorter<PrototypeValidation>(new List<SortableField<PrototypeValidation>>
            {
                new SortableField<PrototypeValidation>(entity => entity.Code, (int)SortDirection.Asc),
                new SortableField<PrototypeValidation>(entity => entity.Description, (int)SortDirection.None)
            }));
            // Runs last, once FilterViewModel and Paginator are both set, and uses ModelBuilder to
            // turn each entity into a model.
            BuildListAsync(ModelBuilder);
        }

        public override PrototypeValidationModel ModelBuilder(PrototypeValidation entity)
        {
            return new PrototypeValidationModel(entity);
        }

        public override void Add(object param)
        {
            // The add window gets a model around a new, empty PrototypeValidation. The title is
            // passed as a resource key.
            WindowsManager.OpenWindow(new AddWindow(new PrototypeValidationAdd(this, new PrototypeValidationModel(new PrototypeValidation()))), "PrototypeValidations.PrototypeValidationAdd.Title.Label");
        }

        public override void Edit(PrototypeValidationModel model)
        {
            // Only the entity Id is passed to the edit control, not the model itself.
            WindowsManager.OpenWindow(new EditWindow(new PrototypeValidationEdit(this, model.Entity.Id)), "PrototypeValidations.PrototypeValidationEdit.Title.Label");
        }

        public override void Delete(PrototypeValidationModel model)
        {
            // Deletion goes through a confirmation dialog whose view model gets both this list and
            // the model. The dialog title is an empty string.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new PrototypeValidationDeleteViewModel(this, model) }), string.Empty);
        }
    }
}
