using ERP.Core.ViewModels.TrayAssemblyBulkSenderReport;
using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.TrayAssemblyBulkSenderReport
{
    /// <summary>
    /// Filter of the tray assembly bulk sender: the documents still to send to the tray assembler.
    /// </summary>
    public partial class TrayAssemblyBulkSenderReport : UserControl, DynaUserControl
    {
        public TrayAssemblyBulkSenderReport()
        {
            DataContext = new TrayAssemblyBulkSenderReportViewModel();

            InitializeComponent();
        }
    }
}
