/*
 * Only loads the XAML for the pallet movements report list and leaves the data context for the
 * host or markup to supply.
 */
using ERP.Core.Interfaces;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PalletMovementsReports.DynamicLists
{
    public partial class PalletMovementsReportDynamicList : UserControl, DynaUserControl
    {
        public PalletMovementsReportDynamicList()
        {
            InitializeComponent();
        }
    }
}
