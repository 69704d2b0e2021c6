/*
 * Deletes an employee through the base delete logic and then refreshes the list that opened the
 * dialog.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Employees;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    public class EmployeeDeleteViewModel : BaseDeleteViewModel<EmployeeModel, Employee>
    {

        public EmployeeDeleteViewModel(IEditableListViewModel<EmployeeModel, Employee> editableListViewModel, EmployeeModel model) : base(editableListViewModel, model)
        {

        }

        public override void Delete()
        {
            base.Delete();
            // Runs after base.Delete so the re-queried list no longer shows the removed employee;
            // SourceEditableListViewModel must be non-null here.
            SourceEditableListViewModel.Filter();
        }
    }

}
