/*
 * Wraps a purchase request entity for editing and turns batches of requests into the documents
 * that follow them. Display properties use the entity's loaded navigations. When those are absent,
 * they query through a short-lived context opened for each read. Static methods take request ids
 * and a caller's context to change statuses, assign suppliers and prices, and build purchase
 * quotes, purchase orders or a stock consumption. SetPurchaseRequestState and the quote and
 * consumption builders leave saving to the caller. Rejection, supplier assignment, ordering and
 * adding to an existing quote call SaveChanges themselves.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a purchase request: a product someone asks to buy (or to take from stock for a
    /// machine), with its supplier, quantities and prices; requests become purchase quotes,
    /// purchase orders or a stock consumption, or are rejected.
    /// </summary>
    public class PurchaseRequestModel : BaseModel<PurchaseRequest, IGenericTable<ITableField>>
    {
        #region Settings and statuses

        /// <summary>
        /// A new list is built on every access, so a caller may add or remove entries without
        /// affecting others. A dotted entry loads a navigation and the one beneath it, as the
        /// product with its group.
        /// </summary>
        public static List<string> DefaultIncludes => new List<string>
        {
            "Product.ProductGroup",
            "Supplier",
            "Machine",
            "Deposit",
            "MainMeasureUnit",
            "InvoiceMeasureUnit",
            "ProductionOrderRow.Order",
        };

        /// <summary>
        /// The statuses in which a request may still be worked: opened.
        /// </summary>
        public static List<int> AvailableStatus => new List<int> { AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:OpenedRequest") };

        /// <summary>
        /// The status ids are read from settings on every access rather than cached; the same holds
        /// for the rejected one.
        /// </summary>
        public static int AcceptedStatusId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest");

        public static int RejectedStatusId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RejectedRequest");

        /// <summary>
        /// The code of the transaction type requests are consumed from stock with (setting).
        /// </summary>
        public static string ConsumeTransactionTypeCode => AppSettings.GetValue<string>("PurchaseRequests.ConsumeTransactionTypeCode");

        /// <summary>
        /// The transaction type named by <see cref="ConsumeTransactionTypeCode"/>; null when unset.
        /// </summary>
        public static TransactionType ConsumeTransactionType
        {
            get
            {
                string code = ConsumeTransactionTypeCode;
                if (string.IsNullOrWhiteSpace(code))
                    return null;
                // Opens its own context on every access, with tracking off, so each read costs a
                // query. A blank or whitespace code returns null without touching the database.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The code must match exactly and deleted types are skipped; with several
                    // matches, whichever the database returns first is used.
                    return dbContext.TransactionTypes.AsNoTracking().FirstOrDefault(x => x.Code == code && !x.IsDeleted);
                }
            }
        }

        #endregion

        #region Constructors

        public PurchaseRequestModel() : base() { }

        /// <summary>
        /// A null entity is replaced by a new empty request, so Entity is never null through this
        /// constructor.
        /// </summary>
        public PurchaseRequestModel(PurchaseRequest entity) : base(entity ?? new PurchaseRequest()) { }

        public PurchaseRequestModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public PurchaseRequestModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        #endregion

        #region Fields

        public int ProductId
        {
            get => Entity.ProductId;
            set
            {
                Entity.ProductId = value;
                // Clearing the cached model makes ProductModel build a new one on its next read
                // instead of keeping the previous product's.
                _productModel = null;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? SupplierId
        {
            get => Entity.SupplierId;
            set
            {
                // A zero id is stored as null, so "no supplier" has a single form; quoting and
                // ordering test SupplierId for a value.
                Entity.SupplierId = value.IsNullOrZero() ? null : value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? CurrencyId
        {
            get => Entity.CurrencyId;
            set
            {
                Entity.CurrencyId = value;
                NotifyPropertyChanged(nameof(CurrencyId));
            }
        }

        public int MainMeasureUnitId
        {
            get => Entity.MainMeasureUnitId;
            set
            {
                Entity.MainMeasureUnitId = value;
                NotifyPropertyChanged(nameof(MainMeasureUnitId));
            }
        }

        public int InvoiceMeasureUnitId
        {
            get => Entity.InvoiceMeasureUnitId;
            set
            {
                Entity.InvoiceMeasureUnitId = value;
                NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
            }
        }

        public decimal InvoiceQuantity
        {
            get => Entity.InvoiceQuantity;
            set
            {
                Entity.InvoiceQuantity = value;
                NotifyPropertyChanged(nameof(InvoiceQuantity));
            }
        }

        /// <summary>
        /// Price per invoice unit; the price per main unit follows it so the row's total stays
        /// the same (invoice quantity by invoice price over the main quantity).
        /// </summary>
        public decimal? InvoiceValuePerUnit
        {
            get => Entity.InvoiceValuePerUnit;
            set
            {
                Entity.InvoiceValuePerUnit = value;
                // With a main quantity of zero, the main price is left as it was, so no division
                // by zero occurs. Example: 10 kg invoiced at 2.00 for 4 pieces gives 2.00 × 10 / 4
                // = 5.00 per piece. A null price makes the main price null too.
                if (Entity.MainQuantity != 0)
                    Entity.ValuePerUnit = value * Entity.InvoiceQuantity / Entity.MainQuantity;
                NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
            }
        }

        /// <summary>
        /// This and the similar properties use the loaded navigation when present. Otherwise they
        /// run a query in a fresh context, so every read of an unloaded navigation is a database
        /// round trip and nothing is stored back on the entity.
        /// </summary>
        public Deposit Deposit => Entity.Deposit ?? Read(db => db.Deposits.FirstOrDefault(x => x.Id == Entity.DepositId));

        public Product Product => Entity.Product ?? Read(db => db.Products.Include(x => x.ProductGroup).FirstOrDefault(x => x.Id == Entity.ProductId));

        private ProductModel _productModel;

        /// <summary>
        /// Built from Product on first read and cached until the ProductId setter clears it.
        /// </summary>
        public ProductModel ProductModel => _productModel ??= new ProductModel(Product);

        public string ProductDescription1 => Product?.Description1;

        public string ProductDescription2 => Product?.Description2;

        public string ProductDescription3 => Product?.Description3;

        /// <summary>
        /// The product's sizes, "d1 x d2 x d3", unset ones left out.
        /// </summary>
        public string ProductDimensions =>
            string.Join(" x ", new[] { Product?.Dimension1, Product?.Dimension2, Product?.Dimension3 }.Where(x => !x.IsNullOrZero()).Select(x => x.Value.ToString("0.##")));

        /// <summary>
        /// Falls back to a lookup by MainMeasureUnitId; an unknown id gives null rather than an
        /// error.
        /// </summary>
        public string MainMeasureUnitDescription => (Entity.MainMeasureUnit ?? Read(db => db.MeasureUnits.FirstOrDefault(x => x.Id == Entity.MainMeasureUnitId)))?.Description;

        public string InvoiceMeasureUnitDescription => (Entity.InvoiceMeasureUnit ?? Read(db => db.MeasureUnits.FirstOrDefault(x => x.Id == Entity.InvoiceMeasureUnitId)))?.Description;

        public string SupplierFullName
        {
            get
            {
                var supplier = Entity.Supplier ?? Read(db => db.Suppliers.FirstOrDefault(x => x.Id == Entity.SupplierId));
                // Shown as code and first name, so code S01 with Name1 "Steel Works" reads "S01 -
                // Steel Works"; no supplier gives an empty string.
                return supplier == null ? string.Empty : $"{supplier.Code} - {supplier.Name1}";
            }
        }

        public string MachineFullName
        {
            get
            {
                var machine = Entity.Machine ?? Read(db => db.Machines.FirstOrDefault(x => x.Id == Entity.MachineId));
                return machine == null ? string.Empty : $"{machine.Code} - {machine.Description}";
            }
        }

        /// <summary>
        /// The order and job the request is for, "document-job" (e.g. "A-03").
        /// </summary>
        public string OrderJobFullName
        {
            get
            {
                var row = Entity.ProductionOrderRow ?? Read(db => db.ProductionOrderRows.Include(x => x.Order).FirstOrDefault(x => x.Id == Entity.ProductionOrderRowId));
                // The job number is padded to two digits, so job 3 of order 24/001 reads
                // "24/001-03". A row whose order is not found still gives "-03".
                return row == null ? string.Empty : $"{row.Order?.DocumentNumber}-{row.JobNumber:00}";
            }
        }

        /// <summary>
        /// The first customer reference of the BOM of the job's product.
        /// </summary>
        public string BomFirstCustomerReference
        {
            get
            {
                // Uses the loaded row's product when there is one, else reads only the product id.
                // A missing row gives null and so an empty result.
                int? productId = Entity.ProductionOrderRow?.ProductId ?? Read(db => db.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).Select(x => (int?)x.ProductId).FirstOrDefault());
                if (productId.IsNullOrZero())
                    return string.Empty;
                // Only live references of that product count. No ordering is given, so which one
                // is first is left to the database.
                return Read(db => db.ProductCustomerReferences.Where(x => x.ProductId == productId && !x.IsDeleted).Select(x => x.Reference).FirstOrDefault()) ?? string.Empty;
            }
        }

        /// <summary>
        /// The code of the first cutter of the job's BOM.
        /// </summary>
        public string CutterFullName
        {
            get
            {
                int? productId = Read(db => db.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).Select(x => (int?)x.ProductId).FirstOrDefault());
                if (productId.IsNullOrZero())
                    return string.Empty;
                // The BOM comes with its components, routings, routing materials and their
                // products, because Read turns lazy loading off and the tool must be reachable. An
                // entity Id of 0 is taken as no BOM found. The model is disposed once the string
                // is read.
                using (var bomModel = new BomModel(Read(db => db.Boms.Include("BomComponents.BomRouting.BomRoutingMaterials.Product").FirstOrDefault(x => x.ProductId == productId && !x.IsDeleted))))
                {
                    return bomModel.Entity.Id == 0 ? string.Empty : bomModel.FirstToolString ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Both names go through UserName, so an unset or zero user gives an empty string.
        /// </summary>
        public string ApplicantUser => UserName(Entity.ApplicantUserId);

        public string GrantingUser => UserName(Entity.GrantingUserId);

        /// <summary>
        /// Whether usages for notes on purchase requests are set up.
        /// </summary>
        public bool HasNoteUsages => Read(db => db.NoteUsages.Any(x => x.EntityName == nameof(PurchaseRequest) && !x.IsDeleted));

        /// <summary>
        /// The person's name of the user's authentication entity, else the user name.
        /// </summary>
        private static string UserName(int? userId)
        {
            if (userId.IsNullOrZero())
                return string.Empty;
            // When the session's authentication entity knows the user, it supplies the personal
            // name. Otherwise the user name is read from the authentication database, and an
            // unknown id gives an empty string.
            var entity = SessionHandler.GetAuthenticationEntity(userId.Value);
            if (entity != null)
                return new AuthenticationEntityModel(entity).PersonalInformationsString;
            return DatabaseContextManager.GetAuthentication().Users.Where(x => x.Id == userId).Select(x => x.Username).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// Each call opens and disposes its own context on the selected connection string. Lazy
        /// loading is off, so only what the query itself includes is loaded, and the result must be
        /// complete when returned because the context is gone afterwards.
        /// </summary>
        private static T Read<T>(Func<ErpDatabaseContainer, T> query)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = false;
                return query(dbContext);
            }
        }

        /// <summary>
        /// Stock of the product in the request's deposit (every deposit when none), or, for a
        /// production row, what was moved for it.
        /// </summary>
        public decimal GetProductCurrentStock(int? productionOrderRowId = null)
        {
            // Deposit and product are copied into locals so the query expressions capture plain
            // values rather than the entity.
            int? depositId = Entity.DepositId;
            int productId = Entity.ProductId;
            // This branch counts job rows in any deposit. It is taken before the product check, so
            // it also runs when the product id is 0.
            if (!productionOrderRowId.IsNullOrZero())
            {
                // For a job, the stock already moved for it counts.
                return Read(db => db.ProductTransactionRows
                    .Where(x => !x.IsDeleted && !x.ProductTransaction.IsDeleted && x.ProductId == productId && x.ProductionOrderRowId == productionOrderRowId)
                    .Select(x => (decimal?)x.MainQuantity).Sum() ?? 0);
            }
            // Without a product there is no stock; with no deposit on the request, every deposit
            // is summed. Quantities are signed, so +10 and −4 give 6, and no matching rows gives a
            // null sum returned as 0.
            if (productId == 0)
                return 0;
            return Read(db => db.ProductTransactionRows
                .Where(x => !x.IsDeleted && !x.ProductTransaction.IsDeleted && x.ProductId == productId
                            && (depositId == null || x.ProductTransaction.DepositId == depositId))
                .Select(x => (decimal?)x.MainQuantity).Sum() ?? 0);
        }

        #endregion

        #region Document number

        /// <summary>
        /// Gives a new request its document number from the purchase requests' counter (the
        /// series' one when the request has a series), dated today.
        /// </summary>
        public void SetDocumentNumber()
        {
            // A request that already has a number keeps it, so repeat calls change nothing.
            if (!string.IsNullOrEmpty(Entity.DocumentNumber))
                return;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Counters are found through the table record named PurchaseRequests. Without that
                // record or without any counter, the request stays unnumbered and undated.
                var table = dbContext.Tables.FirstOrDefault(x => x.Name == "PurchaseRequests");
                if (table == null)
                    return;
                // The series' counter is tried first and the general one is the fallback.
                var counter = CountersViewModel.GetCounter(table.Id, dbContext, Entity.SeriesId) ?? CountersViewModel.GetCounter(table.Id, dbContext);
                if (counter == null)
                    return;
                Entity.DocumentNumber = counter.GetNextAvailableCode(null, Entity);
                // The date is filled only when unset, so a date chosen before numbering is kept.
                if (Entity.DocumentDate == default)
                    Entity.DocumentDate = DateTime.Today;
            }
        }

        /// <summary>
        /// After a new request is saved: it stands opened, asked by the current user.
        /// </summary>
        public void AfterSaveWhenNew(ErpDatabaseContainer dbContext)
        {
            // Only unset values are filled. The opened status is the first of AvailableStatus, and
            // with no session the applicant stays 0. SaveChanges writes them only if Entity is
            // tracked by the given context.
            if (Entity.StatusId == 0)
                Entity.StatusId = AvailableStatus.First();
            if (Entity.ApplicantUserId == 0)
                Entity.ApplicantUserId = SessionHandler.CurrentSession?.UserId ?? 0;
            dbContext.SaveChanges();
        }

        #endregion

        #region States

        public static void SetPurchaseRequestState(ErpDatabaseContainer dbContext, int purchaseRequestId, int statusId, int? grantingUserId = null)
        {
            var request = dbContext.PurchaseRequests.FirstOrDefault(x => x.Id == purchaseRequestId);
            if (request == null)
                return;
            request.StatusId = statusId;
            // The granting user is the given one, else the session's user, else the one already
            // stored. Nothing is saved here, callers must save, and an id with no request is
            // skipped.
            request.GrantingUserId = grantingUserId ?? SessionHandler.CurrentSession?.UserId ?? request.GrantingUserId;
            request.UpdatedAt = DateTime.Now;
        }

        /// <summary>
        /// A request is unavailable when it is missing or deleted, held by another user, or no
        /// longer open.
        /// </summary>
        public static bool IsUnavailable(int purchaseRequestId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var request = dbContext.PurchaseRequests.AsNoTracking().FirstOrDefault(x => x.Id == purchaseRequestId);
                if (request == null || request.IsDeleted)
                    return true;
                // A request held by another user is unavailable to everyone but its holder; with
                // no session, any holder makes it unavailable.
                if (!request.InChargeUserId.IsNullOrZero() && request.InChargeUserId != SessionHandler.CurrentSession?.UserId)
                    return true;
                return !AvailableStatus.Contains(request.StatusId);
            }
        }

        public static bool CanCreatePurchaseQuote(int purchaseRequestId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var request = dbContext.PurchaseRequests.AsNoTracking().FirstOrDefault(x => x.Id == purchaseRequestId);
                // Quoting needs a supplier, because new quotes are grouped by supplier, and an
                // open, live request.
                return request != null && !request.IsDeleted && request.SupplierId.HasValue && AvailableStatus.Contains(request.StatusId);
            }
        }

        /// <summary>
        /// A request may be ordered when it is live, open, has a supplier, and, once quoted, one
        /// of its quote rows closed with the positive code.
        /// </summary>
        public static bool CanCreatePurchaseOrder(int purchaseRequestId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // A request never quoted needs no positive quote. A quoted one needs at least one
                // live quote row whose closing code carries the positive result.
                bool quoted = dbContext.PurchaseQuoteRows.Any(x => !x.IsDeleted && x.PurchaseRequestId == purchaseRequestId);
                if (quoted && !dbContext.PurchaseQuoteRows.Any(x => !x.IsDeleted && x.PurchaseRequestId == purchaseRequestId && x.ClosingCode.ResultId == ClosingCodeModel.PositiveClosingCodeId))
                    return false;
                var request = dbContext.PurchaseRequests.AsNoTracking().FirstOrDefault(x => x.Id == purchaseRequestId);
                return request != null && !request.IsDeleted && request.SupplierId != null && AvailableStatus.Contains(request.StatusId);
            }
        }

        public static bool RejectRequests(List<int> checkedIds, ErpDatabaseContainer dbContext)
        {
            try
            {
                // Each id is set to rejected, with the current user as granting user, and one save
                // writes them all. Any exception, whether from a lookup or the save, becomes
                // false.
                foreach (int id in checkedIds)
                    SetPurchaseRequestState(dbContext, id, RejectedStatusId);
                dbContext.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool RejectRequests(ObservableCollection<PurchaseRequestModel> checkedModels, ErpDatabaseContainer dbContext) =>
            RejectRequests(checkedModels.Select(x => x.Entity.Id).ToList(), dbContext);

        /// <summary>
        /// Gives the requests a supplier and its terms (payment, deadline, carriage, transport,
        /// currency and rate) and the supplier's catalogue price where it has one. With
        /// recalculate, each request keeps the supplier it has and gets its terms and price again.
        /// </summary>
        public static bool AssignSupplierAndRecalculate(List<int> checkedIds, int supplierId, ErpDatabaseContainer dbContext, bool recalculate = false)
        {
            try
            {
                foreach (var request in dbContext.PurchaseRequests.Where(x => checkedIds.Contains(x.Id)).ToList())
                {
                    // With recalculate, each request keeps its own supplier. A supplier that is
                    // not found makes First throw, and the call returns false before its save.
                    int requestSupplierId = recalculate ? request.SupplierId.GetValueOrDefault() : supplierId;
                    var supplier = dbContext.Suppliers.First(x => x.Id == requestSupplierId);
                    // The rate is the newest live exchange rate of the supplier's currency, by
                    // date; with none on record it is 1.
                    decimal rate = dbContext.ExchangeRates.Where(x => x.CurrencyId == supplier.CurrencyId && !x.IsDeleted)
                        .OrderByDescending(x => x.Date).Select(x => x.ExchangeRateValue).DefaultIfEmpty(1).FirstOrDefault();
                    request.SupplierId = supplier.Id;
                    request.PaymentMethodId = supplier.PaymentMethodId;
                    request.DeadlineId = supplier.DeadlineId;
                    request.CarriageTypeId = supplier.CarriageTypeId;
                    request.TransportTypeId = supplier.TransportTypeId;
                    request.CurrencyId = supplier.CurrencyId;
                    request.ExchangeRateValue = rate;
                    // The catalogue in force today, its row for the largest quantity not above the
                    // requested one.
                    DateTime today = DateTime.Today;
                    // The requested quantity is truncated for the catalogue match. Example: 7.9
                    // becomes 7, so with live rows for 1, 5 and 10 the row for 5 is chosen. Rows
                    // without a price and catalogues outside their dates are skipped.
                    int quantity = (int)request.MainQuantity;
                    var catalogRow = dbContext.PurchaseCatalogRows
                        .Where(x => !x.IsDeleted && !x.PurchaseCatalog.IsDeleted && x.PurchaseCatalog.ProductId == request.ProductId && x.PurchaseCatalog.SupplierId == supplier.Id
                                    && x.PurchaseCatalog.EffectiveDate <= today && x.PurchaseCatalog.ExpirationDate >= today && x.Quantity <= quantity && x.ValuePerUnit != null)
                        .OrderByDescending(x => x.Quantity).FirstOrDefault();
                    // Without a matching row the prices stay as they were. Otherwise the main
                    // price follows the catalogue price: 3.00 per kg for 6 kg over 2 pieces gives
                    // 9.00, and with a main quantity of 0 it takes the catalogue price unchanged.
                    if (catalogRow != null)
                    {
                        request.InvoiceValuePerUnit = catalogRow.ValuePerUnit;
                        request.ValuePerUnit = request.MainQuantity != 0 ? catalogRow.ValuePerUnit * request.InvoiceQuantity / request.MainQuantity : catalogRow.ValuePerUnit;
                    }
                }
                dbContext.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Quotes and orders

        /// <summary>
        /// Ids with no request are ignored. Neither branch changes the requests' status.
        /// </summary>
        public static List<PurchaseQuote> CreateOrQueuePurchaseQuotes(List<int> checkedIds, ErpDatabaseContainer dbContext, int? purchaseQuoteId = null)
        {
            var requests = dbContext.PurchaseRequests.Where(x => checkedIds.Contains(x.Id)).ToList();
            // With a quote id, the requests become rows of that existing quote and are saved at
            // once. First throws when the quote is missing or deleted.
            if (!purchaseQuoteId.IsNullOrZero())
            {
                var purchaseQuote = dbContext.PurchaseQuotes.Include(nameof(PurchaseQuote.PurchaseQuoteRows)).First(x => x.Id == purchaseQuoteId && !x.IsDeleted);
                foreach (var request in requests)
                    purchaseQuote.PurchaseQuoteRows.Add(BuildPurchaseQuoteRow(purchaseQuote.Id, request, dbContext));
                dbContext.SaveChanges();
                return new List<PurchaseQuote> { purchaseQuote };
            }

            // All or nothing: every request needs a supplier; one quote per supplier.
            if (requests.Any(x => !x.SupplierId.HasValue))
                return new List<PurchaseQuote>();
            // Nothing is saved in this branch: the new quotes, their rows and their numbers are
            // only built and returned to the caller.
            var purchaseQuotes = new List<PurchaseQuote>();
            foreach (var group in requests.GroupBy(x => x.SupplierId.Value))
            {
                var supplier = dbContext.Suppliers.First(x => x.Id == group.Key);
                var quote = new PurchaseQuote
                {
                    Date = DateTime.Now.Date,
                    SupplierId = supplier.Id,
                    PaymentMethodId = supplier.PaymentMethodId,
                    DeadlineId = supplier.DeadlineId,
                    CarriageTypeId = supplier.CarriageTypeId,
                    TransportTypeId = supplier.TransportTypeId,
                    UserId = SessionHandler.CurrentSession?.UserId
                };
                // A quote the counter cannot number gets PurchaseQuoteModel.EmptyDocumentNumber
                // and is still returned.
                if (!PurchaseQuoteModel.GetCounter(quote))
                    quote.DocumentNumber = PurchaseQuoteModel.EmptyDocumentNumber;
                // The new quote's Id is still 0 here, so the rows are linked through the quote's
                // row collection rather than by that id.
                foreach (var request in group)
                    quote.PurchaseQuoteRows.Add(BuildPurchaseQuoteRow(quote.Id, request, dbContext));
                purchaseQuotes.Add(quote);
            }
            return purchaseQuotes;
        }

        private static PurchaseQuoteRow BuildPurchaseQuoteRow(int purchaseQuoteId, PurchaseRequest request, ErpDatabaseContainer dbContext)
        {
            // A missing product only leaves the descriptions null. A missing price becomes 0 and a
            // missing delivery date becomes today.
            var product = dbContext.Products.FirstOrDefault(x => x.Id == request.ProductId);
            return new PurchaseQuoteRow
            {
                PurchaseQuoteId = purchaseQuoteId,
                ProductId = request.ProductId,
                Description1 = product?.Description1,
                Description2 = product?.Description2,
                Description3 = product?.Description3,
                Quantity = request.MainQuantity,
                InvoiceValuePerUnit = request.InvoiceValuePerUnit ?? default,
                InvoiceMeasureUnitId = request.InvoiceMeasureUnitId,
                ShippingDate = request.DeliveryDate ?? DateTime.Now.Date,
                PurchaseRequestId = request.Id,
                IsClosed = false
            };
        }

        public static List<int> CreatePurchaseOrders(ObservableCollection<PurchaseRequestModel> checkedModels, ErpDatabaseContainer dbContext) =>
            CreateOrQueuePurchaseOrders(checkedModels.Select(x => x.Entity.Id).ToList(), dbContext);

        /// <summary>
        /// Both wrappers pass the models' entity ids; the queuing one drops the returned ids.
        /// </summary>
        public static void QueuePurchaseRequestsToPurchaseOrder(int purchaseOrderId, ObservableCollection<PurchaseRequestModel> checkedModels, ErpDatabaseContainer dbContext) =>
            CreateOrQueuePurchaseOrders(checkedModels.Select(x => x.Entity.Id).ToList(), dbContext, purchaseOrderId);

        /// <summary>
        /// Orders the requests: onto the given purchase order, or as new orders, one per supplier
        /// and series, in the purchase orders' deposit; the requests are then accepted. Returns the
        /// ids of the orders written (none when a request has no supplier or nothing is set up).
        /// </summary>
        public static List<int> CreateOrQueuePurchaseOrders(List<int> checkedIds, ErpDatabaseContainer dbContext, int? purchaseOrderId = null)
        {
            var requests = dbContext.PurchaseRequests.Where(x => checkedIds.Contains(x.Id)).ToList();
            if (!purchaseOrderId.IsNullOrZero())
            {
                var purchaseOrder = dbContext.PurchaseOrders.Include("PurchaseOrderRows").Include("Supplier").First(x => x.Id == purchaseOrderId && !x.IsDeleted);
                // Numbering continues after the highest live row, so live rows 1, 2 and 4 give 5,
                // 6 and so on to the new ones. An order with no live rows starts at 1.
                int rowNumber = purchaseOrder.PurchaseOrderRows.Where(x => !x.IsDeleted).Select(x => x.RowNumber).DefaultIfEmpty(0).Max() + 1;
                foreach (var request in requests)
                {
                    purchaseOrder.PurchaseOrderRows.Add(BuildPurchaseOrderRow(purchaseOrder.SupplierId, request, rowNumber++, dbContext));
                    // Each request is accepted in the same save as its row, and the order id is
                    // returned only when that save wrote something.
                    SetPurchaseRequestState(dbContext, request.Id, AcceptedStatusId);
                }
                return dbContext.SaveChanges() > 0 ? new List<int> { purchaseOrder.Id } : new List<int>();
            }

            // Every request needs a supplier or nothing is ordered; an empty selection also
            // returns no ids.
            if (!requests.Any() || requests.Any(x => x.SupplierId == null))
                return new List<int>();
            // The default deposit and default status are looked up once for all groups; with no
            // default status the orders get status 0.
            string depositCode = AppSettings.GetValue("DepositInformations.PurchaseOrdersDepositCode");
            var defaultDeposit = string.IsNullOrEmpty(depositCode) ? null : dbContext.Deposits.FirstOrDefault(x => x.Code == depositCode);
            int? statusId = dbContext.PurchaseOrderStatuses.Where(x => !x.IsDeleted && x.IsDefault).Select(x => (int?)x.Id).FirstOrDefault();

            var purchaseOrders = new List<PurchaseOrder>();
            // Orders are split by supplier and series, and a request without a series counts as
            // series 0. Example: three requests for supplier 5, two in series 2 and one in none,
            // give two orders.
            foreach (var group in requests.GroupBy(x => new { SupplierId = x.SupplierId.Value, SeriesId = x.SeriesId.GetValueOrDefault() }))
            {
                var supplier = dbContext.Suppliers.First(x => x.Id == group.Key.SupplierId);
                var first = group.First();
                // A series order takes the first live deposit of its series, else the default one.
                var deposit = group.Key.SeriesId != 0
                    ? dbContext.Deposits.FirstOrDefault(x => x.SeriesId == group.Key.SeriesId && !x.IsDeleted) ?? defaultDeposit
                    : defaultDeposit;
                // Terms, deposit, currency, rate, discounts and reason come from the group's first
                // request, falling back to the supplier's or to defaults. The other requests'
                // values are not used, and the first request's deposit wins over the series one.
                var purchaseOrder = new PurchaseOrder
                {
                    DocumentDate = DateTime.Now.Date,
                    SupplierId = supplier.Id,
                    PaymentMethodId = (first.PaymentMethodId ?? supplier.PaymentMethodId).GetValueOrDefault(),
                    DeadlineId = first.DeadlineId ?? supplier.DeadlineId,
                    CarriageTypeId = first.CarriageTypeId ?? supplier.CarriageTypeId,
                    TransportTypeId = first.TransportTypeId ?? supplier.TransportTypeId,
                    DepositId = (first.DepositId ?? deposit?.Id).GetValueOrDefault(),
                    SeriesId = group.Key.SeriesId == 0 ? null : group.Key.SeriesId,
                    CurrencyId = (first.CurrencyId ?? supplier.CurrencyId).GetValueOrDefault(),
                    ExchangeRateValue = first.ExchangeRateValue ?? 1,
                    Discount1 = first.Discount1 ?? 0,
                    Discount2 = first.Discount2 ?? 0,
                    UserId = SessionHandler.CurrentSession?.UserId,
                    StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed"),
                    Price = decimal.Zero,
                    PurchaseOrderStatusId = statusId ?? 0,
                    PurchaseOrderReasonId = first.PurchaseOrderReasonId ?? PurchaseOrderModel.GetDefaultPurchaseOrderReason(false),
                };
                // When a group cannot be numbered, the method returns no ids before anything is
                // saved.
                if (!RequirementModel.GetCounter(purchaseOrder))
                    return new List<int>();
                // New orders number their rows from 1, in the order the group holds the requests.
                int rowNumber = 1;
                foreach (var request in group)
                    purchaseOrder.PurchaseOrderRows.Add(BuildPurchaseOrderRow(supplier.Id, request, rowNumber++, dbContext));
                dbContext.PurchaseOrders.Add(purchaseOrder);
                purchaseOrders.Add(purchaseOrder);
            }

            // Orders are saved first and requests are accepted only afterwards, so a save that
            // writes nothing leaves them open. The ids are read after saving, once the database
            // has assigned them.
            if (dbContext.SaveChanges() == 0)
                return new List<int>();
            foreach (var request in requests)
                SetPurchaseRequestState(dbContext, request.Id, AcceptedStatusId);
            dbContext.SaveChanges();
            return purchaseOrders.Select(x => x.Id).ToList();
        }

        /// <summary>
        /// Row discounts come from the product category's supplier discounts only when the product
        /// has a category and a supplier is known; otherwise they are 0.
        /// </summary>
        private static PurchaseOrderRow BuildPurchaseOrderRow(int? supplierId, PurchaseRequest request, int rowNumber, ErpDatabaseContainer dbContext)
        {
            // The product must exist, because First throws otherwise. Missing sizes, grammage and
            // prices become 0, and a missing delivery date becomes today.
            var product = dbContext.Products.First(x => x.Id == request.ProductId);
            return new PurchaseOrderRow
            {
                PurchaseRequestId = request.Id,
                RowNumber = rowNumber,
                ProductId = request.ProductId,
                ProductCategoryId = product.ProductCategoryId,
                Description1 = product.Description1,
                Description2 = product.Description2,
                Description3 = product.Description3,
                Dimension1 = product.Dimension1.GetValueOrDefault(),
                Dimension2 = product.Dimension2.GetValueOrDefault(),
                Dimension3 = product.Dimension3.GetValueOrDefault(),
                Grammage = product.Grammage.GetValueOrDefault(),
                MainQuantity = request.MainQuantity,
                MainMeasureUnitId = request.MainMeasureUnitId,
                InvoiceQuantity = request.InvoiceQuantity,
                InvoiceMeasureUnitId = request.InvoiceMeasureUnitId,
                ValuePerUnit = request.ValuePerUnit.GetValueOrDefault(),
                InvoiceValuePerUnit = request.InvoiceValuePerUnit.GetValueOrDefault(),
                DeliveryDate = request.DeliveryDate ?? DateTime.Today,
                Discount1 = product.ProductCategoryId.HasValue && supplierId.HasValue ? ProductCategoryDiscountModel.GetSupplierRowDiscount1(product.ProductCategoryId.Value, supplierId.Value) : 0m,
                Discount2 = product.ProductCategoryId.HasValue && supplierId.HasValue ? ProductCategoryDiscountModel.GetSupplierRowDiscount2(product.ProductCategoryId.Value, supplierId.Value) : 0m,
                IsClosed = false,
                PlantId = request.PlantId,
                VatId = product.VatId,
                PurchaseReferenceDate = request.PurchaseReferenceDate,
                PurchaseReference = request.PurchaseReference,
                PurchaseReferenceRow = request.PurchaseReferenceRow?.ToString(),
                PreExpensePerUnit = request.PreExpensePerUnit,
                ProductionOrderRowId = request.ProductionOrderRowId,
                CostCenterId = request.CostCenterId,
            };
        }

        /// <summary>
        /// A transformation (consumption) of the requested products from the requests' deposit,
        /// with the consumption transaction type, one row per request; null when the type is not
        /// set up or a request has no deposit.
        /// </summary>
        public static DynaTransformationProductTransactionModel CreateConsumeProductTransaction(List<int> purchaseRequestIds, ErpDatabaseContainer dbContext)
        {
            // The transaction type is read in its own context, apart from dbContext, and without
            // it nothing is built.
            var transactionType = ConsumeTransactionType;
            if (transactionType == null)
                return null;
            var requests = dbContext.PurchaseRequests.Include(x => x.Product).Where(x => purchaseRequestIds.Contains(x.Id)).ToList();
            // Every request must have a deposit, and the transaction takes the first request's
            // deposit.
            if (!requests.Any() || requests.Any(x => x.DepositId == null))
                return null;

            // The transaction is built but neither added nor saved. The caller gets it wrapped in
            // the model, and the requests' statuses are untouched.
            var productTransaction = new ProductTransaction
            {
                TransactionTypeId = transactionType.Id,
                DepositId = requests.First().DepositId.Value,
                DocumentDate = DateTime.Today,
                UserId = SessionHandler.CurrentSession?.UserId,
            };
            int rowNumber = 1;
            foreach (var request in requests)
            {
                // Quantities are always made negative so the row takes stock out, so a request for
                // 5 or −5 both give −5. Rows are numbered from 1 in the order the requests were
                // loaded, and each keeps its request and job link.
                productTransaction.ProductTransactionRows.Add(new ProductTransactionRow
                {
                    RowNumber = rowNumber++,
                    ProductId = request.ProductId,
                    Description1 = request.Product?.Description1,
                    Description2 = request.Product?.Description2,
                    Description3 = request.Product?.Description3,
                    MainQuantity = -Math.Abs(request.MainQuantity),
                    MainMeasureUnitId = request.MainMeasureUnitId,
                    InvoiceQuantity = -Math.Abs(request.InvoiceQuantity),
                    InvoiceMeasureUnitId = request.InvoiceMeasureUnitId,
                    ValuePerUnit = request.ValuePerUnit,
                    InvoiceValuePerUnit = request.InvoiceValuePerUnit,
                    ProductionOrderRowId = request.ProductionOrderRowId,
                    PurchaseRequestId = request.Id,
                });
            }
            return new DynaTransformationProductTransactionModel(productTransaction);
        }

        #endregion

        public override bool Validate()
        {
            // The validator is created on first validation and reused afterwards; one set
            // beforehand is kept.
            if (Validator == null)
                Validator = new PurchaseRequestValidator();
            return base.Validate();
        }
    }
}
