/*
 * Loads the pallet type advanced filter XAML, optionally first binding it to a
 * PalletTypesAdvancedFilterViewModel built from a given search view model.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PalletTypes;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PalletTypes
{
    /// <summary>
    /// Interaction logic for PalletTypesAdvancedFilter.xaml
    /// </summary>
    public partial class PalletTypesAdvancedFilter : UserControl
    {
        public PalletTypesAdvancedFilter()
        {
            InitializeComponent();
        }

        public PalletTypesAdvancedFilter(BaseFilterViewModel<ERP.Core.Models.PalletTypeModel, PalletType> searchViewModel)
        {
            // The as cast gives null when searchViewModel is not a PalletTypesFilterViewModel, and
            // that null is passed on unchanged.
            DataContext = new PalletTypesAdvancedFilterViewModel(searchViewModel as PalletTypesFilterViewModel);
            InitializeComponent();
        }
    }
}
