/*
 * Shows an existing purchase request by building a PurchaseRequestEditViewModel from the list view
 * model and the request id, then marking it as opened in a view and giving it a WindowActions.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PurchaseRequests;

public partial class PurchaseRequestView : DynaUserControl
{
    public PurchaseRequestView()
    {
        InitializeComponent();
    }

    public PurchaseRequestView(PurchaseRequestsEditableListViewModel editableListViewModel, int purchaseRequestId)
    {
        DataContext = new PurchaseRequestEditViewModel(editableListViewModel, purchaseRequestId);
        (DataContext as PurchaseRequestEditViewModel).IsOpenedInView = true;
        (DataContext as PurchaseRequestEditViewModel).WindowActions = new WindowActions();
        InitializeComponent();
    }
}
