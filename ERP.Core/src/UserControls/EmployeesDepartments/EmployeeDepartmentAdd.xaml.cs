/*
 * Code-behind for adding an employee department entry inside an inner editable list. The
 * two-argument constructor wraps the list view model and model in an
 * EmployeeDepartmentAddViewModel, and the one-argument constructor only loads the XAML.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.EmployeesDepartments
{
    /// <summary>
    /// Interaction logic for EmployeeDepartmentAdd.xaml
    /// </summary>
    public partial class EmployeeDepartmentAdd : UserControl, SolmelioUserControl
    {
        public EmployeeDepartmentAdd(EmployeesDepartmentsInnerEditableListViewModel employeesDepartmentsInnerEditableListViewModel)
        {
            InitializeComponent();
        }

        public EmployeeDepartmentAdd(EmployeesDepartmentsInnerEditableListViewModel editableListViewModel, Models.EmployeeDepartmentModel model)
        {
            // Set before InitializeComponent so bindings created during markup loading see the
            // view model rather than an inherited context.
            DataContext = new EmployeeDepartmentAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
