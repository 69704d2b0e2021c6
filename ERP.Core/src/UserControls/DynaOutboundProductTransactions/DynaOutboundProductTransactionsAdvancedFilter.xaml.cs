/*
 * Advanced filter panel for outbound product transactions that only loads its XAML, or, when given
 * a filter view model over outbound transaction models and ProductTransaction rows, wraps it in
 * its own view model.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaOutboundProductTransactions
{
    /// <summary>
    /// Interaction logic for DynaOutboundProductTransactionsAdvancedFilter.xaml
    /// </summary>
    public partial class DynaOutboundProductTransactionsAdvancedFilter : UserControl, DynaUserControl
    {
        public DynaOutboundProductTransactionsAdvancedFilter()
        {
            InitializeComponent();
        }
        public DynaOutboundProductTransactionsAdvancedFilter(BaseFilterViewModel<Models.DynaOutboundProductTransactionModel, Database.ProductTransaction> searchViewModel)
        {
            // Assigned before InitializeComponent so XAML bindings resolve against this view model
            // as elements are built; the parameterless constructor sets no DataContext.
            DataContext = new DynaOutboundProductTransactionsAdvancedFilterViewModel(searchViewModel);

            InitializeComponent();
        }
    }
}
