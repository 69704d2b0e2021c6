/*
 * Options panel for the row checks report's Crystal output; it only loads its XAML and sets no
 * DataContext, so it inherits one from its parent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.TripProductTransactionRowChecks
{
    /// <summary>
    /// Interaction logic for TripProductTransactionRowChecksCrystalOptions.xaml
    /// </summary>
    public partial class TripProductTransactionRowChecksCrystalOptions : UserControl
    {
        public TripProductTransactionRowChecksCrystalOptions()
        {
            InitializeComponent();
        }
    }
}
