using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add.Production.ProductionOrderRows {
    /// <summary>
    /// Interaction logic for Body.xaml
    /// </summary>
    public partial class Body : UserControl, DynaUserControl {
        /// <summary>
        /// Holds only the rows ItemsControl; its items and DataContext come from the parent.
        /// </summary>
        public Body () => InitializeComponent();
    }
}
