/*
 * Sets up the bulk-edit control for a session by giving it a PurchaseRequestBulkEditViewModel
 * built with the flag true, and attaches a WindowActions object only when
 * CustomizedCode.IsQuameren() returns true.
 */
#region

using System.Windows.Controls;
using ERP.Core.Components;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.ViewModels.PurchaseRequests;

#endregion

namespace ERP.Core.UserControls.PurchaseRequests;

/// <summary>
///     Interaction logic for ConsumePurchaseRequestBulkEdit.xaml
/// </summary>
public partial class ConsumePurchaseRequestBulkEdit
{
    #region Constructors and Destructors

    public ConsumePurchaseRequestBulkEdit(string sessionHash)
    {
        DataContext = new PurchaseRequestBulkEditViewModel(sessionHash, true);

        if (CustomizedCode.IsQuameren())
            (DataContext as PurchaseRequestBulkEditViewModel).WindowActions = new WindowActions();

        // The view model and its WindowActions are set before InitializeComponent, so the XAML
        // bindings find them when the tree is built.
        InitializeComponent();
    }

    #endregion
}
