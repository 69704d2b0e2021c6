/*
 * Code-behind for a WPF user control that also implements DynaUserControl; its constructor only
 * loads the XAML markup.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.BomRoutings
{
    /// <summary>
    /// Interação lógica para BomRoutingCycleAdd.xaml
    /// </summary>
    public partial class BomRoutingCycleAdd : UserControl, DynaUserControl
    {
        public BomRoutingCycleAdd()
        {
            InitializeComponent();
        }
    }
}
