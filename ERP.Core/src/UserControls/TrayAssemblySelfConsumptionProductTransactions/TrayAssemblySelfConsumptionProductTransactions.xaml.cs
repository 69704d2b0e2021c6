/*
 * WPF control that creates a new view model for each instance and assigns it as DataContext before
 * its XAML loads.
 */
using ERP.Core.ViewModels.TrayAssemblySelfConsumptionProductTransactions;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TrayAssemblySelfConsumptionProductTransactions
{
    public partial class TrayAssemblySelfConsumptionProductTransactions : UserControl
    {
        public TrayAssemblySelfConsumptionProductTransactions()
        {
            DataContext = new TrayAssemblySelfConsumptionProductTransactionsViewModel();
            InitializeComponent();
        }
    }
}
