using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Add form of a scheduled job; a saved job reloads the list.
    /// </summary>
    public class CronJobAddViewModel : BaseAddViewModel<CronJobModel, CronJob>
    {
        public CronJobAddViewModel(IEditableListViewModel<CronJobModel, CronJob> editableListViewModel, CronJobModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        public override Task<bool> SaveAsync() => Task.FromResult(CronJobEditViewModel.Save(this, Model, SourceEditableListViewModel));
    }
}
