/*
 * List control whose code-behind only loads its XAML markup and assigns no view model or
 * DataContext.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.TrayAssemblySelfConsumptionProductTransactions
{
    public partial class TrayAssemblySelfConsumptionProductTransactionsList : UserControl
    {
        public TrayAssemblySelfConsumptionProductTransactionsList()
        {
            InitializeComponent();
        }
    }
}
