/*
 * Code-behind for the employee cost center edit form; unlike the corrugated sheet waste and flute
 * calendar edit forms, it receives the model itself rather than an id.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.EmployeeCostCenters
{
    /// <summary>
    /// Interaction logic for EmployeeCostCenterEdit.xaml
    /// </summary>
    public partial class EmployeeCostCenterEdit : UserControl, DynaUserControl
    {
        public EmployeeCostCenterEdit(EmployeeCostCentersInnerEditableListViewModel employeesDepartmentsInnerEditableListViewModel, EmployeeCostCenterModel model)
        {
            // Set before InitializeComponent, so bindings find it when they are created.
            DataContext = new EmployeeCostCenterEditViewModel(employeesDepartmentsInnerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
