/*
 * Confirmation-dialog view model for deleting a project: it runs the base deletion, then
 * re-filters the source list so the project no longer shows.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{

    public class ProjectDeleteViewModel : BaseDeleteViewModel<ProjectModel, Project> 
	{
		public ProjectDeleteViewModel(IEditableListViewModel<ProjectModel, Project> editableListViewModel, ProjectModel model) : base(editableListViewModel, model)
		{
		}
		public override void Delete()
		{
			base.Delete();
			SourceEditableListViewModel.Filter();
		}
	}
}
