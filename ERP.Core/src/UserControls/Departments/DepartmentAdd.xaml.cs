/*
 * Code-behind for adding a department. The parameterless constructor only loads the markup, while
 * the other first builds an add view model from the owning list's view model and a department
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Departments
{
    /// <summary>
    ///     Lógica de interacción para DepartmentAdd.xaml
    /// </summary>
    public partial class DepartmentAdd : UserControl, DynaUserControl
    {
        public DepartmentAdd()
        {
            InitializeComponent();
        }

        public DepartmentAdd(DepartmentsEditableListViewModel editableListViewModel, DepartmentModel model)
        {
            DataContext = new DepartmentAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }

    }
}
