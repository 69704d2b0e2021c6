/*
 * Deletes a transport type through the base delete logic and then re-filters the owning list, so
 * the removed row disappears.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Database;

    public class TransportTypeDeleteViewModel
        : BaseDeleteViewModel<TransportTypeModel, TransportType>
    {
        public TransportTypeDeleteViewModel(IEditableListViewModel<TransportTypeModel, TransportType> editableListViewModel, TransportTypeModel model)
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
