/*
 * Code-behind for the pallets view advanced filter panel and its view model wiring.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PalletsViews;
using ERP.Database.Views;

namespace ERP.Core.UserControls.PalletsView;

public partial class PalletsViewAdvancedFilter
{
    public PalletsViewAdvancedFilter()
    {
        InitializeComponent();
    }
    
    /// <summary>
    /// The "as" cast hands null to the view model when the given filter is not a
    /// PalletsViewFilterViewModel.
    /// </summary>
    public PalletsViewAdvancedFilter(BaseViewFilterViewModel<PalletItem> searchViewModel)
    {
        // Inizializza il DataContext con il ViewModel di ricerca
        DataContext = new PalletsViewAdvancedFilterViewModel(searchViewModel as PalletsViewFilterViewModel);
        InitializeComponent();
    }
}
