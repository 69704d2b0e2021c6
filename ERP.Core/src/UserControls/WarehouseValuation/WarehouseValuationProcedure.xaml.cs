/*
 * Code-behind that gives each instance a new warehouse valuation procedure view model as
 * DataContext, set before loading the XAML.
 */
using ERP.Core.ViewModels.WarehouseValuation;
using System.Windows.Controls;

namespace ERP.Core.UserControls.WarehouseValuation
{
    /// <summary>
    /// Interaction logic for WarehouseValuationProcedure.xaml
    /// </summary>
    public partial class WarehouseValuationProcedure : UserControl
    {
        public WarehouseValuationProcedure()
        {
            DataContext = new WarehouseValuationProcedureViewModel();
            InitializeComponent();
        }
    }
}
