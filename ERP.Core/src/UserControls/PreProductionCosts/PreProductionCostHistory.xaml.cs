/*
 * History view for pre-production costs that sets no DataContext, so its bindings use whatever its
 * parent supplies.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PreProductionCosts
{
    /// <summary>
    /// Interaction logic for PreProductionCostsHistory.xaml
    /// </summary>
    public partial class PreProductionCostsHistory : UserControl
    {
        public PreProductionCostsHistory()
        {
            InitializeComponent();
        }

    }
}
