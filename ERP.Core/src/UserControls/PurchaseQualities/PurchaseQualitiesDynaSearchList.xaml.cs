/*
 * Code-behind for the purchase-qualities dyna-search list; it sets no DataContext and only loads
 * the XAML.
 */
namespace ERP.Core.UserControls.PurchaseQualities;

/// <summary>
///     Interaction logic for PurchaseQualitiesDynaSearchList.xaml
/// </summary>
public partial class PurchaseQualitiesDynaSearchList
{
    #region Constructors and Destructors

    public PurchaseQualitiesDynaSearchList()
    {
        InitializeComponent();
    }

    #endregion
}
