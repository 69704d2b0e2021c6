/*
 * Hosts a PurchaseRequestsBuilderViewModel built with false, while ConsumePurchaseRequestsBuilder
 * passes true.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.PurchaseRequests;

namespace ERP.Core.UserControls.PurchaseRequests;

public partial class PurchaseRequestsBuilder
{
    public PurchaseRequestsBuilder()
    {
        DataContext = new PurchaseRequestsBuilderViewModel(false);
        InitializeComponent();
    }
}
