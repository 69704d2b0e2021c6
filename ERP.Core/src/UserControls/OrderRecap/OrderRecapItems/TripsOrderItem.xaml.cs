/*
 * WPF code-behind for the TripsOrderItem control; its constructor only loads the XAML and sets no
 * data context.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.OrderRecap.OrderRecapItems
{
    /// <summary>
    /// Interaction logic for TripsOrderItem.xaml
    /// </summary>
    public partial class TripsOrderItem : UserControl
    {
        public TripsOrderItem()
        {
            InitializeComponent();
        }
    }
}
