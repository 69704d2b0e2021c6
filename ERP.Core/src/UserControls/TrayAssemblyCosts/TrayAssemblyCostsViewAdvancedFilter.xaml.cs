/*
 * Builds the advanced filter panel for tray assembly cost views, wrapping the caller's search view
 * model in a filter view model that serves as the panel's data context.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.TrayAssemblyCosts;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TrayAssemblyCosts;
#region Codebehind
/// <summary>
/// Interaction logic for TrayAssemblyCostsViewAdvancedFilter.xaml
/// </summary>
public partial class TrayAssemblyCostsViewAdvancedFilter : UserControl, DynaUserControl
{
    #region Properties
    #endregion
    #region Constructor
    public TrayAssemblyCostsViewAdvancedFilter(BaseViewFilterViewModel<Database.Views.TrayAssemblyCostItem> searchViewModel)
    {
        // The cast uses as, so a search view model of any other type is passed on as null.
        DataContext = new TrayAssemblyCostsViewAdvancedFilterViewModel(searchViewModel as TrayAssemblyCostsViewFilterViewModel);

        InitializeComponent();
    }
    #endregion
}
#endregion
