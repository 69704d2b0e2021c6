/*
 * Only loads the XAML for the action area of the pallet movements report window, and its data
 * context comes from the enclosing element.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PalletMovementsReports.Filters
{
    /// <summary>
    /// Interaction logic for PalletMovementsReportWindowActions.xaml
    /// </summary>
    public partial class PalletMovementsReportWindowActions : UserControl
    {
        public PalletMovementsReportWindowActions()
        {
            InitializeComponent();
        }
    }
}
