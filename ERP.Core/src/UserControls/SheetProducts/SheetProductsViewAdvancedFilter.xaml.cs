/*
 * Builds the sheet products view advanced filter control; the second constructor sets a
 * SheetProductsViewAdvancedFilterViewModel over the given filter as DataContext before loading the
 * markup.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SheetProducts;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SheetProducts
{
    /// <summary>
    /// Interaction logic for SheetProductsViewAdvancedFilter.xaml
    /// </summary>
    public partial class SheetProductsViewAdvancedFilter : UserControl, DynaUserControl
    {
        public SheetProductsViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public SheetProductsViewAdvancedFilter(BaseViewFilterViewModel<SheetProductItem> filterViewModel)
        {
            // The filter goes through under its base type, with no cast to a derived filter view
            // model.
            DataContext = new SheetProductsViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
