/*
 * Works out stock quantities and stock value for one production order row, loads its printable
 * attachments, and creates transfer deliveries for its bill-of-materials components. The opening
 * balance (StartingStockValueExistence) and the cached movement list (ProductTransactionRowModels)
 * both start from the same set of candidate movement rows. They then split them by date: the
 * opening balance takes movements strictly before SituationFromDate, and the list takes movements
 * from that date up to SituationAtDate. CurrentStockValueExistence adds the two together, and
 * CurrentStockValue multiplies that quantity by a sales order price. CheckForTransferDelivery
 * builds a delivery and calls UpdateTransferDeliveryQuantity, which sizes it from the routing
 * in/out ratios.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MongoDB.Bson;
using System.Windows;
using ERP.Domain.Components;
using ERP.Domain.Utilities.Pdf;

namespace ERP.Core.Models
{
    public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Not cached: every read opens a new context and queries the database again, once for the
        /// IDs and then once per candidate row.
        /// </summary>
        public decimal StartingStockValueExistence
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (SituationFromDate.HasValue)
                    {
                        // Opening balance is the net loaded minus unloaded quantity of this row's
                        // own movements dated strictly before SituationFromDate. Delivery-linked
                        // movements on a locked sales order are included as well. Without a from date the balance is 0.
                        var productTransactionRowIds = context.ProductTransactionRows.Where(x => !x.IsDeleted
                            && !x.ProductTransaction.IsDeleted
                            && x.ProductId == Entity.ProductId
                            && (x.ProductionOrderRowId == Entity.Id || (x.DeliveryId != null && x.Delivery.SalesOrderRow.Order.IsLocked &&  x.Delivery.SalesOrderRow.Order.ProductionOrderRows.Any(xx => xx.RowNumber == x.Delivery.SalesOrderRow.RowNumber && xx.Id == Entity.Id))))
                            .Select(x => x.Id).ToList();

                        var productTransactionRowModels = new List<ProductTransactionRowModel>();
                        // Each candidate ID is loaded again on its own, together with its
                        // transaction, transaction type, deposit and holder deposit, so that the
                        // date and deposit filters can be applied to it. An ID that fails any
                        // filter is skipped.
                        foreach (var productTransactionRowId in productTransactionRowIds)
                        {
                            var query = context.ProductTransactionRows
                            .Include(nameof(ProductTransactionRow.ProductTransaction))
                            .Include(nameof(ProductTransactionRow.ProductTransaction) + ".TransactionType")
                            .Include(nameof(ProductTransactionRow.ProductTransaction) + ".Deposit")
                            .Include(nameof(ProductTransactionRow.ProductTransaction) + ".HolderDeposit")
                            .Where(x => x.Id == productTransactionRowId)
                            .Where(x => !x.IsDeleted)
                            .Where(x => x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate < SituationFromDate
                                || x.ProductTransaction.IssueDate == null && x.ProductTransaction.DocumentDate < SituationFromDate);

                            // A null or zero DepositTypeId means no deposit-type filter. When a
                            // type is given, a movement matches if either its holder deposit or
                            // its deposit has that type.
                            if (!DepositTypeId.IsNullOrZero())
                            {
                                query = query
                                    .Where(x => (x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDeposit.DepositTypeId == DepositTypeId)
                                        || (x.ProductTransaction.Deposit != null && x.ProductTransaction.Deposit.DepositTypeId == DepositTypeId));
                            }

                            if (!DepositId.IsNullOrZero())
                            {
                                query = query
                                    .Where(x => (x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDepositId == DepositId)
                                        || (x.ProductTransaction.Deposit != null && x.ProductTransaction.DepositId == DepositId));
                            }

                            // Management mode wins over fiscal mode when both are set. In fiscal
                            // mode, a transaction type marked as non-fiscal is still counted when
                            // the transaction has a non-zero holder deposit.
                            if (IsManagement)
                            {
                                query = query
                                    .Where(x => x.ProductTransaction.TransactionType.IsManagementId != transactionTypeNotManaged);
                            }
                            else if (IsFiscal)
                            {
                                query = query
                                .Where(x => x.ProductTransaction.TransactionType.IsFiscalId != transactionTypeNotFiscal
                                    || (x.ProductTransaction.TransactionType.IsFiscalId == transactionTypeNotFiscal
                                     && x.ProductTransaction.HolderDepositId != null && x.ProductTransaction.HolderDepositId != 0));
                            }

                            var productTransactionRow = query.FirstOrDefault();
                            if (productTransactionRow != null)
                            {
                                var productTransactionRowModel = new ProductTransactionRowModel(productTransactionRow);
                                // Both quantities are loaded with the same management and deposit
                                // filters as the query, so the sum below stays consistent with the
                                // rows that were selected.
                                productTransactionRowModel.LoadLoadedQuantity(true, IsManagement, DepositTypeId, DepositId);
                                productTransactionRowModel.LoadUnloadedQuantity(true, IsManagement, DepositTypeId, DepositId);
                                productTransactionRowModels.Add(productTransactionRowModel);
                            }
                        }

                        // Example: two earlier movements loading 10 and 5, and one unloading 3,
                        // give an opening balance of 10 + 5 − 3 = 12.
                        return productTransactionRowModels.Sum(x => x.LoadedQuantity) - productTransactionRowModels.Sum(x => x.UnloadedQuantity);
                    }

                    return decimal.Zero;
                }
            }
        }

        /// <summary>
        /// Closing quantity equals the opening balance plus the loads minus the unloads of the
        /// cached movement list. Reading it also evaluates StartingStockValueExistence, and with it
        /// that property's database queries.
        /// </summary>
        public decimal CurrentStockValueExistence
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var grids = ProductTransactionRowModels;
                    if (SituationAtDate.HasValue)
                    {
                        // The cached list was already cut at SituationAtDate when it was built.
                        // This repeats the same inclusive cut with the same
                        // IssueDate-then-DocumentDate rule, so both branches return the same
                        // formula.
                        grids = ProductTransactionRowModels
                            .Where(x =>
                                (x.Entity.ProductTransaction.IssueDate != null && x.Entity.ProductTransaction.IssueDate <= SituationAtDate)
                                || (x.Entity.ProductTransaction.IssueDate == null && x.Entity.ProductTransaction.DocumentDate <= SituationAtDate)
                                ).ToList();

                        // Example: an opening balance of 12, loads of 8 and unloads of 5 in the
                        // window give 12 + 8 − 5 = 15.
                        return StartingStockValueExistence + grids.Sum(x => x.LoadedQuantity) - grids.Sum(x => x.UnloadedQuantity);
                    }

                    return StartingStockValueExistence + grids.Sum(x => x.LoadedQuantity) - grids.Sum(x => x.UnloadedQuantity);
                }
            }
        }

        /// <summary>
        /// The sales order row is matched by using the production order ID as the sales order ID,
        /// together with the same RowNumber. When no such row exists, the getter returns whatever
        /// _stocksReportOnStockValue held from before.
        /// </summary>
        public decimal? CurrentStockValue
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading is switched off and the sales order row is read without
                    // tracking, so only the fields loaded here are available on it.
                    context.Configuration.LazyLoadingEnabled = false;

                    var salesOrderRow = context.SalesOrderRows.Where(x => !x.IsDeleted && x.SalesOrderId == Entity.ProductionOrderId && x.RowNumber == Entity.RowNumber).AsNoTracking().FirstOrDefault();
                    if (salesOrderRow != null)
                    {
                        using (var salesOrderRowModel = new SalesOrderRowModel(salesOrderRow))
                        {
                            var query = context.SalesOrderRowPrices.Where(x => !x.IsDeleted && x.SalesOrderRowId == salesOrderRow.Id);
                            // TruncateTime compares calendar days only. A price whose
                            // EffectiveDate is later in the day than SituationAtDate still counts
                            // for that day.
                            if (SituationAtDate.HasValue)
                                query = context.SalesOrderRowPrices.Where(x => !x.IsDeleted && x.SalesOrderRowId == salesOrderRow.Id && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(SituationAtDate.Value));
                            // Of the eligible prices, the one with the latest EffectiveDate is
                            // used.
                            var lastUsedPriceTableRowPrice = query.OrderByDescending(x => x.EffectiveDate).FirstOrDefault();

                            if (lastUsedPriceTableRowPrice != null)
                                _stocksReportOnStockValue = _getConfirmationPrice(salesOrderRow, lastUsedPriceTableRowPrice.Price) * CurrentStockValueExistence;
                            else
                                _stocksReportOnStockValue = salesOrderRowModel.ConfirmationPrice * CurrentStockValueExistence;
                        }
                    }
                }

                return _stocksReportOnStockValue;
            }
        }

        public decimal? CurrentStockValueDecreased
        {
            get { return _currentStockValueDecreased; }
            set
            {
                _currentStockValueDecreased = value;
                NotifyPropertyChanged(nameof(CurrentStockValueDecreased));
            }
        }

        public bool ShouldSeeInitialBalance
        {
            get { return _shouldSeeInitialBalance; }
            set
            {
                _shouldSeeInitialBalance = value;
                NotifyPropertyChanged(nameof(ShouldSeeInitialBalance));
            }
        }

        public bool ShouldSeeBalance
        {
            get { return _shouldSeeBalance; }
            set
            {
                _shouldSeeBalance = value;
                NotifyPropertyChanged(nameof(ShouldSeeBalance));
            }
        }

        /// <summary>
        /// Stored value with change notification; nothing in this part derives it from the movement
        /// list.
        /// </summary>
        public decimal TotalLoadedQuantity
        {
            get { return _totalLoadedQuantity; }
            set
            {
                _totalLoadedQuantity = value;
                NotifyPropertyChanged(nameof(TotalLoadedQuantity));
            }
        }

        public decimal TotalUnloadedQuantity
        {
            get { return _totalUnloadedQuantity; }
            set
            {
                _totalUnloadedQuantity = value;
                NotifyPropertyChanged(nameof(TotalUnloadedQuantity));
            }
        }

        /// <summary>
        /// Built only on the first read, using the filters in force at that moment. Later filter
        /// changes do not rebuild it, but assigning the property (for example null) makes the next
        /// read query again.
        /// </summary>
        public List<ProductTransactionRowModel> ProductTransactionRowModels
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (_productTransactionRowModels == null)
                    {
                        // Candidates are this row's own movements for the same product, plus
                        // movements of deliveries whose sales order is locked and has a production
                        // order row that matches this one by row number and ID.
                        var productTransactionRowIds = context.ProductTransactionRows.Where(x => !x.IsDeleted
                            && !x.ProductTransaction.IsDeleted
                            && x.ProductId == Entity.ProductId
                            && (x.ProductionOrderRowId == Entity.Id || (x.DeliveryId != null && x.Delivery.SalesOrderRow.Order.IsLocked &&  x.Delivery.SalesOrderRow.Order.ProductionOrderRows.Any(xx => xx.RowNumber == x.Delivery.SalesOrderRow.RowNumber && xx.Id == Entity.Id))))
                            .Select(x => x.Id).ToList();

                        var productTransactionRowModels = new List<ProductTransactionRowModel>();
                        foreach (var productTransactionRowId in productTransactionRowIds)
                        {
                            var query = context.ProductTransactionRows
                            .Include(nameof(ProductTransactionRow.ProductTransaction))
                            .Include(nameof(ProductTransactionRow.ProductTransaction) + ".TransactionType")
                            .Include(nameof(ProductTransactionRow.ProductTransaction) + ".Deposit")
                            .Include(nameof(ProductTransactionRow.ProductTransaction) + ".HolderDeposit")
                            .Where(x => x.Id == productTransactionRowId)
                            .Where(x => !x.IsDeleted);

                            // The lower bound is inclusive, which is the complement of the opening
                            // balance's strict "<". This keeps every dated movement in exactly one
                            // of the two totals.
                            if (SituationFromDate.HasValue)
                            {
                                query = query
                                .Where(x => x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate >= SituationFromDate
                                    || x.ProductTransaction.IssueDate == null && x.ProductTransaction.DocumentDate >= SituationFromDate);
                            }

                            // With no SituationAtDate, the window has no upper bound.
                            if (SituationAtDate.HasValue)
                            {
                                query = query
                                .Where(x => x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate <= SituationAtDate
                                    || x.ProductTransaction.IssueDate == null && x.ProductTransaction.DocumentDate <= SituationAtDate);
                            }

                            if (!DepositTypeId.IsNullOrZero())
                            {
                                query = query
                                    .Where(x => (x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDeposit.DepositTypeId == DepositTypeId)
                                        || (x.ProductTransaction.Deposit != null && x.ProductTransaction.Deposit.DepositTypeId == DepositTypeId));
                            }

                            if (!DepositId.IsNullOrZero())
                            {
                                query = query
                                    .Where(x => (x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDepositId == DepositId)
                                        || (x.ProductTransaction.Deposit != null && x.ProductTransaction.DepositId == DepositId));
                            }

                            if (IsManagement)
                            {
                                query = query
                                    .Where(x => x.ProductTransaction.TransactionType.IsManagementId != transactionTypeNotManaged);
                            }
                            else if (IsFiscal)
                            {
                                query = query
                                .Where(x => x.ProductTransaction.TransactionType.IsFiscalId != transactionTypeNotFiscal
                                    || (x.ProductTransaction.TransactionType.IsFiscalId == transactionTypeNotFiscal
                                     && x.ProductTransaction.HolderDepositId != null && x.ProductTransaction.HolderDepositId != 0));
                            }

                            var productTransactionRow = query.FirstOrDefault();
                            if (productTransactionRow != null)
                            {
                                var productTransactionRowModel = new ProductTransactionRowModel(productTransactionRow);
                                // Unlike the opening balance, no loaded or unloaded quantities are
                                // filled in on these models here.
                                productTransactionRowModels.Add(productTransactionRowModel);
                            }
                        }

                        // Stored even when empty, so a row without movements does not query again
                        // on the next read.
                        _productTransactionRowModels = productTransactionRowModels;
                    }

                    return _productTransactionRowModels;
                }
            }
            set
            {
                _productTransactionRowModels = value;
                NotifyPropertyChanged(nameof(ProductTransactionRowModels));
            }
        }

        /// <summary>
        /// Printable, non-deleted attachments whose attachment type's entity name is
        /// "ProductionOrderRow" and whose record ID is this row's ID. The list is cached after the
        /// first read, including when it is empty.
        /// </summary>
        public List<AttachmentModel> AttachmentModels
        {
            get
            {
                if (_attachmentModels == null)
                {
                    _attachmentModels = new List<AttachmentModel>();

                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _attachmentModels = new List<AttachmentModel>();
                        IEnumerable<Attachment> attachments = context.Attachments.Where(x => x.AttachmentType.EntityName == "ProductionOrderRow" && x.TableRecordId == Entity.Id && x.IsPrintable && !x.IsDeleted).AsNoTracking();
                        // Any() runs one query and ToList() runs a second one; the results are
                        // read without tracking.
                        if (attachments.Any()) _attachmentModels.AddRange(attachments.ToList().Select(x => new AttachmentModel(x)));
                    }
                }

                return _attachmentModels;
            }
        }

        /// <summary>
        /// Built once from AttachmentModels through createAttachments, which runs with its default
        /// argument.
        /// </summary>
        public Dictionary<string, bool> AttachmentBase64s
        {
            get
            {
                if (_attachmentBase64s == null)
                {
                    _attachmentBase64s = createAttachments();
                }
                return _attachmentBase64s;
            }
        }

        public KeyValuePair<string, bool> AttachmentBase64
        {
            get
            {
                // This returns the default pair when the row has no PDF attachments, because the
                // dictionary is empty.
                return AttachmentBase64s.FirstOrDefault();
            }
        }

        /// <summary>
        /// Only attachments with a ".PDF" extension, compared case-insensitively, produce entries.
        /// Every other extension is skipped, and no attachments yields an empty dictionary.
        /// </summary>
        private Dictionary<string, bool> createAttachments(bool useScores = true)
        {
            Dictionary<string, bool> result = new Dictionary<string, bool>();
            if (AttachmentModels.Any())
            {
                string resultString;
                foreach (ERP.Database.Attachment attachment in AttachmentModels.Select(a => a.Entity))
                {
                    if (attachment.Extension.ToUpperInvariant() == ".PDF")
                    {
                        bool flag = false;
                        // The key is "base64:" followed by the first page returned by PdfUtils,
                        // and the value is the flag that call reports through its out parameter.
                        resultString = "base64:" + PdfUtils.GetFirstPageBase64(AttachmentModel.GetFullPath(attachment), out flag);
                        // Dictionary.Add throws ArgumentException if two PDFs produce the same key
                        // string.
                        result.Add(resultString, flag);
                    }
                }

                return result;
            }

            return result;
        }

        /// <summary>
        /// delivery stays null unless all of these hold: the component has a routing, the routing's
        /// machine is in the transfer machine group from settings, a non-zero transfer transaction
        /// type is configured, and a deposit is found through a post-machine location on that
        /// machine.
        /// </summary>
        public void CheckForTransferDelivery(BomComponent bomComponent, ErpDatabaseContainer dbContext, out Delivery delivery)
        {
            delivery = null;
            if (!bomComponent.BomRoutingId.HasValue) 
                return;
            var machineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Transfer");
            if (bomComponent.BomRouting.Machine.MachineGroupId == machineGroupId)
            {
                var transactionTypeId = AppSettings.GetValue<int>("WMS.TransferTransactionTypeId");
                if (!((int?)transactionTypeId).IsNullOrZero())
                {
                    int postMachineId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:PostMachine");

                    // Takes the deposit of the first non-deleted location on the routing's machine
                    // whose location type is the configured post-machine type. No match yields the
                    // default value, which the check below rejects.
                    var depositId = dbContext.DepositLocations.Where(x => !x.IsDeleted)
                        .Where(x => x.MachineId == bomComponent.BomRouting.MachineId && x.LocationTypeId == postMachineId)
                        .Select(x => x.DepositId).FirstOrDefault();
                    if (!((int?)depositId).IsNullOrZero())
                    {
                        delivery = new Delivery
                        {
                            Sequence = Entity.Deliveries.Select(x => x.Sequence).DefaultIfEmpty(-1).Max() + 1,
                            DeliveryModeId = DeliveryModeModel.GetDefault(),
                            DepositId = depositId,
                            TransactionTypeId = transactionTypeId,
                            OriginalDate = DateTime.Today,
                            ShippingDate = DateTime.Today,
                            ProductId = bomComponent.ProductId,
                            ShippingQuantity = 0
                        };
                        // The quantity is computed before the delivery is attached to the row,
                        // using the caller's context.
                        UpdateTransferDeliveryQuantity(dbContext, delivery);
                        Entity.Deliveries.Add(delivery);
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that opens and disposes its own context for the calculation.
        /// </summary>
        public void UpdateTransferDeliveryQuantity(Delivery delivery)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                UpdateTransferDeliveryQuantity(dbContext, delivery);
            }
        }

        public void UpdateTransferDeliveryQuantity(ErpDatabaseContainer dbContext, Delivery delivery)
        {
            // The quantity is left untouched when the delivery has no product, or once a
            // non-deleted trip row or product transaction row refers to it.
            if (!delivery.ProductId.HasValue) return;
            if (dbContext.TripRows.Any(x => x.DeliveryId == delivery.Id && !x.IsDeleted)) return;
            if (dbContext.ProductTransactionRows.Any(x => x.DeliveryId == delivery.Id && !x.IsDeleted)) return;

            // Uses the first non-deleted BOM component for this product that has a routing. Its
            // routing sequence identifies which step of this row's routings the delivery feeds.
            var bomComponent = dbContext.BomComponents.Where(x => x.ProductId == delivery.ProductId && x.BomRoutingId != null && !x.IsDeleted).Include(nameof(BomComponent.BomRouting)).FirstOrDefault();
            if (bomComponent != null)
            {
                var sequence = bomComponent.BomRouting.Sequence;

                decimal numberOutIn = 1;
                // Walks the row's routings from the last sequence to the first. numberOutIn
                // accumulates the out/in ratio of the steps after the current one; it is updated
                // after the sequence check, so the matching step's own ratio is left out.
                foreach (var routing in Entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).OrderByDescending(x => x.Sequence))
                {
                    if (routing.Sequence == sequence)
                    {
                        // Example: ProductionQuantity 100, with a later step of In 1 and Out 2,
                        // gives a ratio of 2 at the matching step, so the quantity is ceiling(100
                        // / 2) = 50. A ratio of 3 would give ceiling(33.33) = 34. If no routing
                        // has the matching sequence, the quantity keeps its previous value, which
                        // is 0 for a delivery just built by CheckForTransferDelivery.
                        delivery.ShippingQuantity = (int)Math.Ceiling(Entity.ProductionQuantity / numberOutIn);
                    }

                    var numberOut = routing.NumberOut;
                    var numberIn = routing.NumberIn;
                    numberOutIn = numberOutIn / numberIn * numberOut;
                }
            }
        }
    }
}
