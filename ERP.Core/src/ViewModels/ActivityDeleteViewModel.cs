/*
 * Deletes an activity through the base delete logic, then calls Filter on the list that opened the
 * dialog so that list is rebuilt after the row is gone.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ActivityDeleteViewModel : BaseDeleteViewModel<ActivityModel, Activity>
    {
        public ActivityDeleteViewModel(IEditableListViewModel<ActivityModel, Activity> editableListViewModel, ActivityModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
    }
}
