/*
 * Displays details of a production cost; three constructors accept fixed, variable or amortization
 * costs, and each hands its argument to ProductionCostInfosViewModel before loading the XAML.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsInfos;

namespace ERP.Core.UserControls.DynaEstimates.CostsInfos
{
    /// <summary>
    /// Interaction logic for ProductionCostInfos.xaml
    /// </summary>
    public partial class ProductionCostInfos : UserControl
    {
        /// <summary>
        /// The overload is chosen from the argument's compile-time type, so a caller must hold one
        /// of these three concrete cost types.
        /// </summary>
        public ProductionCostInfos(FixProductionCost baseProductionCost)
        {
            DataContext = new ProductionCostInfosViewModel(baseProductionCost);
            InitializeComponent();
        }
        public ProductionCostInfos(VariableProductionCost baseProductionCost)
        {
            DataContext = new ProductionCostInfosViewModel(baseProductionCost);
            InitializeComponent();
        }
        public ProductionCostInfos(AmortizationProductionCost baseProductionCost)
        {
            DataContext = new ProductionCostInfosViewModel(baseProductionCost);
            InitializeComponent();
        }
    }
}
