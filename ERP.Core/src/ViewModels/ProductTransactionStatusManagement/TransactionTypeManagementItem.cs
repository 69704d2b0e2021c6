/*
 * Extends the shared BaseViewItem row with a Description text property.
 */
using ERP.Database.Views;

namespace ERP.Core.ViewModels.ProductTransactionStatusManagement
{
    public class TransactionTypeManagementItem : BaseViewItem
    {
        public string Description { get; set; }
    }
}
