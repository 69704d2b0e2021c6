/*
 * Loads only its XAML; it sets no DataContext and holds no logic.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.CronJobs
{
    public partial class CronJobsEditableListActions : UserControl
    {
        public CronJobsEditableListActions() =>
            InitializeComponent();
    }
}
