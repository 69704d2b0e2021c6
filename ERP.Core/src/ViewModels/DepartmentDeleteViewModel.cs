/*
 * Deletes a department through the base class, then reloads the source list so it no longer shows
 * the department.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class DepartmentDeleteViewModel : BaseDeleteViewModel<DepartmentModel, Department>
    {
        public DepartmentDeleteViewModel(IEditableListViewModel<DepartmentModel, Department> editableListViewModel, DepartmentModel model) : base(editableListViewModel, model) { }

        public override void Delete()
        {
            base.Delete();
            // Runs after the base delete, so the reload reflects it.
            SourceEditableListViewModel.Filter();
        }
    }
}
