/*
 * Code-behind for an employee search list. Neither constructor sets a data context, so its
 * bindings rely on the markup or the parent element supplying one.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Employees
{
    public partial class EmployeesSearchList : UserControl, SolmelioUserControl
    {
        public EmployeesSearchList()
        {
            InitializeComponent();
        }
        public EmployeesSearchList(Models.EmployeeModel employeeModel, bool shouldPaginate = true, string dialogHostIdentifier = "SearchList_DialogHost")
        {

            InitializeComponent();
        }
    }

}
