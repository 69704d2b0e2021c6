using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Production.ProductionOrderRows.Good.CustomerReferences {
    /// <summary>
    /// Interaction logic for Body.xaml
    /// </summary>
    public partial class Body : UserControl, DynaUserControl {
        /// <summary>
        /// Empty placeholder control with no DataContext of its own.
        /// </summary>
        public Body () => InitializeComponent();
    }
}
