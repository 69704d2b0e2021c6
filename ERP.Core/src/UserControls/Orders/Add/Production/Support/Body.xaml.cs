using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Production.Support {
    /// <summary>
    /// Interaction logic for Body.xaml
    /// </summary>
    public partial class Body : UserControl, DynaUserControl {
        /// <summary>
        /// Markup-only control with an empty grid; it sets no DataContext of its own, so any
        /// bindings inherit it from the parent.
        /// </summary>
        public Body () => InitializeComponent();
    }
}
