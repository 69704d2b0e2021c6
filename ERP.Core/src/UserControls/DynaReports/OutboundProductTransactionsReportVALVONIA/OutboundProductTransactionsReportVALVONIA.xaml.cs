/*
 * Report view for outbound product transactions; it implements DynaUserControl and assigns a fresh
 * view model as data context before building the XAML.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaReports.OutboundProductTransactionsReportVALVONIA
{
    public partial class OutboundProductTransactionsReportVALVONIA : UserControl, DynaUserControl
    {
        public OutboundProductTransactionsReportVALVONIA()
        {
            DataContext = new OutboundProductTransactionsReportVALVONIAViewModel("OTBAR");
            InitializeComponent();
        }
    }
}
