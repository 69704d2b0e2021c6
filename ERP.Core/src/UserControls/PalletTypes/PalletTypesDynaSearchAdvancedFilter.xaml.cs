/*
 * Loads the dynamic-search advanced filter XAML for pallet types; the second constructor first
 * sets DataContext to a PalletTypesDynaSearchAdvancedFilterViewModel wrapping the given filter
 * view model.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.PalletTypes;
using ERP.Database.DynaSearchs;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PalletTypes
{
    /// <summary>
    /// Interaction logic for PalletTypesDynaSearchAdvancedFilter.xaml
    /// </summary>
    public partial class PalletTypesDynaSearchAdvancedFilter : UserControl, DynaUserControl
    {
        public PalletTypesDynaSearchAdvancedFilter()
        {
            InitializeComponent();
        }

        public PalletTypesDynaSearchAdvancedFilter(BaseDynaSearchFilterViewModel<PalletTypeDynaSearchItem> filterViewModel)
        {
            // Assigned before InitializeComponent so elements created from the XAML already
            // inherit this DataContext.
            DataContext = new PalletTypesDynaSearchAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
