/*
 * Code-behind for the routing body control of a production order row, holding only the XAML
 * initialization.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Production.Machines.ProductionCycle.ProductionOrderRowRouting {
    /// <summary>
    /// Interaction logic for Body.xaml
    /// </summary>
    public partial class Body : UserControl, DynaUserControl {
        public Body () => InitializeComponent();
    }
}
