/*
 * Backs the dialog that deletes a carrier: Delete lets the base class perform the removal, then
 * re-runs the source list's filter so the row disappears, while Cancel only closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel for Delete dialog Carrier Entity.
    /// </summary>
    public class CarrierDeleteViewModel : BaseDeleteViewModel<CarrierModel, Carrier>
    {
        public CarrierDeleteViewModel(IEditableListViewModel<CarrierModel, Carrier> editableListViewModel, CarrierModel model) : base(editableListViewModel, model) { }


        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
        public override void Cancel()
        {
            CloseDialog();
        }
    }
}
