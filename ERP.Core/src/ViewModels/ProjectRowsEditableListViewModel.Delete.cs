/*
 * Backs the confirm-deletion dialog for a project row: Delete runs the base delete, then calls the
 * source list's Filter.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ProjectRowDeleteViewModel : BaseDeleteViewModel<ProjectRowModel, ProjectRow>
    {
        public ProjectRowDeleteViewModel(IEditableListViewModel<ProjectRowModel, ProjectRow> editableListViewModel, ProjectRowModel model)
            : base(editableListViewModel, model)
        {
        }


        public override void Delete()
        {
            base.Delete();

            // Filter runs only after the base delete has returned.
            SourceEditableListViewModel.Filter();
        }


    }



}
