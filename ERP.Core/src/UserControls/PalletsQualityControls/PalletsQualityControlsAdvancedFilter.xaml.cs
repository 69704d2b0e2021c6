/*
 * Advanced filter panel for pallet quality controls. It wraps the caller's filter view model over
 * pallet models and entities in a dedicated filter view model, so the panel works on that caller's
 * filter.
 */
using System.Windows;
using System.Windows.Controls;

using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PalletsQualityControls
{
    /// <summary>
    /// Logica di interazione per PalletsQualityControlsAdvancedFilter.xaml
    /// </summary>
    public partial class PalletsQualityControlsAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// With no filter view model supplied, DataContext is not set and bindings fall back to the
        /// inherited value.
        /// </summary>
        public PalletsQualityControlsAdvancedFilter()
        {
            InitializeComponent();
        }

        public PalletsQualityControlsAdvancedFilter(BaseFilterViewModel<PalletModel, Pallet> searchViewModel)
        {
            DataContext = new PalletsQualityControlsAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
