using System.Windows.Controls;

namespace ERP.Core.UserControls.Arrivals
{
    /// <summary>
    /// Logica di interazione per PurchaseOrderRowArrivals.xaml
    /// </summary>
    public partial class PurchaseOrderRowArrivals : UserControl, DynaUserControl
    {
        /// <summary>
        /// The DataContext is not set here, so it must come from the XAML or the host.
        /// </summary>
        public PurchaseOrderRowArrivals()
        {
            InitializeComponent();
        }
    }
}
