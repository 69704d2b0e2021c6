/*
 * Advanced filter panel for product transaction rows that wraps an existing row filter view model
 * in its own advanced filter view model.
 */
using ERP.Core.ViewModels.ProductTransactionRows;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Core.Models;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows
{
    public partial class DynaProductTransactionRowsAdvancedFilter : UserControl, DynaUserControl
    {
        public DynaProductTransactionRowsAdvancedFilter()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The given filter is not bound directly; the new view model is built from it and becomes
        /// the DataContext before the XAML loads, so the advanced panel acts on the caller's
        /// filter.
        /// </summary>
        public DynaProductTransactionRowsAdvancedFilter(BaseFilterViewModel<ProductTransactionRowModel, ProductTransactionRow> filterViewModel)
        {
            this.DataContext = new ProductTransactionRowsAdvancedFilterViewModel(filterViewModel);

            this.InitializeComponent();
        }
    }
}
