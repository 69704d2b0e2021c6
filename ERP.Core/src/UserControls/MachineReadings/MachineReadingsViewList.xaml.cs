/*
 * Code-behind for a WPF user control that implements DynaUserControl; its constructor only loads
 * the XAML markup.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.MachineReadings
{
    /// <summary>
    /// Interação lógica para MachineReadingsViewList.xaml
    /// </summary>
    public partial class MachineReadingsViewList : UserControl, DynaUserControl
    {
        public MachineReadingsViewList()
        {
            InitializeComponent();
        }
    }
}
