/*
 * Code-behind for a WPF add control for machine definitions. The parameterless constructor only
 * loads the XAML, and the other wraps the given list view model and entity in a
 * StereoDefinitionMachineAddViewModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionMachines
{
    public partial class StereoDefinitionMachineAdd : System.Windows.Controls.UserControl, DynaUserControl
    {
        public StereoDefinitionMachineAdd()
        {
            InitializeComponent();
        }

        public StereoDefinitionMachineAdd(BaseInnerEditableListViewModel<StereoDefinitionMachineModel, StereoDefinitionMachine> innerEditableListViewModel, StereoDefinitionMachineModel entityModel)
        {
            // Assigned before InitializeComponent so the XAML's bindings see this view model when
            // they are created.
            this.DataContext = new StereoDefinitionMachineAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
