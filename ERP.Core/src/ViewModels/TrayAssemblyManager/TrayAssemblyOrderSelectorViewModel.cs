/*
 * Lets the user split one outbound transaction row across the production order rows that still
 * hold stock of its product. The constructor starts loading those order rows. Each one becomes a
 * TrayAssemblyOrder whose quantity changes refresh the SelectedQuantity total, and that total
 * enables the confirm command. Confirming builds one new row for each order with a positive
 * quantity, copying the transaction, product and descriptions of the source row, and then closes
 * the window. The caller reads GeneratedProductTransactionRows afterwards.
 */
namespace ERP.Core.ViewModels.TrayAssemblyManager
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading.Tasks;
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;
    using ERP.Database.Views;
    using ERP.Domain;
    using ERP.Domain.Components;

    /// <summary>
    /// Splits an outbound row over the orders that hold stock of its product: the user sets the
    /// quantity taken from each order, and confirming makes one outbound row per order.
    /// </summary>
    public class TrayAssemblyOrderSelectorViewModel : BaseViewModel
    {
        /// <summary>
        /// The row being split: only read, for its product, transaction, customer and descriptions.
        /// </summary>
        private readonly ProductTransactionRow _productTransactionRow;

        public ObservableCollection<TrayAssemblyOrder> Orders { get; } = new ObservableCollection<TrayAssemblyOrder>();

        /// <summary>
        /// The rows made on confirm; empty when the window is closed without confirming.
        /// </summary>
        public List<DynaOutboundProductTransactionRowModel> GeneratedProductTransactionRows { get; } = new List<DynaOutboundProductTransactionRowModel>();

        /// <summary>
        /// Recomputed on every read and announced through each order's UpdateProperties callback.
        /// For example, orders with 3 and 2 selected give 5.
        /// </summary>
        public decimal SelectedQuantity => Orders.Sum(x => x.SelectedQuantity);

        private DelegateCommand _confirmCommand;
        /// <summary>
        /// Confirm is enabled only when at least some quantity has been chosen.
        /// </summary>
        public DelegateCommand ConfirmCommand => _confirmCommand ??= new DelegateCommand(param => Confirm(), param => SelectedQuantity > 0);

        public TrayAssemblyOrderSelectorViewModel(ProductTransactionRow productTransactionRow) : base(true)
        {
            _productTransactionRow = productTransactionRow;
            // The load is started without awaiting it, so Orders fills after the constructor
            // returns.
            _ = LoadOrders();
        }

        private async Task LoadOrders()
        {
            int productId = _productTransactionRow.ProductId;
            // The customer comes from the loaded transaction when there is one, otherwise from the
            // database by ProductTransactionId. A transaction with no customer, or none found,
            // gives 0.
            int outboundCustomerId = _productTransactionRow.ProductTransaction?.CustomerId
                ?? await DbContext.ProductTransactions.Where(x => x.Id == _productTransactionRow.ProductTransactionId).Select(x => x.CustomerId ?? 0).FirstOrDefaultAsync();
            // The generic customer is looked up by the code held in app settings, among
            // non-deleted customers only; if none matches, FirstOrDefaultAsync gives 0. Both ids
            // are passed to every order.
            string genericCustomerCode = AppSettings.GetValue<string>("ManufacturingInformations.CodiceClienteGenerico");
            int genericCustomerId = await DbContext.Customers.Where(x => x.Code == genericCustomerCode && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();

            List<LiteOrderRowItem> orderRows;
            // A separate views context is used and disposed right after the query; the results are
            // untracked and fully materialized before disposal, so they stay usable.
            using (var viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                // Keeps only rows of the same product that have stock above zero and whose
                // production order row is not closed; a null closed flag counts as open.
                orderRows = await viewsDbContext.LiteOrderRowsEditableList.AsNoTracking()
                    .Where(x => x.ProductId == productId && x.CurrentStock > 0 && x.ProductionOrderRowIsClosed != true)
                    .ToListAsync();
            }

            // Select is deferred, so the order objects are created once, when the sorted loop
            // below enumerates them.
            var orders = orderRows.Select(x => new TrayAssemblyOrder
            {
                OrderRow = x,
                OutboundCustomerId = outboundCustomerId,
                GenericCustomerId = genericCustomerId,
                UpdateProperties = () => NotifyPropertyChanged(nameof(SelectedQuantity))
            });
            // Sorted by Type first, then by oldest order date.
            foreach (var order in orders.OrderBy(x => x.Type).ThenBy(x => x.OrderRow.OrderDate))
            {
                Orders.Add(order);
            }
        }

        private void Confirm()
        {
            // Cleared so that confirming a second time does not add rows twice.
            GeneratedProductTransactionRows.Clear();
            // Orders left at zero are skipped, so only orders with a quantity produce rows.
            foreach (var order in Orders.Where(x => x.SelectedQuantity > 0))
            {
                // Each new row links to its chosen production order row, takes that order's
                // selected quantity as MainQuantity and copies the order's IsClosed flag.
                var row = new ProductTransactionRow
                {
                    ProductTransactionId = _productTransactionRow.ProductTransactionId,
                    ProductId = _productTransactionRow.ProductId,
                    Description1 = _productTransactionRow.Description1,
                    Description2 = _productTransactionRow.Description2,
                    Description3 = _productTransactionRow.Description3,
                    ProductionOrderRowId = order.OrderRow.ProductionOrderRowId,
                    MainQuantity = order.SelectedQuantity,
                    IsClosed = order.IsClosed
                };
                GeneratedProductTransactionRows.Add(new DynaOutboundProductTransactionRowModel(row));
            }
            ((System.Windows.Window)Window)?.Close();
        }
    }
}
