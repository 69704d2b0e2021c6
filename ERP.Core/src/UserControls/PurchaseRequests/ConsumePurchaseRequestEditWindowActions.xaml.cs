using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseRequests;

/// <summary>
///     Interaction logic for ConsumePurchaseRequestEditWindowActions.xaml: the action bar of a consume
///     request, whose order and quote commands do not apply.
/// </summary>
public partial class ConsumePurchaseRequestEditWindowActions : UserControl
{
    public ConsumePurchaseRequestEditWindowActions()
    {
        InitializeComponent();
    }
}
