using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseOrders
{
    /// <summary>
    /// Lógica de interacción para PurchaseOrderWindowActions.xaml
    /// </summary>
    public partial class PurchaseOrderWindowActions : UserControl
    {
        /// <summary>
        /// Only loads the XAML; commands bind to the DataContext inherited from the hosting window.
        /// </summary>
        public PurchaseOrderWindowActions()
        {
            InitializeComponent();
        }
    }
}
