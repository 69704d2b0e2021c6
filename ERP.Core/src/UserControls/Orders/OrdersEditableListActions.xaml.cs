/*
 * Actions bar for the orders list that only loads its XAML.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrdersEditableListActions : UserControl
    {
        public OrdersEditableListActions()
        {
            InitializeComponent();
        }
    }
}
