/*
 * Loads every outbound product transaction row of the invoice's customer that is not yet in an
 * invoice. It reads from the views database through its own short-lived context. Rows come ordered
 * by transaction, then by row number, and replace the contents of a collection that lives as long
 * as the view model.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using ERP.Domain;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Invoices
{
    /// <summary>
    /// The outbound rows of the invoice's customer not yet in an invoice, from which the invoice
    /// builder takes its rows.
    /// </summary>
    public class InvoiceOutboundManagerViewModel : BaseViewModel
    {
        private readonly InvoiceBuilderViewModel _invoiceBuilderViewModel;

        public int? VatId { get; set; }

        public bool IsFirstSelectedOutBound { get; set; } = true;

        public ObservableCollection<OutboundProductTransactionRowItem> OutboundProductTransactionRowItems { get; } = new ObservableCollection<OutboundProductTransactionRowItem>();

        public InvoiceOutboundManagerViewModel(InvoiceBuilderViewModel invoiceBuilderViewModel) : base(true)
        {
            _invoiceBuilderViewModel = invoiceBuilderViewModel;
        }

        public async Task LoadOutbounds()
        {
            // The customer is read from the builder's model when loading starts. If the invoice's
            // customer changes, another call is needed to show that customer's rows.
            int customerId = _invoiceBuilderViewModel.Model.Entity.CustomerId;
            using (var viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                var rows = await viewsDbContext.OutboundProductTransactionRowsEditableList
                    .Include(x => x.OutboundProductTransactionItem)
                    .Where(x => !x.IsInInvoice && x.OutboundProductTransactionItem.CustomerId == customerId)
                    .OrderBy(x => x.ProductTransactionId).ThenBy(x => x.RowNumber)
                    .ToListAsync();

                // The collection is cleared only after the query returns, so the old rows stay
                // visible while it runs.
                OutboundProductTransactionRowItems.Clear();
                foreach (var row in rows)
                {
                    OutboundProductTransactionRowItems.Add(row);
                }
            }
        }
    }
}
