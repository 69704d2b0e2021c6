/*
 * Deletes an anilox type–machine link and then refreshes the source list's filter. The
 * null-conditional call skips the refresh when no source list is set.
 */
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class AniloxTypesMachineDeleteViewModel : BaseDeleteViewModel<AniloxTypeMachineModel, AniloxTypeMachine>
    {
        #region Constructors

        public AniloxTypesMachineDeleteViewModel(AniloxTypeMachineModel model) : base(model)
        { }
        #endregion

        #region Overrides

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel?.Filter();
        }
        #endregion
    }
}
