/*
 * Code-behind for an order rows list that only loads its XAML and sets no DataContext.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrderRowsEditableList : UserControl, DynaUserControl
    {
        public OrderRowsEditableList()
        {
            InitializeComponent();
        }
    }
}
