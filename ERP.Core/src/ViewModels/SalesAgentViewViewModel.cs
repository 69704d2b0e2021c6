/*
 * Detail view model for one sales agent; its constructor only hands the owning list and the model
 * to BaseViewViewModel.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.SalesAgentCommissionAdjustments;
using ERP.Database;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    #region SalesAgentViewViewModel
    public class SalesAgentViewViewModel : BaseViewViewModel<SalesAgentModel, SalesAgent>
    {        
        /// <summary>
        /// Read-only access to the commission adjustments editable list; this class exposes no
        /// setter for it.
        /// </summary>
        private SalesAgentCommissionAdjustmentsEditableListViewModel _salesAgentCommissionAdjustmentsEditableListViewModel;
        public SalesAgentCommissionAdjustmentsEditableListViewModel SalesAgentCommissionAdjustmentsEditableListViewModel
        {
            get
            {
                return _salesAgentCommissionAdjustmentsEditableListViewModel;
            }
        }

        public SalesAgentViewViewModel(IViewListViewModel<SalesAgentModel, SalesAgent> viewListViewModel, SalesAgentModel model) : base(viewListViewModel, model)
        {
        }
    }
    #endregion
}
