/*
 * Takes a list of document items like those built by ConsignmentStockManagerRowsSelectionViewModel
 * and puts every row of each selected document into the inherited OutboundProductTransactionItems
 * list. Each row's quantity starts at its missing quantity, and the row is then priced through the
 * database row amount calculation. Each row gets OnQuantityEdit as its callback, so a changed
 * quantity re-prices just that row and re-notifies the totals. The six totals have no stored value
 * and are summed from the rows on every read. For that reason NotifyTotals, called after loading,
 * after each edit and on every validation tick, is what keeps the screen current.
 */
using ERP.Core.Interfaces;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Commands;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;
using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Domain;

namespace ERP.Core.ViewModels.ConsignmentStockManager
{
    public class ConsignmentStockManagerQuantityEditViewModel : BaseConsignmentStockManagerStepViewModel
    {
        #region members

        /// <summary>
        /// Sum of RowAmount over the loaded rows, and an empty list gives 0. The empty setter means
        /// an assignment has no effect: the value only changes through the rows and reaches the
        /// view only when NotifyTotals raises the change. Example: rows of 10 and 5.5 read as 15.5.
        /// </summary>
        public decimal? Amount
        {
            get
            {
                return OutboundProductTransactionItems.Select(x => x.RowAmount).DefaultIfEmpty(0).Sum();
            }
            set
            {

            }
        }

        /// <summary>
        /// Sums the TotalDiscountedAmount values that the row amount calculation copied into each
        /// row's DiscountAmount.
        /// </summary>
        public decimal? DiscountAmount
        {
            get
            {
                return OutboundProductTransactionItems.Select(x => x.DiscountAmount).DefaultIfEmpty(0).Sum();
            }
            set
            {

            }
        }

        public decimal? NetAmountWithoutVat
        {
            get
            {
                return OutboundProductTransactionItems.Select(x => x.NetAmountWithoutVat).DefaultIfEmpty(0).Sum();
            }
            set
            {

            }
        }

        public decimal? NetAmountWithVat
        {
            get
            {
                return OutboundProductTransactionItems.Select(x => x.NetAmountWithVat).DefaultIfEmpty(0).Sum();
            }
            set
            {

            }
        }

        public decimal? VatAmount
        {
            get
            {
                return OutboundProductTransactionItems.Select(x => x.VatAmount).DefaultIfEmpty(0).Sum();
            }
            set
            {

            }
        }

        /// <summary>
        /// Total quantity to invoice. It is summed from each row's SelectedQuantity, which
        /// LoadOutbounds sets to the row's MissingQuantity and which then follows the user's edits.
        /// </summary>
        public decimal? InvoiceQuantity
        {
            get
            {
                return OutboundProductTransactionItems.Select(x => x.SelectedQuantity).DefaultIfEmpty(0).Sum();
            }
            set
            {

            }
        }
        #endregion members

        #region constructors

        /// <summary>
        /// The export view model is given the inherited list that LoadOutbounds fills, not the
        /// incoming document list, so it sees the priced rows. LoadOutbounds is started without
        /// being awaited. It clears the list and sets IsLoading before its first await, so the
        /// constructor returns with the view already loading and the rows arrive later.
        /// </summary>
        public ConsignmentStockManagerQuantityEditViewModel(ObservableCollection<ConsignmentStockOutboundProductTransactionRowItem> outboundProductTransactionItems)
        {
            BaseViewExportViewModel = new ConsignmentStockOutboundProductTransactionRowsViewExportViewModel(OutboundProductTransactionItems);
            LoadOutbounds(outboundProductTransactionItems);
        }
        #endregion constructors

