/*
 * Hosts a PurchaseRequestsBuilderViewModel built with true, set as DataContext before the XAML
 * loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.PurchaseRequests;

namespace ERP.Core.UserControls.PurchaseRequests;

public partial class ConsumePurchaseRequestsBuilder
{
    public ConsumePurchaseRequestsBuilder()
    {
        DataContext = new PurchaseRequestsBuilderViewModel(true);
        InitializeComponent();
    }
}
