/*
 * Filter panel for the invoices view: the parameterless constructor only loads the XAML, while the
 * other wraps a shared filter view model in an invoice-specific one used as DataContext.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Invoices;
using ERP.Database.Views;

namespace ERP.Core.UserControls.Invoices
{
    public partial class InvoicesViewAdvancedFilter
    {
        //Constructors ──────────────────────────────────────────────────────────────
        public InvoicesViewAdvancedFilter() => InitializeComponent();

        public InvoicesViewAdvancedFilter(BaseViewFilterViewModel<InvoiceItem> filterViewModel)
        {
            DataContext = new InvoicesViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
