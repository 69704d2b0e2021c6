/*
 * Code-behind for adding an employee. The parameterless constructor only loads the XAML, while the
 * other builds an EmployeeAddViewModel from the given editable list view model and employee model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using Image = System.Windows.Controls.Image;

namespace ERP.Core.UserControls.Employees
{
    public partial class EmployeeAdd : UserControl, SolmelioUserControl
    {
        public EmployeeAdd()
        {
            InitializeComponent();
        }
        public EmployeeAdd(Interfaces.ViewModels.Lists.IEditableListViewModel<EmployeeModel, Database.Authentication.Employee> editableListViewModel, EmployeeModel model)
        {

            // Assigned before InitializeComponent so the bindings created while the markup loads
            // find the view model at once.
            DataContext = new EmployeeAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

    }
}
