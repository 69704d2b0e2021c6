/*
 * Lists pallet schemas page by page and opens add, edit, view and delete screens that report back
 * to this list. The constructor connects the filter view model to Filter, builds a query over the
 * context's pallet schemas, and gives it to the paginator along with a sorter on code. It then
 * builds the first list of models. The child forms call Filter on this list after a successful
 * save or delete, so the list picks up their changes.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.PalletSchemas;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels {
    /// <summary>
    /// Paged, filterable list of pallet schemas sorted by code.
    /// </summary>
    public class PalletSchemasEditableListViewModel : BaseEditableListViewModel<PalletSchemaModel, PalletSchema> {

        public PalletSchemasEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate) {
            // A change in the filter calls back into Filter on this list.
            FilterViewModel = new PalletSchemasFilterViewModel(() => { Filter(); });

            var queryBuilder = new QueryBuilder<PalletSchema>(DbContext.PalletSchemas);
            // An always-true default filter, so with no user filter every schema is listed.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            var sortableFields = new List<SortableField<PalletSchema>>();
            // Code is the only sortable field.
            sortableFields.Add(new SortableField<PalletSchema>(entity => entity.Code, 1));
            var sorter = new Sorter<PalletSchema>(sortableFields);

            // Fifteen rows per page; the second number is passed to the paginator as given.
            Paginator = new Paginator<PalletSchema>(queryBuilder, 15, 7, sorter);

            // Inicializar la lista de modelos del paginador
            BuildListAsync(ModelBuilder);
        }

        public override PalletSchemaModel ModelBuilder(PalletSchema entity) {
            // Each paged entity is wrapped as it is; edit and view do not reuse this model but
            // reload the schema by its id.
            return new PalletSchemaModel(entity);
        }

        public override void Add(object param) {
            // The add form gets this list and a new schema that has not been saved; it is stored
            // only when that form saves.
            WindowsManager.OpenWindow(
                new AddWindow(new Core.UserControls.PalletSchemas.PalletSchemaAdd(this, new PalletSchemaModel(new PalletSchema()))), "PalletSchemas.PalletSchemaAdd.Title.Label");
        }

        public override void Edit(PalletSchemaModel model) {
            // Only the id is passed, so the form loads its own copy of the schema.
            WindowsManager.OpenWindow(
                new EditWindow(new Core.UserControls.PalletSchemas.PalletSchemaEdit(this, model.Entity.Id)), "PalletSchemas.PalletSchemaEdit.Title.Label");
        }

        public override void View(PalletSchemaModel model) {
            // The form is the same one used for editing, shown in a view window under its own
            // title key.
            WindowsManager.OpenWindow(
                new ViewWindow(new Core.UserControls.PalletSchemas.PalletSchemaEdit(this, model.Entity.Id)), "PalletSchemas.PalletSchemaView.Title.Label");
        }

        public override void Delete(PalletSchemaModel model) {
            // The dialog's view model holds this list so it can refilter after the delete.
            ShowDialog(new ConfirmDeletionDialog() { DataContext = new PalletSchemaDeleteViewModel(this, model) }.BuildContentPresenterTemplate(), string.Empty);
        }

        public override void UndockEditableList(object param) {
            // The base call runs before the new window opens, and that window holds a newly
            // created list control.
            base.UndockEditableList(param);

            // Opens the list in its own maximised window; SizeToContent is manual so maximising
            // takes effect.
            WindowsManager.OpenWindow(new Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child(new Core.UserControls.PalletSchemas.PalletSchemasEditableList().BuildContentPresenterTemplate()) {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.PalletSchemas.Text");
        }
    }
}
