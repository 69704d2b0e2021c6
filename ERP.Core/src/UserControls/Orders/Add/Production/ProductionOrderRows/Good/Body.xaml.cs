using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Production.ProductionOrderRows.Good {
    /// <summary>
    /// Interaction logic for Body.xaml
    /// </summary>
    public partial class Body : UserControl, DynaUserControl {
        /// <summary>
        /// Wraps a single search list; it sets no DataContext, so it inherits one.
        /// </summary>
        public Body () => InitializeComponent();
    }
}
