using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseRequests;

/// <summary>
///     Interaction logic for PurchaseRequestPriceSelection.xaml: the request's earlier prices (catalogue
///     rows, purchase order rows, inbound rows) to pick one from; its data context is set by whoever
///     hosts it.
/// </summary>
public partial class PurchaseRequestPriceSelection : UserControl
{
    public PurchaseRequestPriceSelection()
    {
        InitializeComponent();
    }
}
