/*
 * Code-behind for the advanced filter panel over SensibleUserMenuItem records. Which view model it
 * binds to depends on the constructor called. Passing a BaseViewFilterViewModel over
 * SensibleUserMenuItemItem rows gives SensibleUserMenuItemsAdvancedViewFilterViewModel. Passing a
 * SensibleUserMenuItemsFilterViewModel gives SensibleUserMenuItemsAdvancedFilterViewModel. The
 * parameterless constructor sets none.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SensibleUserMenuItems;
using ERP.Database;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SensibleUserMenuItems
{
    /// <summary>
    /// Lógica de interacción para SensibleUserMenuItemAdvancedFilter.xaml
    /// </summary>
    public partial class SensibleUserMenuItemAdvancedFilter : UserControl
    {
        public SensibleUserMenuItemAdvancedFilter()
        {
            InitializeComponent();
        }

        public SensibleUserMenuItemAdvancedFilter(BaseViewFilterViewModel<SensibleUserMenuItemItem> searchViewModel)
        {
            // The incoming search view model is wrapped, not replaced, so the filter panel and the
            // search it refines can share one filter state.
            this.DataContext = new SensibleUserMenuItemsAdvancedViewFilterViewModel(searchViewModel);
            InitializeComponent();
        }

        /// <summary>
        /// The same filter over the permissions' own list (not the view's).
        /// </summary>
        public SensibleUserMenuItemAdvancedFilter(SensibleUserMenuItemsFilterViewModel searchViewModel)
        {
            this.DataContext = new SensibleUserMenuItemsAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
