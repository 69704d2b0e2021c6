/*
 * Recap view of inbound product transaction rows for a product; the constructor only loads the
 * XAML.
 */
namespace ERP.Core.UserControls.ProductInboundProductTransactionRowsRecap
{
    using System.Windows.Controls;

    public partial class ProductInboundProductTransactionRowsRecapView : UserControl
    {
        public ProductInboundProductTransactionRowsRecapView()
        {
            this.InitializeComponent();
        }
    }
}
