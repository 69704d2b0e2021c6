/*
 * A view row that carries only a transaction type description.
 */
using ERP.Database.Views;

namespace ERP.Core.ViewModels.TrayAssemblyBulkSenderReport
{
    public class TransactionTypeManagementItem : BaseViewItem
    {
        public string Description { get; set; }
    }
}
