using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The screen where pallets are read by SSCC into outbound documents of one transaction type.
    /// </summary>
    public class DynaOutboundProductTransactionsPalletsToProductTransactionsViewModel : BaseViewModel
    {
        public int TransactionTypeId { get; }

        public DynaOutboundProductTransactionsPalletsToProductTransactionsViewModel(int transactionTypeId)
        {
            TransactionTypeId = transactionTypeId;
        }
    }
}
