/*
 * Code-behind for an advanced filter over sheets catalog items. The parameterless constructor only
 * loads the XAML, while the other wraps an existing filter view model in a
 * SheetsCatalogsViewAdvancedFilterViewModel and binds to it.
 */
namespace ERP.Core.UserControls.SheetsCatalogsView
{
    using ERP.Core.UserControls.Styles.Components.Grids;
    using ERP.Core.ViewModels;
    using ERP.Core.ViewModels.SheetsCatalogs;
    using ERP.Database.Views;
    using System.Windows;
    using System.Windows.Controls;
    /// <summary>
    /// Lógica de interacción para SheetsCatalogsViewAdvancedFilter.xaml
    /// </summary>
    public partial class SheetsCatalogsViewAdvancedFilter : UserControl, DynaUserControl
    {
        public SheetsCatalogsViewAdvancedFilter() => InitializeComponent();

        public SheetsCatalogsViewAdvancedFilter(BaseViewFilterViewModel<SheetsCatalogItem> filterViewModel)
        {
            // The wrapper is assigned before the XAML loads, so the initial bindings resolve
            // against it.
            this.DataContext = new SheetsCatalogsViewAdvancedFilterViewModel(filterViewModel);
            this.InitializeComponent();
        }
    }
}
