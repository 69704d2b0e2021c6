/*
 * Advanced filter panel for inbound product transactions that only loads its XAML, or, when given
 * a filter view model over inbound transaction models and ProductTransaction rows, wraps it in its
 * own view model.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaInboundProductTransactions
{
    /// <summary>
    /// Interaction logic for DynaInboundProductTransactionsAdvancedFilter.xaml
    /// </summary>
    public partial class DynaInboundProductTransactionsAdvancedFilter : UserControl, DynaUserControl
    {
        public DynaInboundProductTransactionsAdvancedFilter()
        {
            InitializeComponent();
        }
        public DynaInboundProductTransactionsAdvancedFilter(BaseFilterViewModel<Models.DynaInboundProductTransactionModel, Database.ProductTransaction> searchViewModel)
        {
            // Assigned before InitializeComponent so XAML bindings resolve against this view model
            // as elements are built; the parameterless constructor sets no DataContext.
            DataContext = new DynaInboundProductTransactionsAdvancedFilterViewModel(searchViewModel);

            InitializeComponent();
        }
    }
}
