/*
 * Code-behind that only loads this control's XAML layout, with no DataContext or other state set
 * in code.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows
{
    public partial class DynaOutboundProductTransactionRowsInnerEditableList : UserControl, DynaUserControl
    {
        public DynaOutboundProductTransactionRowsInnerEditableList()
        {
            this.InitializeComponent();
        }
    }
}
