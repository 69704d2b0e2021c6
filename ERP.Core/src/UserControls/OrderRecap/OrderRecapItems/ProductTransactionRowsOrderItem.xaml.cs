/*
 * WPF code-behind for the ProductTransactionRowsOrderItem control; the constructor only loads its
 * XAML, and the data context comes from outside.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.OrderRecap.OrderRecapItems
{
    /// <summary>
    /// Interaction logic for ProductTransactionRowsOrderItem.xaml
    /// </summary>
    public partial class ProductTransactionRowsOrderItem : UserControl
    {
        public ProductTransactionRowsOrderItem()
        {
            InitializeComponent();
        }
    }
}
