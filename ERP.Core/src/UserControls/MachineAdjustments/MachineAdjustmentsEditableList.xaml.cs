/*
 * Code-behind for the machine adjustments list. It only loads the XAML and sets no DataContext in
 * code, so its bindings use one from the host.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MachineAdjustments
{
    public partial class MachineAdjustmentsEditableList : UserControl, DynaUserControl
    {
        public MachineAdjustmentsEditableList() {
            InitializeComponent();
        }
    }
}
