/*
 * Confirms deletion of one payment method by running the base delete and then re-filtering the
 * list view model that opened the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class PaymentMethodDeleteViewModel : BaseDeleteViewModel<PaymentMethodModel, PaymentMethod>
    {
        #region Public Constructors

        public PaymentMethodDeleteViewModel(IEditableListViewModel<PaymentMethodModel, PaymentMethod> editableListViewModel, PaymentMethodModel model) : base(editableListViewModel, model)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Filter must run after base.Delete so the refreshed list no longer holds the removed row.
        /// </summary>
        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }

        #endregion Public Methods
    }
}
