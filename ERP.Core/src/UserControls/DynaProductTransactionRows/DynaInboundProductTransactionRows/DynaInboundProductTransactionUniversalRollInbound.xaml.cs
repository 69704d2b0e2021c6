/*
 * Code-behind that only builds the XAML-defined content; it sets no DataContext, so its bindings
 * resolve against whatever DataContext it inherits from its parent element.
 */
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    /// <summary>
    /// Logica di interazione per DynaInboundProductTransactionUniversalRollInbound.xaml
    /// </summary>
    public partial class DynaInboundProductTransactionUniversalRollInbound : UserControl
    {
        public DynaInboundProductTransactionUniversalRollInbound()
        {
            this.InitializeComponent();
        }
    }
}
