/*
 * Code-behind for the editable purchase-qualities list, which creates its own
 * PurchaseQualitiesEditableListViewModel with true before loading the XAML, so bindings see it at
 * once.
 */
using ERP.Core.ViewModels.PurchaseQualities;

namespace ERP.Core.UserControls.PurchaseQualities;

/// <summary>
///     Interaction logic for PurchaseQualitiesEditableList.xaml
/// </summary>
public partial class PurchaseQualitiesEditableList
{
    #region Constructors and Destructors

    public PurchaseQualitiesEditableList()
    {
        DataContext = new PurchaseQualitiesEditableListViewModel(true);

        InitializeComponent();
    }
    #endregion
}
