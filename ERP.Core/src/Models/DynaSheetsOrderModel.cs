/*
 * Loads, numbers, saves, deletes, duplicates and validates orders of the sheets order type,
 * building on the generic BaseModel for Order. Initialize gives a new order a per-user placeholder
 * number. Save adds a detached entity to the caller's context and replaces the placeholder through
 * SetDocumentNumber, which draws a code from a counter in a separate context. Save then closes
 * linked quote rows, commits, and queues eligible production rows for synchronisation. The read
 * methods open short-lived contexts and return untracked entities, while Save, Delete and
 * DuplicateAndReturnUnmatched work on a context passed in; Delete opens its own only when none is
 * given.
 */
namespace ERP.Core.Models
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Linq.Dynamic.Core.Exceptions;
    using System.Text;
    using ERP.Core;
    using ERP.Core.Components;
    using ERP.Core.ViewModels;
    using ERP.Core.Windows;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using ERP.Domain.Utilities.MathExtensions;
    using ERP.Domain.Helpers;
    using ERP.Domain.Utilities;
    using LinqKit;
    using Microsoft.Win32;

    /// <inheritdoc />
    /// <summary>
    /// Provides all the required methods for accessing, manipulating and examining the data from the database for DynaSheet's purchase order.
    /// </summary>
    public class DynaSheetsOrderModel : BaseModel<Order, IGenericTable<ITableField>>
    {
        private int? _customDefaultDestinationId;

        /// <summary>
        /// Chooses a specific counter in SetDocumentNumber; when null or zero, the counter for the
        /// current table is used instead.
        /// </summary>
        private int? _counterId;

        public int? CustomDefaultDestinationId
        {
            get => _customDefaultDestinationId;
            set
            {
                _customDefaultDestinationId = value;
                NotifyPropertyChanged(nameof(CustomDefaultDestinationId));
            }
        }

        /// <summary>
        /// Seven '#' characters followed by the session user's id, so each user gets a distinct
        /// placeholder for an order that has not yet been numbered. SetDocumentNumber recognises it
        /// by the "###" it contains.
        /// </summary>
        public static string EmptyDocumentNumber => $"#######{SessionHandler.CurrentSession.UserId}";

        /// <summary>
        /// The header stays editable only while the order still carries this user's placeholder;
        /// after a real number is assigned, or if the placeholder belongs to another user, this is
        /// false.
        /// </summary>
        public bool CanEditHeader => Entity.DocumentNumber == EmptyDocumentNumber;

        public decimal SheetsOrdersCurrentDailyM2
        {
            get
            {
                // Opens its own context on the selected connection string on every read, so each
                // access queries the database again.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var sheetsOrdersType = OrderModel.SheetsOrderId;
                    // Takes today's non-deleted production rows of sheets orders from all users,
                    // comparing dates only, so times of day on the order date are ignored.
                    var sheetOrderRows = dbContext.ProductionOrderRows.Where(x => x.Order.TypeId == sheetsOrdersType && !x.IsDeleted && DbFunctions.TruncateTime(x.Order.Date) == DbFunctions.TruncateTime(DateTime.Today)).AsNoTracking().ToList();
                    if (sheetOrderRows.Any())
                    {
                        var dailyM2 = 0M;
                        foreach (var sheetOrderRow in sheetOrderRows)
                        {
                            // Runs one query per row, and First throws when a row's product has no
                            // BOM detail. When a product has several BOM details, whichever comes
                            // first is used.
                            var bom = dbContext.BomDetails.Where(x => x.Bom.ProductId == sheetOrderRow.ProductId).AsNoTracking().First();
                            // Sheet width times length divided by 1,000,000, multiplied by the row
                            // quantity. For example, 1200 by 1000 gives 1,200,000 / 1,000,000 =
                            // 1.2 per unit, so a quantity of 50 adds 60.
                            dailyM2 += (decimal)bom.SheetWidth * (decimal)bom.SheetLength / 1000000 * sheetOrderRow.Quantity;
                        }
                        return dailyM2;
                    }
                    // Reached when no sheets order rows exist for today.
                    return 0;
                }
            }
        }

        public int? CounterId
        {
            get => _counterId;
            set
            {
                _counterId = value;
                NotifyPropertyChanged(nameof(CounterId));
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ERP.Core.Models.DynaSheetsOrderModel" /> class.
        /// </summary>
        public DynaSheetsOrderModel()
        {
        }

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ERP.Core.Models.DynaSheetsOrderModel" /> class for the input identifier.
        /// </summary>
        /// <param name="orderId">The identifier of the order.</param>
        /// <param name="dbContext">The database context.</param>
        public DynaSheetsOrderModel(int orderId, ErpDatabaseContainer dbContext) : base(orderId, dbContext)
        {
        }

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ERP.Core.Models.DynaSheetsOrderModel" /> class for the input identifier and applies the provided includes.
        /// </summary>
        /// <param name="orderId">The identifier of the order.</param>
        /// <param name="dbContext">The database context.</param>
        /// <param name="includes">The include statements.</param>
        public DynaSheetsOrderModel(int orderId, ErpDatabaseContainer dbContext, List<string> includes) : base(orderId, dbContext, includes)
        {
        }

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ERP.Core.Models.DynaSheetsOrderModel" /> class for the input entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public DynaSheetsOrderModel(Order entity) : base(entity)
        {
        }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public void Initialize()
        {
            // set default values for the entity
            Entity.IsLocked = true; // always lock this document. The one should be authorized to unlock the doc.
            // The placeholder keeps CanEditHeader true and later makes SetDocumentNumber assign a
            // real number during Save.
            Entity.DocumentNumber = EmptyDocumentNumber;
            Entity.Date = DateTime.Today;
            // Falls back to user 0 when there is no current session.
            Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
            Entity.TypeId = OrderModel.SheetsOrderId;
        }

        /// <summary>
        /// Gets the order that corresponds to its identifier in the database.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="defaultIncludes">The default include statements.</param>
        /// <returns>An entity of <see cref="Order"/>.</returns>
        public override Order GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Uses a private context that is disposed on return, so the order comes back detached.
            // AsNoTracking also means later changes to it are not tracked by any context.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Order> query = dbContext.Orders;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        // Each include is a navigation path string, applied in the given order.
                        query = query.Include(include);
                    }
                }
                // Returns null when no order has this id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Get a list of Orders that satisfy a condition.
        /// </summary>
        /// <param name="predicate">The condition to filter the data.</param>
        /// <param name="defaultIncludes">The default include statemetns.</param>
        /// <returns>A list of <see cref="Order"/> entities.</returns>
        public override IEnumerable<Order> GetEntities(Expression<Func<Order, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Order> query = dbContext.Orders;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // ToList runs the query before the context is disposed, so callers receive
                // materialised orders rather than a deferred query.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Sets the document number.
        /// </summary>
        public void SetDocumentNumber()
        {
            // Numbers the order only when it has no number or still holds a placeholder; an order
            // that already has a real number keeps it on every later save.
            if (string.IsNullOrEmpty(Entity.DocumentNumber) || Entity.DocumentNumber.Contains("###"))
            {
                // This context is separate from the one Save uses, so anything changed through it
                // is committed on its own by the SaveChanges below, before the order itself is
                // saved.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!CounterId.IsNullOrZero())
                    {
                        using (var counter = new CounterModel(CounterId.Value, dbContext))
                        {
                            Entity.DocumentNumber = this._getFirstFreeDocumentNumber(() => counter.GetNextAvailableCode(), dbContext);
                        }
                    }
                    else
                    {
                        // With no explicit counter, the counter is looked up for the current
                        // table's id.
                        using (var counter = CountersViewModel.GetCounter(Table.Id, dbContext))
                        {
                            Entity.DocumentNumber = this._getFirstFreeDocumentNumber(() => counter.GetNextAvailableCode(), dbContext);
                        }
                    }

                    dbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Draws codes from the counter until one is not used by any other order, comparing trimmed
        /// numbers. It gives up after ten taken codes. Each call to getNextCode may advance the
        /// counter, so every rejected code is consumed.
        /// </summary>
        private string _getFirstFreeDocumentNumber(Func<string> getNextCode, ErpDatabaseContainer dbContext)
        {
            int i = 0;

            while (i < 10)
            {
                var nextCode = getNextCode.Invoke();

                // An empty or blank code is returned as is, without a duplicate check.
                if (string.IsNullOrWhiteSpace(nextCode))
                {
                    return nextCode;
                }

                var trimmedCode = nextCode.Trim();
                // Excludes the current order, so a code already stored on this same order does not
                // count as taken.
                var existing = dbContext.Orders.Any(x => x.Id != Entity.Id && x.DocumentNumber.Trim() == trimmedCode);
                if (existing == false)
                {
                    return nextCode;
                }
                i++;
            }

            // After ten taken codes, an eleventh is drawn and returned without the uniqueness
            // check.
            return getNextCode.Invoke();
        }
        
        /// <summary>
        /// Saves the entity into the database.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <returns>An order entity.</returns>
        public override Order Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added, so it is inserted as a new order. An entity already
            // attached to this context is saved through its tracked changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Orders.Add(Entity);
            }

            // Must run after the Add above, so that the new document number is part of the tracked
            // entity written by the SaveChanges below.
            SetDocumentNumber();
         

            foreach (var salesOrderRow in Entity.SalesOrderRows.Where(x => !x.IsDeleted))
            {
                // Only sales rows created from a quote row affect the quote.
                if (!salesOrderRow.QuoteRowId.IsNullOrZero())
                {
                    // Loads the quote row together with its quote's other rows so the sibling rows
                    // can be closed in the same save; First throws if the referenced quote row is
                    // missing.
                    var quoteRow = dbContext.QuoteRows.Include("Quote.QuoteRows").Where(x => x.Id == salesOrderRow.QuoteRowId).First();
                    quoteRow.IsClosed = true;
                    // The quote row turned into this order is closed with the positive closing
                    // code.
                    quoteRow.ClosingCodeId = QuoteRowModel.NewOrderPositiveClosingCodeId;

                    // Any other open, non-deleted row of the same quote for the same product is
                    // closed with the neutral code. For a quote with rows A, B and C for one
                    // product, ordering from B closes B as positive and A and C as neutral.
                    foreach (var backUpQuoteRow in quoteRow.Quote.QuoteRows.Where(x => !x.IsDeleted && !x.IsClosed && x.Id != quoteRow.Id && x.ProductId == quoteRow.ProductId))
                    {
                        backUpQuoteRow.IsClosed = true;
                        backUpQuoteRow.ClosingCodeId = QuoteRowModel.NewOrderNeutralClosingCodeId;
                    }

                    OrderModel.UpdateQuoteRowAdvanceInvoice(salesOrderRow.QuoteRowId.Value, salesOrderRow, dbContext);
                }
            }

            var affectedRows = dbContext.SaveChanges();

            // SaveChanges here returns the total of all written entries, so the sync queue and the
            // returned entity are reached whenever at least one entry was written, including the
            // order together with closed quote rows or other changed rows.
            if (affectedRows > 0)
            {
                // Synchronisation entries are queued only for orders whose id is above the last
                // imported order id, so orders at or below it are skipped.
                if (Entity.Id > DRUtils.LastImportedOrderId)
                {
                    // The status id meaning "produced" is read from application settings rather
                    // than fixed in code.
                    var produced = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DrCorrOutputOrderStatus:Produced");

                    foreach (var productionOrderRow in Entity.ProductionOrderRows.Where(x => !x.IsDeleted && x.ShouldSync && !x.IsClosed))
                    {
                        var palletCreated = dbContext.Pallets.Any(x => x.ProductionOrderRowId == productionOrderRow.Id && !x.IsDeleted);
                        var routingProduced = dbContext.ProductionOrderRowRoutingStatus.Any(x => x.ProductionOrderRowId == productionOrderRow.Id && x.StatusId == produced && !x.IsDeleted);
                        // A row is queued only when it has neither a pallet nor a produced routing
                        // status, so rows whose production has already started are not sent again.
                        if (!palletCreated && !routingProduced)
                        {
                            // Each eligible row gets two log entries, one for the production order
                            // and one for the transfer order, both tied to this order's id.
                            SyncDataLog.Write(dbContext, DrDataTransferClass.POrder, productionOrderRow.Id, Entity.Id, false, null);
                            SyncDataLog.Write(dbContext, DrDataTransferClass.TransferOrder, productionOrderRow.Id, Entity.Id, false, null);

                        }
                    }
                }
                return Entity;
            }
            // Returned when SaveChanges wrote nothing.
            return null;
        }

        
        /// <summary>
        /// Deletes the entity from the database.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <returns>A boolean to indicate success or failure.</returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Delegates to the id overload using the entity's current id.
            return Delete(Entity.Id, dbContext);
        }
        
        /// <summary>
        /// Deletes the entity from the database for the input identifier.
        /// </summary>
        /// <param name="id">The input identifier.</param>
        /// <param name="dbContext">The database context.</param>
        /// <returns>A boolean to indicate success or failure.</returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Set when the context is created here; only in that case is it disposed below, and a
            // caller's context is left open.
            var externalContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                externalContext = true;
            }

            // Loads the tracked order with its production rows; First throws when no order has
            // this id.
            Order entity = dbContext.Orders.Where(x => x.Id == id).Include(x => x.ProductionOrderRows).First();

            // ToList copies the rows before the row models are created, so deleting rows does not
            // change the sequence being iterated.
            foreach (var productionOrderRowModel in entity.ProductionOrderRows.Where(x => !x.IsDeleted).ToList().Select(x => new DynaSheetsOrderRowModel(x)))
            {
                productionOrderRowModel.Delete(dbContext);
            }

            // A soft delete: the order is flagged rather than removed.
            entity.IsDeleted = true;
            int affectedRows = dbContext.SaveChanges();

            if (externalContext)
            {
                dbContext.Dispose();
            }

            // True only when SaveChanges reports exactly one written entry; any other count
            // returns false.
            if (affectedRows == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Duplicates the order that corresponds to the current entity and returns unmatched rows report.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <returns>An entity of <see cref="Order"/>.</returns>
        public Tuple<Order, string> DuplicateAndReturnUnmatched(ErpDatabaseContainer dbContext)
        {
            // Collects one line per row that is left out of the copy because of its BOM status.
            StringBuilder sbUnmatchedRows = new StringBuilder();

            int productionOrderRowNumber = 0;
            // Each kept production row in the copy gets job number 1.
            int jobNumber = 1;
            int salesOrderRowNumber = 0;

            //validate bomStatues:
            var newOrder = dbContext.Orders.AsNoTracking().Include("ProductionOrderRows.ProductionOrderRowRoutings")
                                          .Include("ProductionOrderRows.Deliveries")
                                          .Include("SalesOrderRows.Deliveries")
                                          .Include("SalesOrderRows.Charges")
                                          .Where(x => x.Id == Entity.Id)
                                          .First();

            // The graph is loaded with AsNoTracking, so it is detached. Zeroing the keys here and
            // on the child rows makes Entity Framework treat them as new records once the graph is
            // added to a context.
            newOrder.Id = 0; // This line will do the cloning process.
            newOrder.Date = DateTime.Now;
            newOrder.ConfirmationNumber = null;
            newOrder.ConfirmationPrintDateTime = null;
            newOrder.UserId = SessionHandler.CurrentSession?.UserId ?? 0;

            // Non-deleted production rows are processed in row-number order, so the new row
            // numbers are 0, 1, 2 and so on in the original sequence.
            foreach (var productionOrderRow in newOrder.ProductionOrderRows.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber).ToList())
            {
                // When the product has no active BOM, FirstOrDefault yields 0, and that status is
                // passed to CanCreateOrder.
                int bomStatus = dbContext.Boms.Include("BomDetail").Where(x => !x.IsDeleted && x.ProductId == productionOrderRow.ProductId).Select(x => x.BomDetail.BomStatusId).FirstOrDefault();

                bool canCreateOrder = BomStatusModel.CanCreateOrder(bomStatus);

                if (!canCreateOrder)
                {
                    // The report line uses the source order's document number, since it is only
                    // cleared after the loops, and shows the row number plus one. For example,
                    // stored row 2 appears as "3".
                    sbUnmatchedRows.AppendLine(string.Format("{0}: {1} - {2}", App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label"), newOrder.DocumentNumber, productionOrderRow.RowNumber + 1));
                    // Removing from the collection is allowed because the loop iterates a ToList
                    // copy.
                    newOrder.ProductionOrderRows.Remove(productionOrderRow);
                    continue;
                }

                productionOrderRow.Id = 0;
                productionOrderRow.ProductionOrderId = 0;
                productionOrderRow.EstimateId = null;
                productionOrderRow.IsClosed = false;
                productionOrderRow.RowNumber = productionOrderRowNumber++;
                productionOrderRow.JobNumber = jobNumber;

                if (CustomizedCode.IsMaghreb())
                {
                    // For the Maghreb customisation, copied production rows are not marked for
                    // synchronisation.
                    productionOrderRow.ShouldSync = false;
                }

                // Only non-deleted routings have their keys reset.
                foreach (var routing in productionOrderRow.ProductionOrderRowRoutings.Where(x => !x.IsDeleted))
                {
                    routing.Id = 0;
                    routing.ProductionOrderRowId = 0;
                }

                foreach (var delivery in productionOrderRow.Deliveries)
                {
                    delivery.Id = 0;
                    delivery.ProductionOrderRowId = 0;
                }
            }

            // Sales rows keep their original order here, since they are not sorted before
            // renumbering.
            foreach (var salesOrderRow in newOrder.SalesOrderRows.Where(x => !x.IsDeleted).ToList())
            {
                int bomStatus = dbContext.Boms.Include("BomDetail").Where(x => !x.IsDeleted && x.ProductId == salesOrderRow.ProductId).Select(x => x.BomDetail.BomStatusId).FirstOrDefault();

                bool canCreateOrder = BomStatusModel.CanCreateOrder(bomStatus);

                if (!canCreateOrder)
                {
                    sbUnmatchedRows.AppendLine(string.Format("{0}: {1} - {2}", App.Resources.GetByKey("Entities.SalesOrder.Properties.SellOrderRow.Label"), newOrder.DocumentNumber, salesOrderRow.RowNumber + 1));
                    newOrder.SalesOrderRows.Remove(salesOrderRow);
                    continue;
                }

                salesOrderRow.Id = 0;
                salesOrderRow.SalesOrderId = 0;
                salesOrderRow.EstimateId = null;
                salesOrderRow.IsClosed = false;
                salesOrderRow.RowNumber = salesOrderRowNumber++;

                foreach (var charge in salesOrderRow.Charges)
                {
                    charge.Id = 0;
                    charge.SalesOrderRowId = 0;
                }

                foreach (var delivery in salesOrderRow.Deliveries)
                {
                    delivery.Id = 0;
                    delivery.SalesOrderRowId = 0;
                }
            }
            // The copy is left without a number, which SetDocumentNumber treats as needing a new
            // one when the copy is saved.
            newOrder.DocumentNumber = string.Empty;
            string unmatchedRowsStr = sbUnmatchedRows.ToString();

            return new Tuple<Order, string>(newOrder, unmatchedRowsStr);
        }

        /// <summary>
        /// Validates the current entity.
        /// </summary>
        /// <returns>A boolean to indicate whether the entity is valid or not.</returns>
        public override bool Validate()
        {
            // initialize the validator
            if (Validator == null)
            {
                // Validators are created once on the first call and reused afterwards.
                this.Validator = new SheetsOrderValidator();
            }

            // Initialize warning validator if it doesn't exist
            if (WarningValidator == null)
            {
                this.WarningValidator = new SheetsOrderWarningValidator();
            }

            return base.Validate();
        }

        public EmailModel BuildEmail(string attachmentPath, string type, List<int> deliveryIds = null)
        {
            string subject = EmailHelper.BuildDynamicMailSubject(this, type);
            // When the dynamic subject is blank, a resource template for the given type is
            // formatted instead.
            if (string.IsNullOrWhiteSpace(subject))
            {
                // Placeholder {0} is the confirmation number when one exists, otherwise the
                // document number. Placeholder {1} is the confirmation print date when there is
                // one, otherwise the order date, in long date format.
                var documentNumber = Entity.ConfirmationNumber ?? Entity.DocumentNumber;
                var confirmationDate = Entity.ConfirmationPrintDateTime?.ToLongDateString() ?? Entity.Date.ToLongDateString();
                subject = string.Format(App.Resources.GetByKey($"Orders.OrderAdd.Email.{type}.Subject"),
                    documentNumber, confirmationDate);
            }
            string mailBody = AppSettings.GetValue($"MailSettings.{type}:Body");
            // A configured mail body for the type takes precedence over the resource text.
            string message = string.IsNullOrEmpty(mailBody) ? App.Resources.GetByKey($"Orders.OrderAdd.Email.{type}.Body") : mailBody;
            var attachments = new List<System.Net.Mail.Attachment> { new System.Net.Mail.Attachment(attachmentPath) };
            // The mail is addressed to the order's customer using the customer order-confirmation
            // address type, with the delivery ids passed through and the order's id as the source
            // record.
            return new EmailModel(RecipientType.Customer, Entity.CustomerId, AddressBookModel.CustomerOrderConfirmationTypeId, new Email(subject, message, attachments), deliveryIds, null, type, nameof(Order), Entity.Id);
        }

        public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
        {
            var retList = new List<Note>();
            // Without a customer, meaning null or zero, an empty list is returned.
            if (!((int?)Entity.CustomerId).IsNullOrZero())
            {
                // Only rules whose note usage belongs to the Customer entity are considered.
                var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == nameof(Customer)).Select(x => x.NoteUsageId).ToList();
                // Returns the non-deleted notes of those usages that are attached to this order's
                // customer record.
                retList = retList.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == Entity.CustomerId).ToList()).ToList();
            }
            return retList;
        }
    }
}
