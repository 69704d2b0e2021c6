using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.ProductTransactionStatusManagement
{
    /// <summary>
    /// The product transaction status management screen, one per open screen; its view binds
    /// nothing of it yet.
    /// </summary>
    public class ProductTransactionStatusManagementViewModel : BaseViewModel
    {
    }
}
