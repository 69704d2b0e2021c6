/*
 * Advanced filter panel for transformation product transactions, whose view model wraps the search
 * view model it is given, filtering ProductTransactionModel items against ProductTransaction
 * records.
 */
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions
{
    /// <summary>
    /// Logica di interazione per TransformationProductTransactionsAdvancedFilter.xaml
    /// </summary>
    public partial class TransformationProductTransactionsAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so bindings use any DataContext inherited from the parent.
        /// </summary>
        public TransformationProductTransactionsAdvancedFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The filter view model is created before InitializeComponent so the XAML controls bind to
        /// it from creation.
        /// </summary>
        public TransformationProductTransactionsAdvancedFilter(ViewModels.BaseFilterViewModel<Models.ProductTransactionModel, ProductTransaction> searchViewModel)
        {
            DataContext = new ViewModels.TransformationProductTransactionsAdvancedFilterViewModel(searchViewModel);

            InitializeComponent();
        }
    }
}
