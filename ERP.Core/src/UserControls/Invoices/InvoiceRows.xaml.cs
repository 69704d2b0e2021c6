namespace ERP.Core.UserControls.Invoices
{
    public partial class InvoiceRows
    {
        //Constructors ──────────────────────────────────────────────────────────────
        public InvoiceRows() => InitializeComponent();
    }
}
