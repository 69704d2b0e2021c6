/*
 * Drives the editable list of solutions. The constructor links a filter view model to Filter,
 * builds a paginator over Solutions that eager-loads Machine and MachineSection, and then calls
 * Filter so the first page loads right away. Add and Edit open windows whose forms get this view
 * model as their source list. Delete reloads the list only after a successful delete. ReloadEntity
 * refreshes one loaded row's entity and its references from the database before filtering again,
 * and UndockEditableList opens the list in its own maximized window.
 */
using ERP.Core.Models;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Solutions;
using ERP.Database;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    public class SolutionsEditableListViewModel : BaseEditableListViewModel<SolutionModel, Solution>
    {
        #region Constructor
        public SolutionsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The callback runs Filter only when the filter view model invokes it.
            FilterViewModel = new SolutionsFilterViewModel(() => Filter());

            var includeExpressions = new System.Collections.Generic.List<string> { "Machine", "MachineSection" };
            IQueryBuilder<Solution> queryBuilder = new QueryBuilder<Solution>(DbContext.Solutions, includes: includeExpressions);
            // The predicate is true for each solution, so it filters nothing out.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Three fields get an initial Ascending direction, with third arguments 0, 1 and 2:
            // machine description, section name, then title. The other four start unsorted.
            System.Collections.Generic.List<SortableField<Solution>> sortableFields = new System.Collections.Generic.List<SortableField<Solution>>
            {
                new SortableField<Solution>(entity => entity.Machine.Description, SortDirection.Ascending, 0),
                new SortableField<Solution>(entity => entity.MachineSection.Name, SortDirection.Ascending, 1),
                new SortableField<Solution>(entity => entity.Title, SortDirection.Ascending, 2),
                new SortableField<Solution>(entity => entity.Description, SortDirection.None),
                new SortableField<Solution>(entity => entity.Date, SortDirection.None),
                new SortableField<Solution>(entity => null, SortDirection.None),
                new SortableField<Solution>(entity => entity.UserId, SortDirection.None),
            };
            Sorter<Solution> sorter = new Sorter<Solution>(sortableFields);

            // Every other argument is the same as in the search lists, but this paginator gets 15
            // where they get 5.
            Paginator = new Paginator<Solution>(queryBuilder, 15, 7, sorter);
            // Filter needs the paginator, so it must run after the paginator is assigned.
            Filter();
        }
        #endregion

        #region Methods
        public override void UndockEditableList(object param)
        {
            // The base handling runs first. A new SolutionsEditableList control is then wrapped in
            // a Child window set to maximized with manual sizing.
            base.UndockEditableList(param);
            SolutionsEditableList editableList = new SolutionsEditableList();
            Child window = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(editableList))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.Solutions.Text");
        }

        public override SolutionModel ModelBuilder(Solution entity)
        {
            return new SolutionModel(entity);
        }

        public override void Add(object param)
        {
            // The add form gets this view model as its source list and a model around a new, empty
            // Solution.
            WindowsManager.OpenWindow(new AddWindow(new SolutionAdd(this, new SolutionModel(new Solution()))), "Solutions.SolutionAdd.Title.Label");
        }

        public override void Edit(SolutionModel model)
        {
            // The edit form gets only the Id, so it loads the solution itself instead of using
            // this row's entity.
            WindowsManager.OpenWindow(new EditWindow(new SolutionEdit(this, model.Entity.Id)), "Solutions.SolutionEdit.Title.Label");
        }

        /// <summary>
        /// The deletion the list's command has had confirmed; the list is reloaded once the
        /// solution is gone.
        /// </summary>
        public override void Delete(SolutionModel model)
        {
            // If Delete returns false, the list is left as it is.
            if (model.Delete(DbContext))
                Filter();
        }

        public override void ReloadEntity(Solution entity)
        {
            // Result blocks until the model list task is done. The entity is looked up by Id among
            // the loaded rows, so an entity not among them gives null, and only Filter runs.
            Solution reloadEntity = 
                ModelsListAsync.Result.Where(x => x.Entity.Id == entity.Id).Select(x => x.Entity).FirstOrDefault();

            if (reloadEntity != null)
            {
                // Reload refreshes the entity's own values, and the Machine and MachineSection
                // references are then loaded again so the row shows the current machine and
                // section.
                DbContext.Entry(reloadEntity).Reload();
                DbContext.Entry(reloadEntity).Reference(x => x.Machine).Load();
                DbContext.Entry(reloadEntity).Reference(x => x.MachineSection).Load();
            }
            Filter();
        }
        #endregion
    }
}
