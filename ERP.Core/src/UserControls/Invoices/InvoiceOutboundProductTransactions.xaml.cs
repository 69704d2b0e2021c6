namespace ERP.Core.UserControls.Invoices
{
    public partial class InvoiceOutboundProductTransactions
    {
        //Constructors ──────────────────────────────────────────────────────────────
        public InvoiceOutboundProductTransactions() => InitializeComponent();
    }
}
