using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Invoices
{
    /// <summary>
    /// The outbound rows of the invoice's customer not yet in an invoice, from which the invoice
    /// builder takes its rows. The rows of one invoice share one VAT: the first row picked sets
    /// it, and the builder clears it when its last row is removed.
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
            int customerId = _invoiceBuilderViewModel.Model.Entity.CustomerId;
            using (var viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                var rows = await viewsDbContext.OutboundProductTransactionRowsEditableList
                    .Include(x => x.OutboundProductTransactionItem)
                    .Where(x => !x.IsInInvoice && x.OutboundProductTransactionItem.CustomerId == customerId)
                    .OrderBy(x => x.ProductTransactionId).ThenBy(x => x.RowNumber)
                    .ToListAsync();

                OutboundProductTransactionRowItems.Clear();
                foreach (var row in rows)
                {
                    OutboundProductTransactionRowItems.Add(row);
                }
            }
        }

        /// <summary>
        /// Hands the row to the invoice builder when its VAT is the invoice's.
        /// </summary>
        public void AddToInvoice(OutboundProductTransactionRowItem outboundProductTransactionRowItem)
        {
            if (!IsFirstSelectedOutBound && outboundProductTransactionRowItem.VatId != VatId)
            {
                NotificationAlertManager.Send(string.Empty, App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.Vat.Label"), Notification.Wpf.NotificationType.Error);
                return;
            }

            VatId = outboundProductTransactionRowItem.VatId;
            IsFirstSelectedOutBound = false;
            _invoiceBuilderViewModel.AddInvoiceRow(outboundProductTransactionRowItem);
        }
    }
}
