/*
 * Loads a WPF user control's layout from its XAML. The code-behind sets no data context and
 * handles no events.
 */
using System.Windows;
using System.Windows.Controls;


namespace ERP.Core.UserControls.DynaReports.AdvanceInvoiceDivertsReport
{
    /// <summary>
    /// Interaction logic for AdvanceInvoiceDivertsReportSelectableActions.xaml
    /// </summary>
    public partial class AdvanceInvoiceDivertsReportSelectableActions : UserControl
    {
        public AdvanceInvoiceDivertsReportSelectableActions()
        {
            InitializeComponent();
        }
    }
}
