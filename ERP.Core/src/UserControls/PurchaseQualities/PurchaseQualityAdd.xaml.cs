/*
 * Code-behind for adding a purchase quality: the owning editable list view model and the model
 * being added go to a new PurchaseQualityAddViewModel, which becomes DataContext before the XAML
 * loads.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.PurchaseQualities;

namespace ERP.Core.UserControls.PurchaseQualities;

/// <summary>
///     Interaction logic for PurchaseQualityAdd.xaml
/// </summary>
public partial class PurchaseQualityAdd
{
    #region Constructors and Destructors

    public PurchaseQualityAdd(PurchaseQualitiesEditableListViewModel editableListViewModel, PurchaseQualityModel model)
    {
        DataContext = new PurchaseQualityAddViewModel(editableListViewModel, model);

        InitializeComponent();
    }

    #endregion
}
