/*
 * The tray assembly bulk sender report window actions; it only loads the XAML.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.TrayAssemblyBulkSenderReport
{
    public partial class TrayAssemblyBulkSenderReportWindowActions : UserControl
    {
        public TrayAssemblyBulkSenderReportWindowActions()
        {
            InitializeComponent();
        }
    }
}
