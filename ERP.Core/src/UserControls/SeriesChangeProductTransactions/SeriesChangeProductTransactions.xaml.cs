/*
 * WPF control that creates a new view model for each instance and sets it as DataContext before
 * InitializeComponent.
 */
using ERP.Core.ViewModels.SeriesChangeProductTransactions;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SeriesChangeProductTransactions
{
    public partial class SeriesChangeProductTransactions : UserControl
    {
        public SeriesChangeProductTransactions()
        {
            DataContext = new SeriesChangeProductTransactionsViewModel();
            InitializeComponent();
        }
    }
}
