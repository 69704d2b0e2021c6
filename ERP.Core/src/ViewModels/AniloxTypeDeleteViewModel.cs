/*
 * Deletes an anilox type using the base delete logic and then re-runs the source list's filter, so
 * that the list no longer shows the removed item.
 */
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class AniloxTypeDeleteViewModel : BaseDeleteViewModel<AniloxTypeModel, AniloxType>
    {
        #region Constructors

        public AniloxTypeDeleteViewModel(ERP.Core.Interfaces.ViewModels.Lists.IEditableListViewModel<AniloxTypeModel, AniloxType> editableListViewModel, AniloxTypeModel model) : base(editableListViewModel, model)
        { }
        #endregion

        #region Overrides

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
        #endregion
    }
}
