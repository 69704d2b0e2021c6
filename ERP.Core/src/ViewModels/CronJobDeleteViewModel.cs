using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// After a delete, reloads the list so the removed job disappears from it.
    /// </summary>
    public class CronJobDeleteViewModel : BaseDeleteViewModel<CronJobModel, CronJob>
    {
        public CronJobDeleteViewModel(IEditableListViewModel<CronJobModel, CronJob> editableListViewModel, CronJobModel model)
            : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
