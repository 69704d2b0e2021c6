/*
 * Inner editable list of purchase order reason transaction types; it sets no view model, so its
 * DataContext comes from the markup or the containing element.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseOrderReasonsTransactionTypes;

/// <summary>
///     Interaction logic for PurchaseOrderReasonTransactionTypesInnerEditableList.xaml
/// </summary>
public partial class PurchaseOrderReasonTransactionTypesInnerEditableList : DynaUserControl
{
    public PurchaseOrderReasonTransactionTypesInnerEditableList()
    {
        InitializeComponent();
    }
}
