using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel para una forma de pago en concreto
    /// </summary>
    public class PaymentMethodViewViewModel : BaseViewViewModel<PaymentMethodModel, PaymentMethod>
    {
        /// <summary>
        /// Holds one payment method together with the list it was opened from.
        /// </summary>
        public PaymentMethodViewViewModel(IViewListViewModel<PaymentMethodModel, PaymentMethod> viewListViewModel, PaymentMethodModel entityModel) : base(viewListViewModel, entityModel) { }
    }
}
