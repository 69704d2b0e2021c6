/*
 * WPF advanced-filter control over MultiBomItem rows; it turns the generic view filter model into
 * a MultiBomsViewAdvancedFilterViewModel set as DataContext.
 */
using System.Windows.Controls;

using ERP.Core.ViewModels;
using ERP.Core.ViewModels.MultiBoms;
using ERP.Database.Views;

namespace ERP.Core.UserControls.MultiBoms
{
    /// <summary>
    /// Interaction logic for MultiBomsViewAdvancedFilter.xaml
    /// </summary>
    public partial class MultiBomsViewAdvancedFilter : UserControl
    {
        public MultiBomsViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public MultiBomsViewAdvancedFilter(BaseViewFilterViewModel<MultiBomItem> searchViewModel)
        {
            // The as cast gives null for any filter view model other than
            // MultiBomsViewFilterViewModel, and that null goes to the new view model as is.
            DataContext = new MultiBomsViewAdvancedFilterViewModel(searchViewModel as MultiBomsViewFilterViewModel);
            InitializeComponent();
        }
    }
}
