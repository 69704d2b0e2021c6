/*
 * Code-behind for the advanced filter panel over purchase order rows. It wraps the given filter
 * view model in a PurchaseOrderRowsAdvancedFilterViewModel and makes that the DataContext before
 * the XAML loads.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PurchaseOrderRows;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseOrderRows
{
    /// <summary>
    /// Interaction logic for PurchaseOrderRowsAdvancedFilter.xaml
    /// </summary>
    public partial class PurchaseOrderRowsAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// With no filter view model, the panel relies on an inherited or later-assigned
        /// DataContext.
        /// </summary>
        public PurchaseOrderRowsAdvancedFilter()
        {
            this.InitializeComponent();
        }

        public PurchaseOrderRowsAdvancedFilter(BaseFilterViewModel<PurchaseOrderRowModel, PurchaseOrderRow> searchViewModel)
        {
            this.DataContext = new PurchaseOrderRowsAdvancedFilterViewModel(searchViewModel);
            this.InitializeComponent();
        }
    }
}
