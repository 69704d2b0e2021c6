/*
 * Swallows Return and Escape for this pallet list: the constructor attaches a PreviewKeyDown
 * handler to the control itself, and since that event tunnels from the root toward the focused
 * element, marking those keys handled here stops them before any element inside receives them.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.ProductTransactionRowPallets
{
    /// <summary>
    /// Logica di interazione per TransformationProductTransactionRowPalletsEditableList.xaml
    /// </summary>
    public partial class TransformationProductTransactionRowPalletsEditableList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public TransformationProductTransactionRowPalletsEditableList()
        {
            this.InitializeComponent();
            var listName = _PalletsList.Name;
            this.PreviewKeyDown += new KeyEventHandler(onOutboundProductTransactionRowPalletsEditableListPreviewKeyDown);


        }

        private void onOutboundProductTransactionRowPalletsEditableListPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any other key is left unhandled and reaches the children as usual.
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                e.Handled = true;
                return;
            }
        }

    }
}
