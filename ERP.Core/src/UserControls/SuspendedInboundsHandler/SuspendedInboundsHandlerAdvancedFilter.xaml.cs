/*
 * Code-behind for the advanced filter of the suspended inbounds handler. It wraps the given search
 * view model in an InboundProductTransactionsViewAdvancedFilterViewModel and sets that as
 * DataContext; the parameterless constructor only builds the view.
 */
#region Usings

using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView;
using ERP.Core.ViewModels.SuspendedInboundsHandler;
using ERP.Database.Views;

#endregion

namespace ERP.Core.UserControls.SuspendedInboundsHandler
{
    public partial class SuspendedInboundsHandlerAdvancedFilter
    {
        #region Constructors

        public SuspendedInboundsHandlerAdvancedFilter()
        {
            InitializeComponent();
        }

        public SuspendedInboundsHandlerAdvancedFilter(BaseViewFilterViewModel<InboundProductTransactionItem> searchViewModel)
        {
            // The as-cast yields null when the search view model is not a
            // SuspendedInboundsHandlerFilterViewModel, and that null is what the filter view model
            // receives.
            DataContext = new InboundProductTransactionsViewAdvancedFilterViewModel(searchViewModel as SuspendedInboundsHandlerFilterViewModel);
            InitializeComponent();
        }

        #endregion
    }
}
