/*
 * Only loads the XAML of the order window's action area and inherits its data context from the
 * enclosing element.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders
{
    /// <summary>
    /// Interaction logic for OrderWindowActions.xaml
    /// </summary>
    public partial class OrderWindowActions : UserControl
    {
        public OrderWindowActions()
        {
            InitializeComponent();
        }
    }
}