        #region methods
        /// <summary>
        /// Re-raises the six totals on every tick before the base handling, so the view re-reads
        /// the sums even when no other refresh was raised.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            NotifyTotals();
            return base.OnValidationTickElapsed();
        }
        /// <summary>
		/// Loads the rows of the selected documents and calculates their amounts.
		/// </summary>
		public async Task LoadOutbounds(ObservableCollection<ConsignmentStockOutboundProductTransactionRowItem> outboundProductTransactionItems)
        {
            // A call made while a load is running is dropped, not queued, so the rows of the
            // running load stand.
            if (IsLoading)
            {
                return;
            }
            // A token still set here is left over from a load that did not finish normally,
            // because the catch below does not reset it. That source is cancelled, disposed and
            // cleared before a new token is taken.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            // The selection and the list are emptied first, so no row from an earlier set stays
            // visible while the new one is built.
            SelectedOutboundProductTransactionItem = null;
            OutboundProductTransactionItems.Clear();
            Dispatcher.CurrentDispatcher.Invoke(
            new Action(() =>
            {
                IsLoading = true;
            })
            );
            await Task.Delay(200);
            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Only documents flagged IsSelected contribute, and each adds all of its
                    // TemporaryRows, so a selected document with no rows adds nothing. Rows are
                    // handled one at a time, in document order, with awaited queries for each.
                    foreach (var outboundProductTransactionItem in outboundProductTransactionItems.Where(x => x.IsSelected).SelectMany(x => x.TemporaryRows))
                    {
                        // The quantity to invoice starts at the full missing quantity. The row is
                        // added to the list before it is priced, so if a later step throws, the
                        // catch clears it along with the rest.
                        outboundProductTransactionItem.SelectedQuantity = outboundProductTransactionItem.MissingQuantity;
                        OutboundProductTransactionItems.Add(outboundProductTransactionItem);
                        PaymentMethod paymentMethod = await dbContext.PaymentMethods.Where(x => x.Id == outboundProductTransactionItem.OutboundProductTransactionItem.PaymentMethodId).FirstOrDefaultAsync();
                        // A payment method that is not found gives zero payment discounts instead
                        // of stopping the load.
                        decimal paymentMethodDiscount1 = paymentMethod?.Discount1 ?? 0;
                        decimal paymentMethodDiscount2 = paymentMethod?.Discount2 ?? 0;
                        // First throws when the transaction type does not exist; the catch below
                        // then stops the whole load and removes the rows added so far.
                        bool isAdvanceInvoice = await dbContext.TransactionTypes
                            .Where(x => x.Id == outboundProductTransactionItem.OutboundProductTransactionItem.TransactionTypeId)
                            .Select(x => x.IsAdvanceInvoiceDocument)
                            .FirstAsync();
                        // The setting is read again for every row and is passed to the calculation
                        // together with the advance invoice flag.
                        bool isAdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit");
                        // Prices the row for its SelectedQuantity using the row's two discounts
                        // and manual discount, the document's two discounts, the payment method's
                        // two discounts, the VAT code and the Conai data. It is called on the
                        // DbContext member, not on the local dbContext opened above.
                        // OnQuantityEdit passes the same arguments, so both paths give equal
                        // amounts for equal inputs.
                        var rowAmountCalculation = await DbContext.GetProductTransactionRowAmountAsync(outboundProductTransactionItem.Id,
                                                                                            outboundProductTransactionItem.SelectedQuantity,
                                                                                            outboundProductTransactionItem.InvoiceValuePerUnit,
                                                                                            0,
                                                                                            outboundProductTransactionItem.Discount1,
                                                                                            outboundProductTransactionItem.Discount2,
                                                                                            outboundProductTransactionItem.ManualDiscountAmount,
                                                                                            outboundProductTransactionItem.OutboundProductTransactionItem.Discount1,
                                                                                            outboundProductTransactionItem.OutboundProductTransactionItem.Discount2,
                                                                                            paymentMethodDiscount1,
                                                                                            paymentMethodDiscount2,
                                                                                            outboundProductTransactionItem.VatId,
                                                                                            outboundProductTransactionItem.ConaiId,
                                                                                            outboundProductTransactionItem.ConaiWeight,
                                                                                            outboundProductTransactionItem.ConaiPriceDate,
                                                                                            isAdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit,
                                                                                            isAdvanceInvoice);
                        // These five values are what the Amount, DiscountAmount,
                        // NetAmountWithoutVat, NetAmountWithVat and VatAmount totals sum.
                        outboundProductTransactionItem.DiscountAmount = rowAmountCalculation.TotalDiscountedAmount;
                        outboundProductTransactionItem.NetAmountWithoutVat = rowAmountCalculation.NetAmountWithoutVat;
                        outboundProductTransactionItem.NetAmountWithVat = rowAmountCalculation.NetAmountWithVat;
                        outboundProductTransactionItem.VatAmount = rowAmountCalculation.VatAmount;
                        outboundProductTransactionItem.RowAmount = rowAmountCalculation.RowAmount;
                        // From here on, an edit to this row is re-priced through OnQuantityEdit.
                        outboundProductTransactionItem.OnQuantityEdit = OnQuantityEdit;
                    }
                }
                // Clearing the token marks the load as finished, so the next LoadOutbounds does
                // not cancel and dispose this source.
                _currentCancellationToken = CancellationToken.None;
                Dispatcher.CurrentDispatcher.Invoke(
                new Action(() =>
                {
                    IsLoading = false;
                    // Bindings are told about the list and the totals only once, after every row
                    // has been priced.
                    NotifyPropertyChanged(nameof(OutboundProductTransactionItems));
                    NotifyTotals();
                })
                );
            }
            catch (Exception ex)
            {
                // On failure the rows added so far are removed from the list, the totals are
                // refreshed and the error is shown, so no partial set is left to invoice.
                Dispatcher.CurrentDispatcher.Invoke(
                new Action(() =>
                {
                    IsLoading = false;
                    OutboundProductTransactionItems.Clear();
                    NotifyPropertyChanged(nameof(OutboundProductTransactionItems));
                    NotifyTotals();
                    // Only the exception message is shown as an error notification. The token is
                    // left set, so the next load cancels and disposes this source before it
                    // starts.
                    NotificationAlertManager.Send(ex.Message, string.Empty, NotificationType.Error, "");
                })
                );
            }
        }

        /// <summary>
        /// Re-prices one row after its quantity was edited. It uses the same lookups and arguments
        /// as LoadOutbounds but runs synchronously on the calling thread. Any exception is
        /// swallowed: if a lookup or the calculation fails, the row keeps its previous amounts and
        /// the totals are not re-notified. The next validation tick still re-raises them.
        /// </summary>
        public void OnQuantityEdit(ConsignmentStockOutboundProductTransactionRowItem outboundProductTransactionItem)
        {
            try
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    PaymentMethod paymentMethod = dbContext.PaymentMethods.Where(x => x.Id == outboundProductTransactionItem.OutboundProductTransactionItem.PaymentMethodId).FirstOrDefault();
                    decimal paymentMethodDiscount1 = paymentMethod?.Discount1 ?? 0;
                    decimal paymentMethodDiscount2 = paymentMethod?.Discount2 ?? 0;
                    // First throws when the transaction type does not exist, and the empty catch
                    // below turns that into no re-pricing at all.
                    bool isAdvanceInvoice = dbContext.TransactionTypes
                        .Where(x => x.Id == outboundProductTransactionItem.OutboundProductTransactionItem.TransactionTypeId)
                        .Select(x => x.IsAdvanceInvoiceDocument)
                        .First();
                    bool isAdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit");
                    var rowAmountCalculation = DbContext.GetProductTransactionRowAmount(outboundProductTransactionItem.Id,
                                                                                        outboundProductTransactionItem.SelectedQuantity,
                                                                                        outboundProductTransactionItem.InvoiceValuePerUnit,
                                                                                        0,
                                                                                        outboundProductTransactionItem.Discount1,
                                                                                        outboundProductTransactionItem.Discount2, 
                                                                                        outboundProductTransactionItem.ManualDiscountAmount,
                                                                                        outboundProductTransactionItem.OutboundProductTransactionItem.Discount1,
                                                                                        outboundProductTransactionItem.OutboundProductTransactionItem.Discount2,
                                                                                        paymentMethodDiscount1,
                                                                                        paymentMethodDiscount2,
                                                                                        outboundProductTransactionItem.VatId,
                                                                                        outboundProductTransactionItem.ConaiId,
                                                                                        outboundProductTransactionItem.ConaiWeight,
                                                                                        outboundProductTransactionItem.ConaiPriceDate,
                                                                                        isAdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit,
                                                                                        isAdvanceInvoice);
                    outboundProductTransactionItem.DiscountAmount = rowAmountCalculation.TotalDiscountedAmount;
                    outboundProductTransactionItem.NetAmountWithoutVat = rowAmountCalculation.NetAmountWithoutVat;
                    outboundProductTransactionItem.NetAmountWithVat = rowAmountCalculation.NetAmountWithVat;
                    outboundProductTransactionItem.VatAmount = rowAmountCalculation.VatAmount;
                    outboundProductTransactionItem.RowAmount = rowAmountCalculation.RowAmount;
                }
                Dispatcher.CurrentDispatcher.Invoke(
                    new Action(() =>
                    {
                        NotifyTotals();
                    })
                );
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Raises change notifications for the six derived totals. Because they have no backing
        /// fields, this is how the view learns that the sums moved.
        /// </summary>
        public void NotifyTotals()
        {
            NotifyPropertyChanged(nameof(InvoiceQuantity));
            NotifyPropertyChanged(nameof(DiscountAmount));
            NotifyPropertyChanged(nameof(NetAmountWithoutVat));
            NotifyPropertyChanged(nameof(NetAmountWithVat));
            NotifyPropertyChanged(nameof(VatAmount));
            NotifyPropertyChanged(nameof(Amount));
        }
        #endregion methods
    }
}
