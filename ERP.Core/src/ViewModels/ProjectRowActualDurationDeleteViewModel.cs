/*
 * Confirms deletion of an actual-duration record entirely through the base delete view model;
 * unlike the project result delete view model, it does not refilter the source list afterwards.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ProjectRowActualDurationDeleteViewModel : BaseDeleteViewModel<ProjectRowActualDurationModel, ProjectRowActualDuration>
    {
        public ProjectRowActualDurationDeleteViewModel(IEditableListViewModel<ProjectRowActualDurationModel, ProjectRowActualDuration> editableListViewModel, ProjectRowActualDurationModel model)
            : base(editableListViewModel, model)
        {
        }
    }
}
