/*
 * Builds the locks advanced filter control, either with markup only or with a
 * LocksAdvancedFilterViewModel over a given filter view model as its DataContext.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Locks;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Locks
{
    /// <summary>
    /// Interaction logic for LocksAdvancedFilter.xaml
    /// </summary>
    public partial class LocksAdvancedFilter : UserControl
    {
        public LocksAdvancedFilter()
        {
            InitializeComponent();
        }

        public LocksAdvancedFilter(BaseFilterViewModel<Models.LockModel, Database.Lock> searchViewModel)
        {
            // The as cast gives null when the argument is not a LocksFilterViewModel, and that
            // null is passed on.
            DataContext = new LocksAdvancedFilterViewModel(searchViewModel as LocksFilterViewModel);
            InitializeComponent();
        }
    }
}
