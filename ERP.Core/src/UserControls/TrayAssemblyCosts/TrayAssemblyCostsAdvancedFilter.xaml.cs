/*
 * Code-behind for the tray assembly cost advanced filter panel. The constructor that takes a
 * filter view model wraps it in a TrayAssemblyCostsAdvancedFilterViewModel and makes that the
 * DataContext. The parameterless constructor leaves DataContext unset.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TrayAssemblyCosts
{
    /// <summary>
    /// Interaction logic for TrayAssemblyCostsAdvancedFilter.xaml
    /// </summary>
    public partial class TrayAssemblyCostsAdvancedFilter : UserControl, DynaUserControl
    {
        public TrayAssemblyCostsAdvancedFilter()
        {
            InitializeComponent();
        }

        public TrayAssemblyCostsAdvancedFilter(BaseFilterViewModel<TrayAssemblyCostModel, TrayAssemblyCost> searchViewModel)
        {
            // DataContext is assigned before InitializeComponent, so the XAML bindings resolve
            // against this view model as soon as they are created.
            DataContext = new TrayAssemblyCostsAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
