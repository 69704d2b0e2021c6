/*
 * Collection item view for a purchase order reason transaction type; the code-behind only loads
 * the markup and leaves DataContext to its host.
 */
namespace ERP.Core.UserControls.PurchaseOrderReasonsTransactionTypes;

/// <summary>
///     Interaction logic for PurchaseOrderReasonTransactionTypeCollectionItem.xaml
/// </summary>
public partial class PurchaseOrderReasonTransactionTypeCollectionItem
{
    public PurchaseOrderReasonTransactionTypeCollectionItem()
    {
        InitializeComponent();
    }
}
