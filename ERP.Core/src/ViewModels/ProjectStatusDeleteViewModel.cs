/*
 * Deletes a project status through the base delete logic, then calls Filter on the source list so
 * it is rebuilt without the removed row.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ProjectStatusDeleteViewModel : BaseDeleteViewModel<ProjectStatusModel, ProjectStatus>
    {
        public ProjectStatusDeleteViewModel(IEditableListViewModel<ProjectStatusModel, ProjectStatus> editableListViewModel, ProjectStatusModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
    }
}
