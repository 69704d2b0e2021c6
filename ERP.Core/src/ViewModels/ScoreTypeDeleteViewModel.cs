/*
 * Handles deleting a score type from a score-types list. After the base deletion runs, it
 * refreshes that list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels
{
    public class ScoreTypeDeleteViewModel : BaseDeleteViewModel<ScoreTypeModel, ScoreType>
    {
        #region Properties declaration
        #endregion

        #region Class constructors

        public ScoreTypeDeleteViewModel(IEditableListViewModel<ScoreTypeModel, ScoreType> editableListViewModel, ScoreTypeModel model) : base(editableListViewModel, model)
        { }
        #endregion

        #region Class destructors
        #endregion

        #region Functions and methods
        public override void Delete()
        {
            base.Delete();
            // Re-running the source list's filter removes the deleted score type from the rows it
            // shows.
            SourceEditableListViewModel.Filter();
        }
        #endregion

        #region Event and events methods
        #endregion
    }
}
