using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The expense dialog of the inbound document's edit screen: the expense is spread over the
    /// document's rows as on the inbound document screens, in the shared context the edit screen
    /// works in.
    /// </summary>
    internal class InboundProductTransactionExpenseViewModel : DynaInboundProductTransactionExpenseViewModel
    {
        public InboundProductTransactionExpenseViewModel(ProductTransactionModel model)
            : base(new DynaInboundProductTransactionModel(model.Entity, false), App.DatabaseContext)
        {
        }
    }
}
