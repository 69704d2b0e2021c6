/*
 * WPF code-behind for the ReturnsOrderItem control; its constructor only loads the XAML and sets
 * no data context.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.OrderRecap.OrderRecapItems
{
    /// <summary>
    /// Interaction logic for ReturnsOrderItem.xaml
    /// </summary>
    public partial class ReturnsOrderItem : UserControl
    {
        public ReturnsOrderItem()
        {
            InitializeComponent();
        }
    }
}
