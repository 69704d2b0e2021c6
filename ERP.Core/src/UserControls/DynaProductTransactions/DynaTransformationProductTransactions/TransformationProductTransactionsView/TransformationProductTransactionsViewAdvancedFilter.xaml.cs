/*
 * Code-behind for the advanced filter of the transformation transactions view. It wraps a shared
 * search view model in a dedicated filter view model. The parameterless constructor relies on the
 * inherited data context.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView;
using ERP.Database.Views;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView
{
    public partial class TransformationProductTransactionsViewAdvancedFilter : System.Windows.Controls.UserControl
    {
        public TransformationProductTransactionsViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public TransformationProductTransactionsViewAdvancedFilter(BaseViewFilterViewModel<TransformationProductTransactionItem> searchViewModel)
        {
            // The `as` cast gives null when searchViewModel is not a
            // TransformationProductTransactionsViewFilterViewModel, and that null is what the
            // filter view model receives.
            DataContext = new TransformationProductTransactionsViewAdvancedFilterViewModel(searchViewModel as TransformationProductTransactionsViewFilterViewModel);

            InitializeComponent();
        }
    }
}
