/*
 * Deletes a system status through the base delete logic and then re-filters the owning list, so
 * the removed row no longer shows.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Database;

    public class SystemStatusDeleteViewModel
        : BaseDeleteViewModel<SystemStatusModel, SystemStatus>
    {
        public SystemStatusDeleteViewModel(IEditableListViewModel<SystemStatusModel, SystemStatus> editableListViewModel, SystemStatusModel model)
            : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            this.SourceEditableListViewModel.Filter();
        }
    }
}
