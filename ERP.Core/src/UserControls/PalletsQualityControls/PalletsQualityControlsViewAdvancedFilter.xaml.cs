/*
 * Advanced filter panel for the pallet quality controls view list. The caller's filter view model
 * over pallet items is wrapped in a dedicated filter view model that becomes this control's
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;

using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database.Views;

namespace ERP.Core.UserControls.PalletsQualityControls
{
    /// <summary>
    /// Logica di interazione per PalletsQualityControlsViewAdvancedFilter.xaml
    /// </summary>
    public partial class PalletsQualityControlsViewAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// The parameterless constructor sets no DataContext, leaving bindings to use the inherited
        /// one.
        /// </summary>
        public PalletsQualityControlsViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public PalletsQualityControlsViewAdvancedFilter(BaseViewFilterViewModel<PalletItem> searchViewModel)
        {
            DataContext = new PalletsQualityControlsViewAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
