/*
 * Deletes an activity status through the base delete logic and then re-filters the source list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Properties;


namespace ERP.Core.ViewModels
{
    public class ActivityStatusDeleteViewModel : BaseDeleteViewModel<ActivityStatusModel, ActivityStatus>
    {

        #region Constructors

        public ActivityStatusDeleteViewModel(IEditableListViewModel<ActivityStatusModel, ActivityStatus> editableListViewModel, ActivityStatusModel model) : base(editableListViewModel, model)
        {
        }

        #endregion

        #region Methods

        public override void Delete()
        {
            base.Delete();
            // Re-filtering after the base removal reloads the list, so the deleted row no longer
            // appears.
            SourceEditableListViewModel.Filter();
        }

        #endregion
    }
}
