/*
 * Blocks Return and Escape inside this pallet list: the PreviewKeyDown handler is attached to the
 * control itself, and because that event tunnels from the root down, marking these keys handled
 * keeps them from the elements inside.
 */
using System.Windows.Input;

namespace ERP.Core.UserControls.ProductTransactionRowPallets
{
    public partial class OutboundProductTransactionRowPalletsEditableList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public OutboundProductTransactionRowPalletsEditableList()
        {
            this.InitializeComponent();
            var secondlistName = _SecondPalletsList.Name;
            var listName = _PalletsList.Name;
            this.PreviewKeyDown += new KeyEventHandler(onOutboundProductTransactionRowPalletsEditableListPreviewKeyDown);
        }

        private void onOutboundProductTransactionRowPalletsEditableListPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only these two keys are consumed; every other key passes through to the children
            // unchanged.
            if(e.Key == Key.Return || e.Key == Key.Escape)
            {
                e.Handled = true;
                return;
            }
        }
    }
}
