/*
 * An add form for role cost centers. The two-argument constructor wraps the editable list view
 * model and a RoleCostCenterModel in a RoleCostCenterAddViewModel used as DataContext, while the
 * one-argument constructor only loads the layout.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RoleCostCenters
{
    /// <summary>
    /// Interaction logic for RoleCostCenterAdd.xaml
    /// </summary>
    public partial class RoleCostCenterAdd : UserControl, DynaUserControl
    {
        public RoleCostCenterAdd(RoleCostCentersInnerEditableListViewModel RolesDepartmentsInnerEditableListViewModel)
        {
            InitializeComponent();
        }

        public RoleCostCenterAdd(RoleCostCentersInnerEditableListViewModel editableListViewModel, Models.RoleCostCenterModel model)
        {
            DataContext = new RoleCostCenterAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
