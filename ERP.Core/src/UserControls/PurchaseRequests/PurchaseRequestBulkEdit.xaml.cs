/*
 * Builds the same view model as ConsumePurchaseRequestBulkEdit but passes false, and attaches
 * WindowActions only when CustomizedCode.IsQuameren() returns true.
 */
using System.Windows.Controls;
using ERP.Core.Components;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.ViewModels.PurchaseRequests;

namespace ERP.Core.UserControls.PurchaseRequests;

/// <summary>
///     Interaction logic for PurchaseRequestBulkEdit.xaml
/// </summary>
public partial class PurchaseRequestBulkEdit
{
    public PurchaseRequestBulkEdit(string sessionHash)
    {
        DataContext = new PurchaseRequestBulkEditViewModel(sessionHash, false);

        if (CustomizedCode.IsQuameren())
            (DataContext as PurchaseRequestBulkEditViewModel).WindowActions = new WindowActions();

        // InitializeComponent runs last, so the XAML binds to the finished view model.
        InitializeComponent();
    }
}
