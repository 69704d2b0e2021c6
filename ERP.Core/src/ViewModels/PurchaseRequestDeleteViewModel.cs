/*
 * Deletes a purchase request through the base delete view model, then refreshes the list it was
 * opened from.
 */
#region Using Directives

using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

#endregion Using Directives

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel della maschera PurchaseRequestDelete
    /// </summary>
    public class PurchaseRequestDeleteViewModel : BaseDeleteViewModel<PurchaseRequestModel, PurchaseRequest>
    {
        #region Public Methods

        /// <summary>
        /// The source list is filtered only after the base deletion has run, so it no longer shows
        /// the removed request.
        /// </summary>
        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }

        #endregion Public Methods

        #region Constructors

        /// <summary>
        /// Inizializza l'istanza della classe PurchaseRequestDeleteViewModel
        /// </summary>
        public PurchaseRequestDeleteViewModel(IEditableListViewModel<PurchaseRequestModel, PurchaseRequest> editableListViewModel, PurchaseRequestModel model) : base(editableListViewModel, model)
        {
        }

        #endregion Constructors
    }
}
