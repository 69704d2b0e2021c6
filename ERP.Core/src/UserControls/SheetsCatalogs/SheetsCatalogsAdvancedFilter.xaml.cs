/*
 * Code-behind for an advanced filter control that wraps an existing filter view model in a
 * SheetsCatalogsAdvancedFilterViewModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SheetsCatalogs;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SheetsCatalogs
{
    /// <summary>
    /// Interaction logic for SheetsCatalogsAdvancedFilter.xaml
    /// </summary>
    public partial class SheetsCatalogsAdvancedFilter : UserControl, DynaUserControl
    {
        public SheetsCatalogsAdvancedFilter()
        {
            InitializeComponent();
        }

        public SheetsCatalogsAdvancedFilter(BaseFilterViewModel<SheetsCatalogModel, ERP.Database.SheetsCatalog> searchViewModel)
        {
            // When the given view model is not a SheetsCatalogsFilterViewModel, the as cast yields
            // null instead of throwing, and that null is what the advanced filter view model
            // receives.
            DataContext = new SheetsCatalogsAdvancedFilterViewModel(searchViewModel as ViewModels.SheetsCatalogsFilterViewModel);

            InitializeComponent();
        }
    }
}
