/*
 * Code-behind for adding an employee deposit inside an inner editable list. The two-argument
 * constructor wraps the list view model and deposit model in an EmployeeDepositAddViewModel, and
 * the one-argument constructor only loads the XAML.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.EmployeesDeposits
{
    /// <summary>
    /// Interaction logic for EmployeeDepositAdd.xaml
    /// </summary>
    public partial class EmployeeDepositAdd : UserControl, SolmelioUserControl
    {
        public EmployeeDepositAdd(EmployeesDepositsInnerEditableListViewModel employeesDepositsInnerEditableListViewModel)
        {
            InitializeComponent();
        }

        public EmployeeDepositAdd(EmployeesDepositsInnerEditableListViewModel editableListViewModel, Models.EmployeeDepositModel model)
        {
            // Set before InitializeComponent so bindings built while the markup loads use this
            // view model from the start.
            DataContext = new EmployeeDepositAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
