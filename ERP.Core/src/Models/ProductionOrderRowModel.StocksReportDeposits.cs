/*
 * Works out the stock and price figures a stocks report shows for one production order row. There
 * is one nullable stock figure for each deposit category: internal, external, quality and
 * subcontractor. Each is computed lazily on first read and then kept. A row whose DepositTypeId
 * names another category reads 0. Otherwise StocksReportGetStock queries the database, netting
 * loaded against unloaded transaction quantities under the report's date, deposit and management
 * or fiscal filters. Orders that are not locked also have pallet quantities subtracted. The
 * setters only take a value when the row's own deposit type matches the category.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Per-category caches, where null means not yet computed; a getter fills its field once,
        /// and assigning null through a matching setter makes the next read query again.
        /// </summary>
        private decimal? _stocksReportInternalDepositsStock;
        private decimal? _stocksReportExternalDepositsStock;
        private decimal? _stocksReportQualityDepositsStock;
        private decimal? _stocksReportSubContractorDepositsStock;

        /// <summary>
        /// Cache for StocksReportPrice, filled on first read.
        /// </summary>
        private decimal? _stocksReportPrice;

        public decimal? StocksReportInternalDepositsStock
        {
            get
            {
                // Only the first read, or a read after the field was reset to null, reaches the
                // database; later reads return the stored value.
                if (_stocksReportInternalDepositsStock == null)
                {
                    // Example: if DepositTypeId is the external type, this yields 0 with no query;
                    // if DepositTypeId is null or 0, the internal stock is queried, narrowed to
                    // DepositId.
                    if (DepositTypeId.IsNullOrZero() == false && DepositTypeId != depositInternalTypeId)
                        _stocksReportInternalDepositsStock = 0;
                    else
                        _stocksReportInternalDepositsStock = StocksReportGetStock(depositInternalTypeId, DepositId);
                }

                return _stocksReportInternalDepositsStock;
            }
            set
            {
                // The value is dropped silently, with no change notification, unless the row has a
                // deposit type equal to the internal one, so rows without a deposit type cannot be
                // edited here.
                if (DepositTypeId.IsNullOrZero() == false && DepositTypeId == depositInternalTypeId)
                {
                    _stocksReportInternalDepositsStock = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same lazy pattern as the internal figure, keyed on the external deposit type.
        /// </summary>
        public decimal? StocksReportExternalDepositsStock
        {
            get
            {
                if (_stocksReportExternalDepositsStock == null)
                {
                    if (DepositTypeId.IsNullOrZero() == false && DepositTypeId != depositExternalTypeId)
                        _stocksReportExternalDepositsStock = 0;
                    else
                        _stocksReportExternalDepositsStock = StocksReportGetStock(depositExternalTypeId, DepositId);
                }

                return _stocksReportExternalDepositsStock;
            }
            set
            {
                if (DepositTypeId.IsNullOrZero() == false && DepositTypeId == depositExternalTypeId)
                {
                    _stocksReportExternalDepositsStock = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same lazy pattern, keyed on the quality deposit type.
        /// </summary>
        public decimal? StocksReportQualityDepositsStock
        {
            get
            {
                if (_stocksReportQualityDepositsStock == null)
                {
                    if (DepositTypeId.IsNullOrZero() == false && DepositTypeId != depositQualityTypeId)
                        _stocksReportQualityDepositsStock = 0;
                    else
                        _stocksReportQualityDepositsStock = StocksReportGetStock(depositQualityTypeId, DepositId);
                }

                return _stocksReportQualityDepositsStock;
            }
            set
            {
                if (DepositTypeId.IsNullOrZero() == false && DepositTypeId == depositQualityTypeId)
                {
                    _stocksReportQualityDepositsStock = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same lazy pattern, keyed on the subcontractor work deposit type.
        /// </summary>
        public decimal? StocksReportSubContractorDepositsStock
        {
            get
            {
                if (_stocksReportSubContractorDepositsStock == null)
                {
                    if (DepositTypeId.IsNullOrZero() == false && DepositTypeId != depositSubcontractorWorkTypeId)
                        _stocksReportSubContractorDepositsStock = 0;
                    else
                        _stocksReportSubContractorDepositsStock = StocksReportGetStock(depositSubcontractorWorkTypeId, DepositId);
                }

                return _stocksReportSubContractorDepositsStock;
            }
            set
            {
                if (DepositTypeId.IsNullOrZero() == false && DepositTypeId == depositSubcontractorWorkTypeId)
                {

                    _stocksReportSubContractorDepositsStock = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Returns loaded minus unloaded quantity for this row's product; a depositTypeId of 0
        /// disables the type filter, and a null or 0 depositId disables the deposit filter.
        /// </summary>
        public decimal StocksReportGetStock(int depositTypeId, int? depositId = null)
        {
            // A row without a saved Id cannot have linked transactions, so 0 is returned without
            // opening a context.
            if (((int?)Entity.Id).IsNullOrZero())
                return 0;
            // Each call opens its own context, so every stock getter that computes does its own
            // database round trips.
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First throws if the row is missing from the database; the row is read without
                // tracking only to check whether its order is locked.
                var ProductionOrderRow = context.ProductionOrderRows.Include("Order").Where(x => x.Id == Entity.Id).AsNoTracking().First();
                // For a locked order, the row set also takes transactions on deliveries of a
                // locked sales order whose production order rows include this row with the same
                // row number.
                if (ProductionOrderRow.Order.IsLocked)
                {
                    var productTransactionRows = context.ProductTransactionRows.Include("ProductTransaction.TransactionType")
                         .Include("ProductTransaction.Deposit")
                         .Include("ProductTransaction.HolderDeposit")
                         .Where(x => !x.IsDeleted && !x.ProductTransaction.IsDeleted && x.ProductId == Entity.ProductId && (x.ProductionOrderRowId == Entity.Id || (x.DeliveryId != null && x.Delivery.SalesOrderRow.Order.IsLocked && x.Delivery.SalesOrderRow.Order.ProductionOrderRows.Any(xx => xx.RowNumber == x.Delivery.SalesOrderRow.RowNumber && xx.Id == Entity.Id))));

                    // The transaction's IssueDate is compared when present, and its DocumentDate
                    // otherwise.
                    if (SituationAtDate != null)
                        productTransactionRows = productTransactionRows.Where(x => (x.ProductTransaction.IssueDate != null ? x.ProductTransaction.IssueDate <= SituationAtDate : x.ProductTransaction.DocumentDate <= SituationAtDate));
                    // A transaction matches if either its holder deposit or its deposit has the
                    // requested type.
                    if (((int?)depositTypeId).IsNullOrZero() == false)
                        productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDeposit.DepositTypeId == depositTypeId || x.ProductTransaction.Deposit != null && x.ProductTransaction.Deposit.DepositTypeId == depositTypeId);
                    if (depositId.IsNullOrZero() == false)
                        productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDepositId == depositId || x.ProductTransaction.Deposit != null && x.ProductTransaction.DepositId == depositId);
                    // IsManagement is checked before IsFiscal; when neither is set, no transaction
                    // type filter applies. In fiscal mode, non-fiscal types still count when a
                    // holder deposit is set and nonzero.
                    if (IsManagement)
                        productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.TransactionType.IsManagementId != transactionTypeNotManaged);
                    else if (IsFiscal)
                        productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.TransactionType.IsFiscalId != transactionTypeNotFiscal || (x.ProductTransaction.TransactionType.IsFiscalId == transactionTypeNotFiscal && x.ProductTransaction.HolderDepositId != null && x.ProductTransaction.HolderDepositId != 0));


                    // The query runs while this loop enumerates it, and each row becomes a model
                    // whose quantities are loaded one by one.
                    var productTransaction = new List<ProductTransactionRowModel>();
                    foreach (var ptransactionRow in productTransactionRows)
                    {
                        var model = new ProductTransactionRowModel(ptransactionRow);
                        // The same mode and deposit filters are passed on, so each model's
                        // quantities cover only the requested deposits.
                        model.LoadLoadedQuantity(true, IsManagement, depositTypeId, depositId);
                        model.LoadUnloadedQuantity(true, IsManagement, depositTypeId, depositId);
                        productTransaction.Add(model);
                    }
                    // Example: loaded 10 and 5 with unloaded 3 gives 12.
                    return (productTransaction.Sum(x => x.LoadedQuantity) - productTransaction.Sum(x => x.UnloadedQuantity));
                }
                else
                {

                    // For an order that is not locked, only transactions linked directly to this
                    // production order row are counted.
                    var productTransactionRows = context.ProductTransactionRows.Include("ProductTransaction.TransactionType")
                         .Include("ProductTransaction.Deposit")
                         .Include("ProductTransaction.HolderDeposit")
                         .Where(x => !x.IsDeleted && !x.ProductTransaction.IsDeleted && x.ProductId == Entity.ProductId && (x.ProductionOrderRowId == Entity.Id));

                    if (SituationAtDate != null)
                        productTransactionRows = productTransactionRows.Where(x => (x.ProductTransaction.IssueDate != null ? x.ProductTransaction.IssueDate <= SituationAtDate : x.ProductTransaction.DocumentDate <= SituationAtDate));
                    if (((int?)depositTypeId).IsNullOrZero() == false)
                        productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDeposit.DepositTypeId == depositTypeId || x.ProductTransaction.Deposit != null && x.ProductTransaction.Deposit.DepositTypeId == depositTypeId);
                    if (depositId.IsNullOrZero() == false)
                        productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDepositId == depositId || x.ProductTransaction.Deposit != null && x.ProductTransaction.DepositId == depositId);
                    if (IsManagement)
                        productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.TransactionType.IsManagementId != transactionTypeNotManaged);
                    else if (IsFiscal)
                        productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.TransactionType.IsFiscalId != transactionTypeNotFiscal || (x.ProductTransaction.TransactionType.IsFiscalId == transactionTypeNotFiscal && x.ProductTransaction.HolderDepositId != null && x.ProductTransaction.HolderDepositId != 0));


                    var productTransaction = new List<ProductTransactionRowModel>();
                    foreach (var ptransactionRow in productTransactionRows)
                    {
                        var model = new ProductTransactionRowModel(ptransactionRow);
                        model.LoadLoadedQuantity(true, IsManagement, depositTypeId, depositId);
                        model.LoadUnloadedQuantity(true, IsManagement, depositTypeId, depositId);
                        productTransaction.Add(model);
                    }
                    var sum = productTransaction.Sum(x => x.LoadedQuantity) - productTransaction.Sum(x => x.UnloadedQuantity);

                    // These pallets belong to this row and product and sit on an outbound
                    // transaction row that is not linked to any production order row, with a
                    // non-deleted pallet link to that outbound row; their quantity is taken off
                    // the stock.
                    var sumPallets = context.Pallets.Include("OutboundProductTransactionRow.ProductTransaction.TransactionType")
                         .Include("DepositLocation.Deposit")
                         .Where(x => x.OutboundProductTransactionRowId != null && x.ProductTransactionRowPallets.Any(xx => xx.ProductTransactionRowId == x.OutboundProductTransactionRowId && !xx.IsDeleted)
                                  && x.OutboundProductTransactionRow.ProductionOrderRowId == null && x.ProductionOrderRowId == Entity.Id
                                  && x.ProductId == Entity.ProductId && !x.IsDeleted);

                    // Unlike the transaction filter above, pallets are dated only by the outbound
                    // transaction's DocumentDate.
                    if (SituationAtDate != null)
                        sumPallets = sumPallets.Where(x => x.OutboundProductTransactionRow.ProductTransaction.DocumentDate <= SituationAtDate);
                    // A pallet's deposit comes from its location, not from its transaction.
                    if (((int?)depositTypeId).IsNullOrZero() == false)
                        sumPallets = sumPallets.Where(x => x.DepositLocation.Deposit.DepositTypeId == depositTypeId);
                    if (depositId.IsNullOrZero() == false)
                        sumPallets = sumPallets.Where(x => x.DepositLocation.DepositId == depositId);

                    // DefaultIfEmpty(0) makes an empty pallet set add 0 to the sum. Example:
                    // transaction net 12 with pallets of 4 gives 8.
                    return (sum - sumPallets.Select(x => x.Quantity).DefaultIfEmpty(0).Sum());

                }

            }

        }


        /// <summary>
        /// Read-only and computed once from ValueTypePrice, taken as 0 when null, times
        /// PriceConversion. Example: 2.5 × 1.2 = 3.0. Nothing here resets the cache, so later price
        /// changes are not reflected.
        /// </summary>
        public decimal? StocksReportPrice
        {
            get
            {
                if (_stocksReportPrice == null)
                {
                    _stocksReportPrice = (ValueTypePrice ?? 0) * PriceConversion;
                }

                return _stocksReportPrice;
            }
        }
    }
}
