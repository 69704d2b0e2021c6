using ERP.Core.ViewModels.CronJobs;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CronJobs
{
    public partial class RecalculateTransactionsUdc : UserControl
    {
        public RecalculateTransactionsUdc()
        {
            InitializeComponent();
            // Here DataContext is set after InitializeComponent, with the view model's timer started.
            DataContext = new RecalculateTransactionsUdcViewModel(shouldStartTimer: true);
        }
    }
}
