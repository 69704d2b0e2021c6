namespace ERP.Core.UserControls.Invoices
{
    public partial class InvoiceOutboundProductTransactionRows
    {
        //Constructors ──────────────────────────────────────────────────────────────
        public InvoiceOutboundProductTransactionRows() => InitializeComponent();
    }
}
