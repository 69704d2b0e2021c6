/*
 * Code-behind for the advanced pallet filter. One constructor only loads the XAML. The other wraps
 * the caller's search view model in a PalletsAdvancedFilterViewModel.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Pallets
{
    public partial class PalletsAdvancedFilter : UserControl, DynaUserControl
    {
        public PalletsAdvancedFilter()
        {
            InitializeComponent();
        }

        public PalletsAdvancedFilter(BaseFilterViewModel<Models.PalletModel, Database.Pallet> searchViewModel)
        {
            // The search view model is typed over PalletModel and the database Pallet entity, and
            // that same instance is handed on to the filter view model.
            DataContext = new PalletsAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
