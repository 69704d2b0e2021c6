/*
 * Deletes a purchase order reason through the base deletion and then re-runs the source list's
 * filter so the list reflects the removal.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrderReasonDeleteViewModel : BaseDeleteViewModel<PurchaseOrderReasonModel, PurchaseOrderReason>
    {
        public PurchaseOrderReasonDeleteViewModel(IEditableListViewModel<PurchaseOrderReasonModel, PurchaseOrderReason> editableListViewModel, 
            PurchaseOrderReasonModel model) : base(editableListViewModel, model) { }

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
