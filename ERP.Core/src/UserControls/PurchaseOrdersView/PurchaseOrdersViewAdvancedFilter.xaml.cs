/*
 * Code-behind for the purchase-order advanced filter. The parameterless constructor sets no
 * DataContext, while the other wraps a given filter view model in an advanced-filter view model.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PurchaseOrdersView;
using ERP.Database.Views;

namespace ERP.Core.UserControls.PurchaseOrdersView;

/// <summary>
///     Interaction logic for PurchaseOrdersViewAdvancedFilter.xaml
/// </summary>
public partial class PurchaseOrdersViewAdvancedFilter : DynaUserControl
{
    #region Constructors and Destructors

    public PurchaseOrdersViewAdvancedFilter()
    {
        InitializeComponent();
    }

    #endregion

    #region Other Methods

    public PurchaseOrdersViewAdvancedFilter(BaseViewFilterViewModel<PurchaseOrderItem> searchViewModel)
    {
        // The as cast yields null when the argument is not a PurchaseOrdersViewFilterViewModel,
        // and that null is what the new view model receives.
        DataContext = new PurchaseOrdersViewAdvancedFilterViewModel(searchViewModel as PurchaseOrdersViewFilterViewModel);
        InitializeComponent();
    }

    #endregion
}
