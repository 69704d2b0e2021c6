/*
 * Advanced filter panel for inventory items; the one-argument constructor wraps an existing filter
 * view model over InventoryItem in an InventoriesViewAdvancedFilterViewModel, and the
 * parameterless one leaves DataContext unset.
 */
using ERP.Core.ViewModels;
using ERP.Database.Views;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.WMSInventories
{
    /// <summary>
    /// Lógica de interacción para InventoryAdvancedFilter.xaml
    /// </summary>
    public partial class InventoryAdvancedFilter : UserControl
    {
        public InventoryAdvancedFilter()
        {
            InitializeComponent();
        }

        public InventoryAdvancedFilter(BaseViewFilterViewModel<InventoryItem> filterViewModel)
        {
            DataContext = new InventoriesViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
