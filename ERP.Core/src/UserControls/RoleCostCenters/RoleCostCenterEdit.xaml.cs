/*
 * An edit form for a role cost center: the parent list view model and the model being edited are
 * wrapped in a RoleCostCenterEditViewModel, which is set as DataContext before the XAML loads.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RoleCostCenters
{
    /// <summary>
    /// Interaction logic for RoleCostCenterEdit.xaml
    /// </summary>
    public partial class RoleCostCenterEdit : UserControl, DynaUserControl
    {
        public RoleCostCenterEdit(RoleCostCentersInnerEditableListViewModel RolesDepartmentsInnerEditableListViewModel, Models.RoleCostCenterModel model)
        {
            DataContext = new RoleCostCenterEditViewModel(RolesDepartmentsInnerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
