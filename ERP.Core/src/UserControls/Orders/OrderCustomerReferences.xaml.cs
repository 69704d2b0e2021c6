/*
 * Code-behind for a customer references control that only loads its XAML and sets no DataContext.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrderCustomerReferences : UserControl, DynaUserControl
    {
        public OrderCustomerReferences()
        {
            InitializeComponent();
        }
    }
}
