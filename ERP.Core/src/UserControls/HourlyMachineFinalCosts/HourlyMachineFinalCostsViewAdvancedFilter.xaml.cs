/*
 * Code-behind for an advanced filter panel over hourly machine final costs, which wraps the shared
 * filter view model in an advanced-filter view model.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.HourlyMachineFinalCosts;
using ERP.Database.Views;

using System.Windows.Controls;

namespace ERP.Core.UserControls.HourlyMachineFinalCosts {
    /// <summary>
    /// Interaction logic for HourlyMachineFinalCostsViewAdvancedFilter.xaml
    /// </summary>
    public partial class HourlyMachineFinalCostsViewAdvancedFilter: UserControl {
        public HourlyMachineFinalCostsViewAdvancedFilter () => InitializeComponent();
        public HourlyMachineFinalCostsViewAdvancedFilter ( BaseViewFilterViewModel<HourlyMachineFinalCostItem> searchViewModel ) {
            // The as cast passes null on when the given view model is not the hourly-cost filter
            // type.
            DataContext = new HourlyMachineFinalCostsViewAdvancedFilterViewModel(searchViewModel as HourlyMachineFinalCostsViewFilterViewModel);
            InitializeComponent();
        }
    }
}
