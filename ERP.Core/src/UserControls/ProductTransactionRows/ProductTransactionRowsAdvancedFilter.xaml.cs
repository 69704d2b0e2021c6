/*
 * Advanced filter panel for product transaction rows that only loads its XAML, or, when given a
 * filter view model over ProductTransactionRowModel and ProductTransactionRow, wraps it in its own
 * view model.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ProductTransactionRows;
using ERP.Database;
using ERP.Core.UserControls.Styles.Components;


namespace ERP.Core.UserControls.ProductTransactionRows
{
    /// <summary>
    /// Interaction logic for ProductTransactionRowsAdvancedFilter.xaml
    /// </summary>
    public partial class ProductTransactionRowsAdvancedFilter : UserControl, DynaUserControl
    {
        public ProductTransactionRowsAdvancedFilter()
        {
            InitializeComponent();
        }
        public ProductTransactionRowsAdvancedFilter(BaseFilterViewModel<ProductTransactionRowModel, ProductTransactionRow> filterViewModel)
        {
            // Assigned before InitializeComponent so XAML bindings resolve against this view model
            // from the start; the parameterless constructor sets no DataContext.
            DataContext = new ProductTransactionRowsAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
