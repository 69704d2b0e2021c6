/*
 * Code-behind that only loads this control's XAML layout; no DataContext is assigned in code here.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows
{
    public partial class DynaInboundProductTransactionRowsInnerEditableList : UserControl, DynaUserControl
    {
        public DynaInboundProductTransactionRowsInnerEditableList()
        {
            this.InitializeComponent();
        }
    }
}
