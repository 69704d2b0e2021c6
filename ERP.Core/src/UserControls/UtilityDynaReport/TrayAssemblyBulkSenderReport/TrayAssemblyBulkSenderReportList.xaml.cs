/*
 * The tray assembly bulk sender report list; it only loads the XAML.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.TrayAssemblyBulkSenderReport
{
    public partial class TrayAssemblyBulkSenderReportList : UserControl
    {
        public TrayAssemblyBulkSenderReportList()
        {
            InitializeComponent();
        }
    }
}
