/*
 * Code-behind for editing an employee deposit. The parameterless constructor only loads the XAML,
 * while the other builds an EmployeeDepositEditViewModel from the inner editable list view model
 * and the deposit model.
 */
using System.Windows.Controls;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.EmployeesDeposits
{
    /// <summary>
    /// Interaction logic for EmployeeDepositEdit.xaml
    /// </summary>
    public partial class EmployeeDepositEdit : UserControl, SolmelioUserControl
    {
        public EmployeeDepositEdit()
        {
            InitializeComponent();
        }

        public EmployeeDepositEdit(EmployeesDepositsInnerEditableListViewModel editableListViewModel, Models.EmployeeDepositModel model)
        {
            // Assigned ahead of InitializeComponent so the markup's bindings resolve against this
            // view model when first created.
            DataContext = new EmployeeDepositEditViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
