/*
 * Loads the pallet type view advanced filter XAML; given a BaseViewFilterViewModel of
 * PalletTypeItem, it first sets DataContext to a PalletTypesViewAdvancedFilterViewModel wrapping
 * it.
 */
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Database.Views;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PalletTypesView
{
    /// <summary>
    /// Interaction logic for PalletTypesViewAdvancedFilter.xaml
    /// </summary>
    public partial class PalletTypesViewAdvancedFilter : UserControl, DynaUserControl
    {
        public PalletTypesViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public PalletTypesViewAdvancedFilter(BaseViewFilterViewModel<PalletTypeItem> filterViewModel)
        {
            // Fully qualified because ERP.Core.ViewModels.PalletTypesView has no using directive
            // in this file.
            DataContext = new ERP.Core.ViewModels.PalletTypesView.PalletTypesViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
