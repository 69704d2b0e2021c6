/*
 * Confirms deletion of a delivery mode and, after the base deletion runs, calls Filter on the
 * source editable list to rebuild its rows.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class DeliveryModeDeleteViewModel: BaseDeleteViewModel<DeliveryModeModel, DeliveryMode>
    {
        #region Methods
        public DeliveryModeDeleteViewModel(IEditableListViewModel<DeliveryModeModel, DeliveryMode> editableListViewModel, DeliveryModeModel model)
            : base(editableListViewModel, model)
        { }

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
        #endregion
    }
}
