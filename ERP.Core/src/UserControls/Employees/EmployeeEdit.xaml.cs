/*
 * Code-behind for editing one employee, found by id, on behalf of an employees editable list.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using Image = System.Windows.Controls.Image;

namespace ERP.Core.UserControls.Employees
{
    public partial class EmployeeEdit : UserControl, SolmelioUserControl
    {
        public EmployeeEdit()
        {
            InitializeComponent();
        }
        public EmployeeEdit(EmployeesEditableListViewModel editableListViewModel, int employeeId)
        {

            // The view model gets the list view model and the id, and is set before
            // InitializeComponent so bindings resolve as the markup loads.
            DataContext = new EmployeeEditViewModel(editableListViewModel, employeeId);
            InitializeComponent();
        }

    }
}
