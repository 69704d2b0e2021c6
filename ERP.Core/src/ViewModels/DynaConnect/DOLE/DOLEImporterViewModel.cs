using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model of the DOLE importer window; the orders themselves are imported by DOLEHelper.
    /// </summary>
    public class DOLEImporterViewModel : BaseViewModel
    {
        private DelegateCommand _importCommand;

        /// <summary>
        /// Imports the call-off files waiting at the DOLE service now, as the scheduled job does;
        /// the outcome is notified to the users of the job named "DOLE".
        /// </summary>
        public DelegateCommand ImportCommand => _importCommand ?? (_importCommand = new DelegateCommand(param => Import()));

        private async Task Import()
        {
            IsLoading = true;
            CronJob cronJob = DbContext.CronJobs.FirstOrDefault(x => !x.IsDeleted && x.Name == "DOLE") ?? new CronJob();
            await DOLEHelper.DynaConnectDOLE(cronJob, (dbContext, cronJobId) => false, null);
            IsLoading = false;
        }
    }
}
