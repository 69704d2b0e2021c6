/*
 * Confirmation view model for deleting one tray assembly cost: after the base deletion it calls
 * Filter on the owning editable list so the list reflects the removal.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class TrayAssemblyCostDeleteViewModel : BaseDeleteViewModel<TrayAssemblyCostModel, TrayAssemblyCost>
    {
        public TrayAssemblyCostDeleteViewModel(IEditableListViewModel<TrayAssemblyCostModel, TrayAssemblyCost> editableListViewModel, TrayAssemblyCostModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
