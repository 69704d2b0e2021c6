using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.CronJobUsers;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit form of a scheduled job, with the users its outcome is notified to.
    /// </summary>
    public class CronJobEditViewModel : BaseEditViewModel<CronJobModel, CronJob>
    {
        private UserControl _cronJobUsersInnerEditableList;

        public CronJobEditViewModel(IEditableListViewModel<CronJobModel, CronJob> editableListViewModel, int cronJobId)
            : base(editableListViewModel, cronJobId)
        {
            Model = new CronJobModel(cronJobId, DbContext);
            InitializeViewModel();
        }

        public UserControl CronJobUsersInnerEditableList => _cronJobUsersInnerEditableList ?? (_cronJobUsersInnerEditableList = new CronJobUsersInnerEditableList(Model.Entity.CronJobUsers, DbContext, Model.Entity));

        public override Task<bool> SaveAsync() => Task.FromResult(Save(this, Model, SourceEditableListViewModel));

        /// <summary>
        /// Saves the job in the form's context; on success the list it was opened from, if any, is reloaded. The outcome is
        /// told in the form's window.
        /// </summary>
        internal static bool Save(Base.BaseViewModel viewModel, CronJobModel model, IEditableListViewModel<CronJobModel, CronJob> editableListViewModel)
        {
            bool isSaved = model.Save(viewModel.DbContext) != null;
            if (isSaved)
                editableListViewModel?.Filter();

            viewModel.Window.Dispatcher.Invoke(() => viewModel.Window.Enqueue(isSaved
                ? App.Resources.GetByKey("Default.Messages.Save.Label")
                : App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return isSaved;
        }
    }
}
