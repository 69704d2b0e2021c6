using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions.OutboundProductTransactions
{
    /// <summary>
    /// The outbound documents the price adjustment report found, each with the check that picks
    /// it for the adjustment; its data context is the report's list of documents.
    /// </summary>
    public partial class OutboundProductTransactionsPriceAdjustmentsReport : UserControl
    {
        public OutboundProductTransactionsPriceAdjustmentsReport()
        {
            InitializeComponent();
        }
    }
}
