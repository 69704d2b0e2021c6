/*
 * Delete dialog view model for a cron job user. After the base delete it re-runs the source list's
 * filter, skipping that when no source list is set.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CronJobUserDeleteViewModel : BaseDeleteViewModel<CronJobUserModel, CronJobUser>
    {
        public CronJobUserDeleteViewModel(CronJobUserModel model) : base(model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel?.Filter();
        }
    }
}
