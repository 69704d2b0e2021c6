/*
 * Code-behind for an advanced filter panel over purchase catalogs. It wraps an existing search
 * view model, so filter choices made here act on that search.
 */
using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.Data;

namespace ERP.Core.UserControls.PurchaseCatalogs
{
    public partial class PurchaseCatalogsAdvancedFilter : UserControl, DynaUserControl
    {
        public PurchaseCatalogsAdvancedFilter()
        {
            InitializeComponent();
        }

        public PurchaseCatalogsAdvancedFilter(BaseFilterViewModel<PurchaseCatalogModel, ERP.Database.PurchaseCatalog> searchViewModel)
        {           
            // The search view model belongs to the caller and is shared rather than created here.
            DataContext = new PurchaseCatalogsAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }       
    }
}
