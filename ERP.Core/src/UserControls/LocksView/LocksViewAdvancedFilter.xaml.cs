/*
 * Code-behind for the locks view advanced filter, bound to a LocksViewAdvancedFilterViewModel that
 * wraps the filter view model for LockItem rows.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.LocksView;
using ERP.Database.Views;

namespace ERP.Core.UserControls.LocksView;

public partial class LocksViewAdvancedFilter
{
    public LocksViewAdvancedFilter()
    {
        InitializeComponent();
    }

    public LocksViewAdvancedFilter(BaseViewFilterViewModel<LockItem> filterViewModel)
    {
        DataContext = new LocksViewAdvancedFilterViewModel(filterViewModel);
        InitializeComponent();
    }
}
