/*
 * WPF code-behind for the AvailableBilledStockOrderItem control; the constructor only loads its
 * XAML, and the data context comes from outside.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.OrderRecap.OrderRecapItems
{
    /// <summary>
    /// Interaction logic for AvailableBilledStockOrderItem.xaml
    /// </summary>
    public partial class AvailableBilledStockOrderItem : UserControl
    {
        public AvailableBilledStockOrderItem()
        {
            InitializeComponent();
        }
    }
}
