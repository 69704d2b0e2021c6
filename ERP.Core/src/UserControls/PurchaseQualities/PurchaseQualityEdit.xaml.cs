/*
 * Code-behind for editing a purchase quality: the editable list view model and the id named
 * wrappingTypeId go to a new PurchaseQualityEditViewModel, set as DataContext before the XAML
 * loads.
 */
using ERP.Core.ViewModels.PurchaseQualities;

namespace ERP.Core.UserControls.PurchaseQualities;

/// <summary>
///     Interaction logic for PurchaseQualityEdit.xaml
/// </summary>
public partial class PurchaseQualityEdit
{
    #region Constructors and Destructors

    public PurchaseQualityEdit(PurchaseQualitiesEditableListViewModel editableListViewModel, int wrappingTypeId)
    {
        DataContext = new PurchaseQualityEditViewModel(editableListViewModel, wrappingTypeId);

        InitializeComponent();
    }
    #endregion
}
