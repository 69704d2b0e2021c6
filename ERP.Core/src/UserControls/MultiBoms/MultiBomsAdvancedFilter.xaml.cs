/*
 * WPF advanced-filter control for MultiBom searches; it wraps the given filter view model in a
 * MultiBomsAdvancedFilterViewModel used as DataContext.
 */
using ERP.Core.ViewModels;
using ERP.Database;

using System.Windows.Controls;

namespace ERP.Core.UserControls.MultiBoms
{
    /// <summary>
    /// Interaction logic for MultiBomsAdvancedFilter.xaml
    /// </summary>
    public partial class MultiBomsAdvancedFilter : UserControl, DynaUserControl
    {
        public MultiBomsAdvancedFilter()
        {
            InitializeComponent();
        }

        public MultiBomsAdvancedFilter(BaseFilterViewModel<Models.MultiBomModel, MultiBom> searchViewModel)
        {
            // The as cast yields null when searchViewModel is not a MultiBomsFilterViewModel, and
            // that null is passed on to the new view model as is.
            DataContext = new MultiBomsAdvancedFilterViewModel(searchViewModel as MultiBomsFilterViewModel);
            InitializeComponent();
        }
    }
}
