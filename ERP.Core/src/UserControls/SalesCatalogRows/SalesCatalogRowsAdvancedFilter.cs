/*
 * Hosts the advanced filter for sales catalog rows, wrapping the caller's search view model in an
 * advanced filter view model.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SalesCatalogRows;
using ERP.Database;
using System.Windows.Controls;
using ERP.Core.Models;

namespace ERP.Core.UserControls.SalesCatalogRows
{
    public partial class SalesCatalogRowsAdvancedFilter : UserControl, DynaUserControl
    {
        public SalesCatalogRowsAdvancedFilter()
        {
            InitializeComponent();
        }

        public SalesCatalogRowsAdvancedFilter(BaseFilterViewModel<SalesCatalogRowModel, SalesCatalogRow> searchViewModel)
        {
            // The as cast gives null when the search view model is not a
            // SalesCatalogRowsFilterViewModel, and that null is passed on unchanged.
            this.DataContext = new SalesCatalogRowsAdvancedFilterViewModel(searchViewModel as SalesCatalogRowsFilterViewModel);
            InitializeComponent();
        }
    }
}
