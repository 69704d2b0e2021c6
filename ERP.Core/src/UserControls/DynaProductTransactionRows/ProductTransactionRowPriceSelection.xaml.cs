/*
 * Code-behind that only loads the XAML layout; nothing else is set in code.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows
{
    public partial class ProductTransactionRowPriceSelection : UserControl
    {
        public ProductTransactionRowPriceSelection()
        {
            this.InitializeComponent();
        }
    }
}
