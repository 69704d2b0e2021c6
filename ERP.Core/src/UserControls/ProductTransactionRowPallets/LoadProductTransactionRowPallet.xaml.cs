/*
 * Only loads its XAML; sets no DataContext, so bindings use an inherited or assigned one.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowPallets
{
    public partial class LoadProductTransactionRowPallet : System.Windows.Controls.UserControl, DynaUserControl
    {
        public LoadProductTransactionRowPallet()
        {
            this.InitializeComponent();
        }
    }
}
