/*
 * Builds a machine editing control whose view model is created from the machine id it receives.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Machines
{
    /// <summary>
    /// Interaction logic for MachineEdit.xaml
    /// </summary>
    public partial class MachineEdit : UserControl, DynaUserControl
    {
        public MachineEdit(int machineId)
        {
            // The id is passed through unchanged, and the view model is attached before the XAML
            // loads.
            DataContext = new MachineEditViewModel(null, machineId);
            InitializeComponent();
        }
    }
}
