using System.Windows.Controls;

namespace ERP.Core.UserControls.InvoicePaymentsCheckReport
{
    /// <summary>
    /// The invoice payments check's action: marks every selected payment as paid.
    /// </summary>
    public partial class InvoicePaymentsCheckReportActions : UserControl
    {
        public InvoicePaymentsCheckReportActions()
        {
            InitializeComponent();
        }
    }
}
