/*
 * Hosts the department editable list and gives it a new view model built with true before
 * InitializeComponent, so bindings created during loading find it.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;


namespace ERP.Core.UserControls.Departments
{
    /// <summary>
    /// Lógica de interacción para DepartmentsEditableList.xaml
    /// </summary>
    public partial class DepartmentsEditableList : UserControl, DynaUserControl
    {
        public DepartmentsEditableList()
        {
            DataContext = new DepartmentsEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
