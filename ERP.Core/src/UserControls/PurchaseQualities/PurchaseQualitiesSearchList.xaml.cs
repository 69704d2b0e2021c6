/*
 * Code-behind for the purchase-qualities search list. The parameterless constructor sets no
 * DataContext, while the other builds a PurchaseQualitiesSearchListViewModel from a quality id and
 * an optional host window.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PurchaseQualities;

/// <summary>
///     Interaction logic for PurchaseQualitiesSearchList.xaml
/// </summary>
public partial class PurchaseQualitiesSearchList : DynaUserControl
{
    #region Constructors and Destructors

    public PurchaseQualitiesSearchList()
    {
        InitializeComponent();
    }

    #endregion

    #region Other Methods

    /// <summary>
    /// dynaWindow defaults to null and is handed unchanged to the view model.
    /// </summary>
    public PurchaseQualitiesSearchList(int purchaseQualityId, DynaWindow dynaWindow = null)
    {
        DataContext = new PurchaseQualitiesSearchListViewModel(purchaseQualityId, dynaWindow);
        InitializeComponent();
    }

    #endregion
}
