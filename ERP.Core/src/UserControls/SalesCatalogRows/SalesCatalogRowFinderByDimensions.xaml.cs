/*
 * Shows the dimension search fields on the advanced filter view model that the caller passes in.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;


namespace ERP.Core.UserControls.SalesCatalogRows
{
    public partial class SalesCatalogRowFinderByDimensions : UserControl, DynaUserControl
    {
        public SalesCatalogRowFinderByDimensions(SalesCatalogRowsAdvancedFilterViewModel advancedFilterViewModel)
        {
            // No new view model is built, so values entered here change the caller's own filter
            // instance.
            this.DataContext = advancedFilterViewModel;
            InitializeComponent();
        }
    }
}
