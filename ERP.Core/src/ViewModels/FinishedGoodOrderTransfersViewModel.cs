using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The finished good order transfers window opened from the order rows lists (transaction
    /// type and machine from the DepositInformations.FinishedGoodOrderTransfers* settings); its
    /// view binds nothing yet, so it holds no more than the screen's base.
    /// </summary>
    public class FinishedGoodOrderTransfersViewModel : BaseViewModel
    {
    }
}
