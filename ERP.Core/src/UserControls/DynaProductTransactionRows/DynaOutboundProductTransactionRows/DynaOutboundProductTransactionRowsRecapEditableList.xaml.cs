/*
 * Code-behind that only builds the XAML; with no DataContext set, it relies on the one it inherits
 * from its parent element.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    /// <summary>
    /// Logica di interazione per DynaOutboundProductTransactionRowsRecapEditableList.xaml
    /// </summary>
    public partial class DynaOutboundProductTransactionRowsRecapEditableList : UserControl, DynaUserControl
    {
        public DynaOutboundProductTransactionRowsRecapEditableList()
        {
            this.InitializeComponent();
        }
    }
}
