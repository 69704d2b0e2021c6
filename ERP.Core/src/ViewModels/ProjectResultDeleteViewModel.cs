/*
 * Confirms deletion of a project result through the base delete logic, then refilters the owning
 * list so the change shows in it.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ProjectResultDeleteViewModel : BaseDeleteViewModel<ProjectResultModel, ProjectResult>
    {
        public ProjectResultDeleteViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<ProjectResultModel, ProjectResult> editableListViewModel, ProjectResultModel model)
            : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            // Runs after the base deletion, so the list is rebuilt once that deletion has
            // finished.
            SourceEditableListViewModel.Filter();
        }
    }
}
