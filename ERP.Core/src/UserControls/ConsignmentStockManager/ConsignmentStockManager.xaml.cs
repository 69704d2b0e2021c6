/*
 * Code-behind for the consignment stock manager screen. It sets a new view model as DataContext
 * before InitializeComponent loads the markup.
 */
using ERP.Core.ViewModels.ConsignmentStockManager;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ConsignmentStockManager
{
    public partial class ConsignmentStockManager : UserControl
    {
        public ConsignmentStockManager()
        {
            DataContext = new ConsignmentStockManagerViewModel();

            InitializeComponent();
        }
    }
}
