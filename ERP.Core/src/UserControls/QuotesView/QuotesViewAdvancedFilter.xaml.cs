/*
 * Builds the quotes view advanced filter control, either with markup only or with a
 * QuotesViewAdvancedFilterViewModel over the given view filter as its DataContext.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.QuotesView;
using ERP.Database.Views;

namespace ERP.Core.UserControls.QuotesView
{
    /// <summary>
    /// Interaction logic for QuotesViewAdvancedFilter.xaml
    /// </summary>
    public partial class QuotesViewAdvancedFilter : UserControl
    {
        public QuotesViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public QuotesViewAdvancedFilter(BaseViewFilterViewModel<QuoteItem> searchViewModel)
        {
            // The as cast yields null for any filter that is not a QuotesViewFilterViewModel, and
            // the new view model receives that null.
            DataContext = new QuotesViewAdvancedFilterViewModel(searchViewModel as QuotesViewFilterViewModel);
            InitializeComponent();
        }
    }
}
