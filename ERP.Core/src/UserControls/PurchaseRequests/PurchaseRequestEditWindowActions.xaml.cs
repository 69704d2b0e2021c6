using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseRequests;

/// <summary>
///     Interaction logic for PurchaseRequestEditWindowActions.xaml
/// </summary>
public partial class PurchaseRequestEditWindowActions
{
    /// <summary>
    /// Code-behind for the action buttons of the request edit window; it only loads the XAML.
    /// </summary>
    public PurchaseRequestEditWindowActions()
    {
        InitializeComponent();
    }
}
