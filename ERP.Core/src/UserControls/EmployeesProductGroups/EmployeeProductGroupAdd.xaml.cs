/*
 * Code-behind for the control that adds an employee product group. Its two-argument constructor
 * binds the control to an EmployeeProductGroupAddViewModel built from the list view model and the
 * model.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.EmployeesProductGroups;

public partial class EmployeeProductGroupAdd : DynaUserControl
{
    public EmployeeProductGroupAdd(EmployeesProductGroupsInnerEditableListViewModel employeesDepositsInnerEditableListViewModel)
    {
        InitializeComponent();
    }
    public EmployeeProductGroupAdd(EmployeesProductGroupsInnerEditableListViewModel editableListViewModel, EmployeeProductGroupModel model)
    {
        // The DataContext is set before InitializeComponent, so XAML bindings resolve against this
        // view model as they are created.
        DataContext = new EmployeeProductGroupAddViewModel(editableListViewModel, model);
        InitializeComponent();
    }
}
