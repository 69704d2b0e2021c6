/*
 * Add form for a cron job. It is either built bare or bound to a CronJobAddViewModel over the jobs
 * list view model and the new model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CronJobs
{
    public partial class CronJobAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use the inherited one.
        /// </summary>
        public CronJobAdd() =>
            InitializeComponent();

        public CronJobAdd(CronJobsEditableListViewModel editableListViewModel, CronJobModel model)
        {
            DataContext = new CronJobAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
