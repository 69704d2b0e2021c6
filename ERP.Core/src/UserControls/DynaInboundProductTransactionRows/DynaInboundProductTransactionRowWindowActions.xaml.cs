/*
 * Code-behind for an actions control with no logic of its own; it only loads its XAML and sets no
 * DataContext.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaInboundProductTransactionRows
{
    /// <summary>
    /// Logica di interazione per DynaInboundProductTransactionRowWindowActions.xaml
    /// </summary>
    public partial class DynaInboundProductTransactionRowWindowActions : UserControl
    {
        public DynaInboundProductTransactionRowWindowActions()
        {
            InitializeComponent();
        }
    }
}
