/*
 * Code-behind for a WPF user control that only loads its XAML. It sets no data context of its own,
 * so its bindings rely on one from the markup or the parent.
 */
using System.Windows;
using System.Windows.Controls;
using Application = System.Windows.Application;

namespace ERP.Core.UserControls.Components
{
    public partial class PalletizationQuantityComponent : System.Windows.Controls.UserControl, DynaUserControl
    {
        public PalletizationQuantityComponent()
        {
            InitializeComponent();
        }
    }
}
