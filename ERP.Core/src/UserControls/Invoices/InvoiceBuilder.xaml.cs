/*
 * Creates the invoice editor control, setting its DataContext to a view model built from the
 * invoice id before the XAML loads.
 */
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Invoices
{
    public partial class InvoiceBuilder
    {
        //Constructors ──────────────────────────────────────────────────────────────
        public InvoiceBuilder(int invoiceId = 0)
        {
            DataContext = new InvoiceBuilderViewModel(invoiceId);
            InitializeComponent();
        }
    }
}
