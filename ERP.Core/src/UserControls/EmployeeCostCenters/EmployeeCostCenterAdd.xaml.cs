/*
 * Code-behind for the employee cost center add form, opened from the inner editable list of cost
 * centers.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.EmployeeCostCenters
{
    /// <summary>
    /// Interaction logic for EmployeeCostCenterAdd.xaml
    /// </summary>
    public partial class EmployeeCostCenterAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Loads the XAML without setting a DataContext.
        /// </summary>
        public EmployeeCostCenterAdd(EmployeeCostCentersInnerEditableListViewModel employeesDepartmentsInnerEditableListViewModel)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the list view model and the model to the add view model before the XAML loads.
        /// </summary>
        public EmployeeCostCenterAdd(EmployeeCostCentersInnerEditableListViewModel editableListViewModel, EmployeeCostCenterModel model)
        {
            DataContext = new EmployeeCostCenterAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
