/*
 * Filter panel for paper type lists: one constructor wraps a given paper type filter view model in
 * its own view model and binds to it, while the parameterless one leaves the data context to be
 * inherited from the parent.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PaperTypesView;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PaperTypesView
{
    /// <summary>
    /// Interaction logic for PaperTypesViewAdvancedFilter.xaml
    /// </summary>
    public partial class PaperTypesViewAdvancedFilter : UserControl, DynaUserControl
    {
        public PaperTypesViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public PaperTypesViewAdvancedFilter(BaseViewFilterViewModel<PaperTypeItem> filterViewModel)
        {
            DataContext = new PaperTypesViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
