/*
 * Sets up the paged, sortable list of declarations and opens the add, edit and undocked windows
 * for it. The constructor hands Filter to the filter view model, builds a query over
 * DbContext.Declarations that includes each declaration's TypeIdComboBoxItem, gives it to a
 * Paginator together with a default sorter on Code and Description, and finally starts building
 * the list through ModelBuilder, which wraps each entity in a DeclarationModel.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Declarations;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels.Declarations
{
    public class DeclarationsEditableListViewModel : BaseEditableListViewModel<DeclarationModel, Database.Declaration>
    {
        public DeclarationsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new DeclarationsFilterViewModel(() => Filter());

            List<string> defaultIncludes = new List<string>() { "TypeIdComboBoxItem" };
            // The query includes TypeIdComboBoxItem with each declaration, so the type's combo box
            // item is loaded along with the row.
            IQueryBuilder<Database.Declaration> queryBuilderForPaginator = new QueryBuilder<Database.Declaration>(DbContext.Declarations, null, null, null, defaultIncludes);

            // A where clause that keeps every row, so the paginator starts unfiltered.
            queryBuilderForPaginator.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<Database.Declaration>> sortableFields = new List<SortableField<Database.Declaration>>
            {
                new SortableField<Database.Declaration>(entity => entity.Code, 1, 0),
                new SortableField<Database.Declaration>(entity => entity.Description, 0, 0),
            };

            // The default sorter is built from the two fields listed above, Code and Description.
            ISorter<Database.Declaration> defaultOrderCriteria = new Sorter<Database.Declaration>(sortableFields);

            Paginator = new Paginator<Database.Declaration>(queryBuilderForPaginator, 15, 7, defaultOrderCriteria);

            // Runs after FilterViewModel and Paginator are assigned, so the first build sees both.
            BuildListAsync(ModelBuilder);
        }

        public override DeclarationModel ModelBuilder(Database.Declaration entity)
        {
            return new DeclarationModel(entity);
        }

        public override void Add(object param)
        {
            // The add window receives this list and a model over a new Declaration.
            WindowsManager.OpenWindow(new AddWindow(new DeclarationsAdd(this, new DeclarationModel(new Database.Declaration())), false), "Declarations.DeclarationAdd.Title.Label");
        }

        public override void Edit(DeclarationModel model)
        {
            // Only the entity's Id is passed to the edit control, not the model itself.
            WindowsManager.OpenWindow(new EditWindow(new DeclarationsEdit(this, model.Entity.Id), false), "Declarations.DeclarationEdit.Title.Label");
        }

        public override void Delete(DeclarationModel model)
        {

        }


        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            // The base undock logic runs first, then a separate maximized window opens holding a
            // new DeclarationsEditableList.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new DeclarationsEditableList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.Declarations.Text");
        }
    }
}
