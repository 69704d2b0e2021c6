/*
 * Code-behind for an inner order rows list that only loads its XAML and sets no DataContext.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrderRowsInnerEditableList : UserControl, DynaUserControl
    {
        public OrderRowsInnerEditableList()
        {
            InitializeComponent();
        }
    }
}
