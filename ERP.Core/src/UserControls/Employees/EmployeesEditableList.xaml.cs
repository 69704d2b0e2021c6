/*
 * Code-behind for the employees editable list. It creates its own view model, passing true, before
 * loading the XAML so bindings resolve immediately.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Employees
{
    public partial class EmployeesEditableList : UserControl, SolmelioUserControl
    {
        public EmployeesEditableList()
        {
            DataContext = new EmployeesEditableListViewModel(true);
            InitializeComponent();
        }

    }
}
