/*
 * Advanced filter control for sales order rows. Given a search view model, the constructor wraps
 * it in SalesOrderRowsAdvanceInvoicesAdvancedFilterViewModel as DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SalesOrderRows
{
    public partial class SalesOrderRowsAdvanceInvoicesAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so it is inherited from the parent element.
        /// </summary>
        public SalesOrderRowsAdvanceInvoicesAdvancedFilter()
        {
            InitializeComponent();
        }
        public SalesOrderRowsAdvanceInvoicesAdvancedFilter(
            BaseFilterViewModel<SalesOrderRowModel, Database.SalesOrderRow> searchViewModel
        )
        {
            DataContext = new SalesOrderRowsAdvanceInvoicesAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
