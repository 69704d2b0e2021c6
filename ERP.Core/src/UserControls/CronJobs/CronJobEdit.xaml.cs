/*
 * Edit form for a cron job, identified by id and tied to the owning editable list view model
 * through a new edit view model.
 */
namespace ERP.Core.UserControls.CronJobs
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.ViewModels;

    public partial class CronJobEdit : DynaUserControl
    {
        public CronJobEdit()
        {
            this.InitializeComponent();
        }

        public CronJobEdit(CronJobsEditableListViewModel editableListViewModel, int cronJobId)
        {
            this.DataContext = new CronJobEditViewModel(editableListViewModel, cronJobId);
            this.InitializeComponent();
        }
    }
}
