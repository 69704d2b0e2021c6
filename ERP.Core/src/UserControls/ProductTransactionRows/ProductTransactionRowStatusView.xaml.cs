/*
 * Code-behind for a WPF user control that loads its XAML and sets no data context itself.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRows
{
    
    public partial class ProductTransactionRowStatusView : UserControl, DynaUserControl
    {
        public ProductTransactionRowStatusView()
        {
            InitializeComponent();
        }
    }
}
