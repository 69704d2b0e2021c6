/*
 * Recalculator panel for distance transport costs. It creates its own
 * DistanceTransportCostsRecalculatorViewModel with no arguments and binds to it.
 */
using ERP.Core.ViewModels.DistanceTransportCosts;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DistanceTransportCosts
{
    /// <summary>
    /// Interaction logic for DistanceTransportCostsRecalculator.xaml
    /// </summary>
    public partial class DistanceTransportCostsRecalculator : UserControl
    {
        public DistanceTransportCostsRecalculator()
        {
            DataContext = new DistanceTransportCostsRecalculatorViewModel();
            InitializeComponent();
        }
    }
}
