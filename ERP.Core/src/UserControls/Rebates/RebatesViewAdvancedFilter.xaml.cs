/*
 * Code-behind for the rebate filter control. It wraps the given filter view model in a rebate
 * filter view model and uses the wrapper as its data context.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Rebates;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Rebates
{
    /// <summary>
    ///     Interaction logic for RebatesViewAdvancedFilter.xaml
    /// </summary>
    public partial class RebatesViewAdvancedFilter : UserControl, DynaUserControl
    {

        /// <summary>
        /// This constructor leaves DataContext unset, so the control takes its parent's data
        /// context.
        /// </summary>
        public RebatesViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public RebatesViewAdvancedFilter(BaseViewFilterViewModel<RebateItem> filterViewModel)
        {
            DataContext = new RebatesViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
