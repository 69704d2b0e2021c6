/*
 * Creates the add control in one of two ways: load the XAML alone, or also wrap the list view
 * model and the model in a PurchaseRequestAddViewModel.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PurchaseRequests;

public partial class PurchaseRequestAdd : DynaUserControl
{
    public PurchaseRequestAdd()
    {
        InitializeComponent();
    }

    public PurchaseRequestAdd(PurchaseRequestsEditableListViewModel editableListViewModel, PurchaseRequestModel model)
    {
        DataContext = new PurchaseRequestAddViewModel(editableListViewModel, model);
        InitializeComponent();
    }
}
