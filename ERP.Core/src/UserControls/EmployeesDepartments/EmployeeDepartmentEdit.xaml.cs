/*
 * Code-behind for editing an employee department entry. It wraps the inner editable list view
 * model and the entry's model in an EmployeeDepartmentEditViewModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.EmployeesDepartments
{
    /// <summary>
    /// Interaction logic for EmployeeDepartmentEdit.xaml
    /// </summary>
    public partial class EmployeeDepartmentEdit : UserControl, SolmelioUserControl
    {
        public EmployeeDepartmentEdit(EmployeesDepartmentsInnerEditableListViewModel employeesDepartmentsInnerEditableListViewModel, EmployeeDepartmentModel model)
        {
            // The data context is assigned before InitializeComponent so the XAML bindings resolve
            // against this view model as soon as they are created.
            DataContext = new EmployeeDepartmentEditViewModel(employeesDepartmentsInnerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
