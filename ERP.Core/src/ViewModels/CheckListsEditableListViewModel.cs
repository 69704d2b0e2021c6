/*
 * Main grid view model for check lists. The constructor wires a filter view model whose callback
 * re-runs Filter, a query over DbContext.CheckLists with the navigation properties the grid shows,
 * a four-key sorter and a paginator, then loads the first results. Add and Edit open windows that
 * receive this list. Delete and ReloadEntity refresh the grid afterwards.
 */
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using ERP.Core.UserControls.ApplicationFunctionalities;
using MaterialDesignThemes.Wpf;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ERP.Core.UserControls.CheckLists;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    public class CheckListsEditableListViewModel : BaseEditableListViewModel<CheckListModel, CheckList>
    {
        public CheckListsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new CheckListsFilterViewModel(() => Filter());

            // CheckListRows.Product is included here but not in the search list, so row products
            // are loaded with each check list.
            List<string> toInclude = new List<string>()
            {
                "Machine",
                "MachineSection",
                "TypeIdComboBoxItem",
                "CheckListRows.Product"
            };

            IQueryBuilder<CheckList> queryBuilder = new QueryBuilder<CheckList>(DbContext.CheckLists, null, null, null, toInclude);

            // The default condition accepts every check list; narrowing comes only from the filter
            // view model.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Rows sort by machine code, then section name, then type name, then description, by
            // ascending priority; the type key uses direction 2 while the others use 1.
            List<SortableField<CheckList>> sortableFields = new List<SortableField<CheckList>>()
            {
                new SortableField<CheckList>(entity => entity.Machine.Code , direction: 1, priority: 0),
                new SortableField<CheckList>(entity => entity.MachineSection.Name, direction: 1, priority: 1),
                new SortableField<CheckList>(entity => entity.TypeIdComboBoxItem.Name, direction: 2, priority: 2),
                new SortableField<CheckList>(entity => entity.Description, direction: 1, priority: 3),
            };

            Sorter<CheckList> sorter = new Sorter<CheckList>(sortableFields);

            Paginator = new Paginator<CheckList>(queryBuilder, 15, 7, sorter);

            // Called last so the first load uses the finished paginator and filter.
            Filter();
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            // Opens a fresh CheckListsEditableList in a maximized child window with manual sizing;
            // the text argument is a resource key for the title.
            WindowsManager.OpenWindow(new Child(new CheckListsEditableList().BuildContentPresenterTemplate()) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.CheckLists.Text");
        }

        public override CheckListModel ModelBuilder(CheckList entity)
        {
            return new CheckListModel(entity);
        }

        public override void Add(object param)
        {
            // The add window receives this list and a model wrapping a new, empty CheckList.
            WindowsManager.OpenWindow(new AddWindow(new CheckListAdd(this, new CheckListModel(new CheckList()))), "CheckLists.CheckListAdd.Title.Label");
        }

        public override void Edit(CheckListModel model)
        {
            // Only the id is passed, so the edit view model loads its own copy of the check list
            // by id.
            WindowsManager.OpenWindow(new EditWindow(new CheckListEdit(this, model.Entity.Id)), "CheckLists.CheckListEdit.Title.Label");
        }

        /// <summary>
        /// The deletion the list's command has had confirmed; the list is reloaded once the check
        /// list is gone.
        /// </summary>
        public override void Delete(CheckListModel model)
        {
            if (model.Delete(DbContext))
                Filter();
        }

        public override void ReloadEntity(CheckList entity)
        {
            // Looks for the same id among the currently loaded models; .Result blocks until that
            // list is available. A check list that is not loaded is not reloaded, and only Filter
            // runs.
            CheckList entityToReload = this.ModelsListAsync.Result.Where(x => x.Entity.Id == entity.Id).Select(x => x.Entity).FirstOrDefault();

            if (entityToReload != null)
            {
                // Reload refreshes the stored values, then the machine, section and type
                // references are loaded again so a changed foreign key shows the new related data
                // in the grid.
                DbContext.Entry(entityToReload).Reload();
                DbContext.Entry(entityToReload).Reference(x => x.Machine).Load();
                DbContext.Entry(entityToReload).Reference(x => x.MachineSection).Load();
                DbContext.Entry(entityToReload).Reference(x => x.TypeIdComboBoxItem).Load();
            }

            Filter();
        }

    }
}
