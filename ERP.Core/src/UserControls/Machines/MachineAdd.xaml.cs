/*
 * Builds a control for adding a machine by wrapping the supplied machine model in a new add view
 * model.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Machines
{
    /// <summary>
    /// Interaction logic for MachineAdd.xaml
    /// </summary>
    public partial class MachineAdd : UserControl, DynaUserControl
    {
        public MachineAdd(MachineModel machineModel)
        {
            // Setting DataContext before InitializeComponent means bindings resolve against this
            // view model as soon as the markup loads.
            DataContext = new MachineAddViewModel(null, machineModel);
            InitializeComponent();
        }
    }
}
