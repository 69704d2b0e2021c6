/*
 * Confirmation-dialog view model for deleting an iter: it runs the base deletion, then re-filters
 * the source list so the removed row disappears.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{

    public class IterDeleteViewModel : BaseDeleteViewModel<IterModel, Iter>
    {
        public IterDeleteViewModel(IEditableListViewModel<IterModel, Iter> editableListViewModel, IterModel model) : base(editableListViewModel, model)
        {
        }
        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
