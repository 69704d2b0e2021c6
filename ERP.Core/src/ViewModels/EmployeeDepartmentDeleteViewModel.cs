/*
 * Delete view model for an employee department entry; all behaviour comes from
 * BaseDeleteViewModel, given the list view model and the model to delete.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database.Authentication;

namespace ERP.Core.ViewModels
{
    public class EmployeeDepartmentDeleteViewModel: BaseDeleteViewModel<EmployeeDepartmentModel, EmployeeDepartment>
    {
        public EmployeeDepartmentDeleteViewModel(IEditableListViewModel<EmployeeDepartmentModel, EmployeeDepartment> editableListViewModel, EmployeeDepartmentModel model) : base(editableListViewModel, model)
        {

        }
    }
}
