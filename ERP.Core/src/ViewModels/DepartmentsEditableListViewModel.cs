/*
 * Backs the editable list of departments. The constructor wires up four things in order: a filter
 * view model whose callback re-runs Filter, a query builder over DbContext.Departments, a sorter,
 * and a paginator that combines the query builder and sorter. It then starts building the list,
 * turning each entity into a model through ModelBuilder. Add, Edit and View each open a window
 * that hosts a department control. Delete shows a confirmation dialog bound to a delete view
 * model. UndockEditableList reopens the list in its own window.
 */
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Departments;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class DepartmentsEditableListViewModel : BaseEditableListViewModel<DepartmentModel, Department>
    {
        public DepartmentsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model gets a callback instead of a reference to this list, so any
            // filter change runs this list's Filter.
            FilterViewModel = new DepartmentsFilterViewModel(() => Filter());

            IQueryBuilder<Department> queryBuilder = new QueryBuilder<Department>(DbContext.Departments);

            // This default expression matches every department, so the base query excludes
            // nothing.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Code starts out sorted ascending, and Description is given no direction here.
            List<SortableField<Department>> sortableFields = new List<SortableField<Department>>()
            {
                new SortableField<Department>(entity => entity.Code, SortDirection.Ascending),
                new SortableField<Department>(entity => entity.Description),
            };
            ISorter<Department> sorter = new Sorter<Department>(sortableFields);

            // The paginator takes the query builder and sorter built above, so both must exist
            // before this line.
            Paginator = new Paginator<Department>(queryBuilder, 15, 7, sorter);

            // A constructor cannot await, so the build is started here without waiting for it to
            // finish.
            BuildListAsync(ModelBuilder);
        }

        public override DepartmentModel ModelBuilder(Department entity)
        {
            return new DepartmentModel(entity);
        }

        /// <summary>
        /// Add wraps a new, unsaved Department in a model and passes it to the add control together
        /// with this list.
        /// </summary>
        public override void Add(object param)
        {
            Department entity = new Department();
            DepartmentModel model = new DepartmentModel(entity);

            DepartmentAdd userControl = new DepartmentAdd(this, model);

            AddWindow addWindow = new AddWindow(userControl);

            WindowsManager.OpenWindow(addWindow, "Departments.DepartmentAdd.Title.Text");
        }

        /// <summary>
        /// Only the Id is passed, so the edit control works from that id rather than from this
        /// row's model instance.
        /// </summary>
        public override void Edit(DepartmentModel model)
        {
            int entityId = model.Entity.Id;

            DepartmentEdit userControl = new DepartmentEdit(this, entityId);

            EditWindow editWindow = new EditWindow(userControl);

            WindowsManager.OpenWindow(editWindow, "Departments.DepartmentEdit.Title.Text");
        }

        /// <summary>
        /// View reuses the DepartmentEdit control but hosts it in a ViewWindow under its own title
        /// key.
        /// </summary>
        public override void View(DepartmentModel model)
        {
            int entityId = model.Entity.Id;

            DepartmentEdit userControl = new DepartmentEdit(this, entityId);

            ViewWindow viewWindow = new ViewWindow(userControl);

            WindowsManager.OpenWindow(viewWindow, "Departments.DepartmentView.Title.Text");
        }

        /// <summary>
        /// The delete view model becomes the dialog's DataContext, so the confirmation dialog acts
        /// on the chosen model.
        /// </summary>
        public override void Delete(DepartmentModel model)
        {
            ConfirmDeletionDialog confirmDeletionDialog = new ConfirmDeletionDialog();

            DepartmentDeleteViewModel departmentDeleteViewModel = new DepartmentDeleteViewModel(this, model);

            confirmDeletionDialog.DataContext = departmentDeleteViewModel;

            var contentPresenterTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(confirmDeletionDialog);

            ShowDialog(contentPresenterTemplate);
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            DepartmentsEditableList userControl = new DepartmentsEditableList();

            var contentPresenterTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(userControl);

            // With SizeToContent set to Manual, the content does not set the window's size, so the
            // maximized state holds.
            Child child = new Child(contentPresenterTemplate)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };

            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.Departments.Text");
        }
    }
}
