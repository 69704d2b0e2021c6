/*
 * Confirms the deletion of one anilox type. A confirmed delete re-filters the owning list, and a
 * cancel only closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.AniloxTypes
{
    /// <summary>
    /// Anilox type delete confirmation; refreshes the list after deleting.
    /// </summary>
    public class AniloxTypeDeleteViewModel : BaseDeleteViewModel<AniloxTypeModel, AniloxType>
    {
        public AniloxTypeDeleteViewModel(IEditableListViewModel<AniloxTypeModel, AniloxType> editableListViewModel, AniloxTypeModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            // Runs after base.Delete, so the list is queried again only once the delete has been
            // applied.
            SourceEditableListViewModel.Filter();
        }

        public override void Cancel()
        {
            CloseDialog();
        }
    }
}
