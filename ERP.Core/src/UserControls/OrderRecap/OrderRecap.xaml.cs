/*
 * WPF code-behind for the OrderRecap control; its constructor only loads the XAML and sets no data
 * context.
 */
using ERP.Core.ViewModels.Orders;
using System.Windows.Controls;

namespace ERP.Core.UserControls.OrderRecap
{
    /// <summary>
    /// Interaction logic for OrderRecap.xaml
    /// </summary>
    public partial class OrderRecap : UserControl
    {
        public OrderRecap()
        {
            InitializeComponent();
        }
    }
}
