/*
 * Lists ProjectStatus rows with paging and sorting over Code, Description and IsClosingStatus, and
 * loads the first list at construction. A ProjectStatusFilterViewModel calls back into Filter. Add
 * and edit open separate windows titled from resource keys, while delete uses a confirmation
 * dialog. Each of these is given this list so it can refresh it afterwards.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.ProjectStatus;
using ERP.Database;
using ERP.Database.Helpers;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class ProjectStatusEditableListViewModel : BaseEditableListViewModel<ProjectStatusModel, ProjectStatus>
    {
        public ProjectStatusEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model receives a callback that runs this list's Filter whenever it
            // fires.
            FilterViewModel = new ProjectStatusFilterViewModel(() => { Filter(); });

            IQueryBuilder<ProjectStatus> QueryBuilder = new QueryBuilder<ProjectStatus>(DbContext.ProjectStatus);
            // The always-true default predicate matches every row, so the unfiltered list holds
            // all statuses.
            QueryBuilder.DefaultWhereExpressions.Add(entity => true);

            var SortableFields = new List<SortableField<ProjectStatus>>()
            {
                new SortableField<ProjectStatus>(entity => entity.Code, SortDirection.Ascending, 0),
                new SortableField<ProjectStatus>(entity => entity.Description, SortDirection.Ascending, 1),
                new SortableField<ProjectStatus>(entity => entity.IsClosingStatus, SortDirection.Ascending, 0)
            };

            var sorter = new Sorter<ProjectStatus>(SortableFields);

            var paginator = new Paginator<ProjectStatus>(QueryBuilder, 15, 7, sorter);

            this.Paginator = paginator;

            // Paginator is set just above, before this first load.
            BuildListAsync(ModelBuilder);
        }

        public override ProjectStatusModel ModelBuilder(ProjectStatus entity)
        {
            return new ProjectStatusModel(entity);
        }

        public override void Add(object param)
        {
            // The add window starts from a new, empty ProjectStatus wrapped in a model.
            WindowsManager.OpenWindow(new AddWindow(new ProjectStatusAdd(this, new ProjectStatusModel(new ProjectStatus()))), "ProjectStatus.ProjectStatusAdd.Title.Label");
        }

        public override void Edit(ProjectStatusModel model)
        {
            // Only the entity's Id is passed to the edit control, not the list's model instance.
            WindowsManager.OpenWindow(new EditWindow(new ProjectStatusEdit(this, model.Entity.Id)), "ProjectStatus.ProjectStatusEdit.Title.Label");
        }

        public override void Delete(ProjectStatusModel model)
        {
            // Deletion from the list uses the same confirmation dialog and delete view model as
            // the edit view, bound to this list.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new ProjectStatusDeleteViewModel(this, model) }), string.Empty);
        }
    }
}
