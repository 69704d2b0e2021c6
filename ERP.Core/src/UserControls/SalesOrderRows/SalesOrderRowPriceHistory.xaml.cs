/*
 * Code-behind with no logic; the constructor only loads the control's XAML.
 */
namespace ERP.Core.UserControls.SalesOrderRows
{
    using System.Windows.Controls;

    public partial class SalesOrderRowPriceHistory : UserControl
    {
        public SalesOrderRowPriceHistory()
        {
            this.InitializeComponent();
        }
    }
}
