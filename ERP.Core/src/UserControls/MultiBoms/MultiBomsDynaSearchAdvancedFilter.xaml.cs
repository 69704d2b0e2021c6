/*
 * WPF code-behind that builds the view from XAML. The parameterless constructor only loads the
 * markup. The other constructor first sets a MultiBomsDynaSearchAdvancedFilterViewModel, built
 * around the given search view model, as the data context.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.MultiBoms;
using ERP.Database.DynaSearchs;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MultiBoms
{
    /// <summary>
    /// Interaction logic for MultiBomsDynaSearchAdvancedFilter.xaml
    /// </summary>
    public partial class MultiBomsDynaSearchAdvancedFilter : UserControl
    {
        public MultiBomsDynaSearchAdvancedFilter()
        {
            InitializeComponent();
        }
        public MultiBomsDynaSearchAdvancedFilter(BaseDynaSearchFilterViewModel<MultiBomDynaSearchItem> searchViewModel)
        {
            // The as-cast gives null when the argument is not a
            // MultiBomsDynaSearchFilterViewModel. The data context is set before
            // InitializeComponent, so the markup loads with the view model already in place.
            this.DataContext = new MultiBomsDynaSearchAdvancedFilterViewModel(searchViewModel as MultiBomsDynaSearchFilterViewModel);
            InitializeComponent();
        }
    }
}
