/*
 * Code-behind for editing a department. The second constructor creates an edit view model from the
 * owning list's view model and the department id, then loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Departments
{
    /// <summary>
    ///     Lógica de interacción para DepartmentEdit.xaml
    /// </summary>
    public partial class DepartmentEdit : UserControl, DynaUserControl
    {
        public DepartmentEdit()
        {
            InitializeComponent();
        }

        public DepartmentEdit(DepartmentsEditableListViewModel editableListViewModel, int departmentId)
        {
            DataContext = new DepartmentEditViewModel(editableListViewModel, departmentId);

            InitializeComponent();
        }

    }
}
