/*
 * Only loads the XAML for a pallet movement details report list. No data context is assigned here,
 * so it comes from the host element or the markup.
 */
using ERP.Core.ViewModels.PalletMovements;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PalletMovementsReports.DynamicLists
{
    /// <summary>
    /// Interaction logic for PalletMovementDetailsReportDynamicList.xaml
    /// </summary>
    public partial class PalletMovementDetailsReportDynamicList : UserControl, DynaUserControl
    {
        public PalletMovementDetailsReportDynamicList()
        {
            InitializeComponent();
        }
    }
}
