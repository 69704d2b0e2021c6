/*
 * Code-behind for the employee product group edit control, bound to an
 * EmployeeProductGroupEditViewModel built from the list view model and the model.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.EmployeesProductGroups;

public partial class EmployeeProductGroupEdit : DynaUserControl
{
    /// <summary>
    /// Sets no DataContext, so bindings use the one inherited from the parent element.
    /// </summary>
    public EmployeeProductGroupEdit()
    {
        InitializeComponent();
    }

    public EmployeeProductGroupEdit(EmployeesProductGroupsInnerEditableListViewModel editableListViewModel, EmployeeProductGroupModel model)
    {
        DataContext = new EmployeeProductGroupEditViewModel(editableListViewModel, model);
        InitializeComponent();
    }
}
