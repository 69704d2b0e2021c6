/*
 * Editable list of cron jobs that creates its own list view model, passing true to its
 * constructor.
 */
namespace ERP.Core.UserControls.CronJobs
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels;

    public partial class CronJobsEditableList : DynaUserControl
    {
        public CronJobsEditableList()
        {
            this.DataContext = new CronJobsEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
