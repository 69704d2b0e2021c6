/*
 * Code-behind for a WPF user control that only loads its XAML, with no data context set here.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRows
{
    
    public partial class OutboundProductTransactionRowsViewList : UserControl, DynaUserControl
    {
        public OutboundProductTransactionRowsViewList()
        {
            InitializeComponent();
        }
    }
}
