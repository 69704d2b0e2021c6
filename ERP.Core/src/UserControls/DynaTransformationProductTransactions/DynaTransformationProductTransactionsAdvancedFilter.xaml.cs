/*
 * Code-behind for a filter user control that implements DynaUserControl. One constructor only
 * loads the markup. The other wraps a BaseFilterViewModel over
 * DynaTransformationProductTransactionModel and ProductTransaction in a
 * DynaTransformationProductTransactionsAdvancedFilterViewModel and makes that the DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaTransformationProductTransactions
{
    /// <summary>
    /// Interação lógica para DynaTransformationProductTransactionsAdvancedFilter.xaml
    /// </summary>
    public partial class DynaTransformationProductTransactionsAdvancedFilter : UserControl, DynaUserControl
    {
        public DynaTransformationProductTransactionsAdvancedFilter()
        {
            InitializeComponent();
        }
        public DynaTransformationProductTransactionsAdvancedFilter(BaseFilterViewModel<DynaTransformationProductTransactionModel, ERP.Database.ProductTransaction> searchViewModel)
        {
            // The view model is set before InitializeComponent so that bindings created from the
            // markup find it.
            this.DataContext = new DynaTransformationProductTransactionsAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
