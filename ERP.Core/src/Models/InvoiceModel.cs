/*
 * Wraps an Invoice entity as an editable model whose setters copy customer defaults and raise
 * change notifications, while static properties read invoice state ids from application settings
 * on every access. Saving assigns a document number from this table's counter when none is set,
 * and deleting moves each linked product transaction to the printed state id before removing the
 * rows and the invoice. CalculateRowAdditionalExpenses collects the order expenses reachable from
 * an invoice row's delivery and attaches a quantity-based share of each to the row.
 * ParseInheritedAttachments walks each row back to its transaction, BOM and orders to gather
 * attachments. Some methods open their own context from the selected connection string; the others
 * work in the caller's context.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.Models
{
    public class InvoiceModel : BaseModel<Invoice, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Setting a customer also replaces the invoice's payment method, deadline and currency
        /// with that customer's values, so any earlier manual choice of these is overwritten.
        /// </summary>
        public int CustomerId
        {
            get => Entity.CustomerId;
            set
            {
                Entity.CustomerId = value;

                // A null or zero id clears nothing and copies nothing; only the id itself changes.
                if (!MathExtensions.IsNullOrZero(Entity.CustomerId))
                {

                    // A short-lived context is opened on each set, so the lookup does not depend
                    // on any context the caller holds.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws when no customer has this id, so the setter fails on an
                        // unknown id.
                        var Customer = dbContext.Customers.Where(x => x.Id == Entity.CustomerId).First();

                        Entity.PaymentMethodId = Customer.PaymentMethodId;
                        Entity.DeadlineId = Customer.DeadlineId;
                        Entity.CurrencyId = Customer.CurrencyId;
                    }
                }

                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        /// <summary>
        /// Read-only view of StateId that runs a database query on every get. It returns null when
        /// StateId is null or zero, when no item matches, or when the matching item is
        /// soft-deleted.
        /// </summary>
        public ComboBoxItem State
        {
            get
            {
                if (MathExtensions.IsNullOrZero(Entity.StateId))
                    return null;

                // AsNoTracking means the returned item is not attached to any context, which
                // matters because this context is disposed right after the query.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return dbContext.ComboBoxItems.Where(x => x.Id == Entity.StateId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
            }
        }


        public int StateId
        {
            get => Entity.StateId;
            set
            {
                Entity.StateId = value;
                // Only State is notified, since the bound display reads the item through State,
                // which re-queries on the next get.
                NotifyPropertyChanged(nameof(State));
            }
        }


        /// <summary>
        /// These ids are read from application settings under fixed keys on every access and are
        /// not cached, so a changed setting takes effect on the next read.
        /// </summary>
        public static int EditingStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing");

        public static int PrintedStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");

        public static int SentForAccountingStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:SentForAccounting");

        public static int WaitingForAccountingStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:WaitingForAccounting");

        public static int AccountedStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Accounted");

        public InvoiceModel() : base() { }

        public InvoiceModel(int InvoiceId, ErpDatabaseContainer dbContext) : base(InvoiceId, dbContext) { }

        public InvoiceModel(int InvoiceId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(InvoiceId, dbContext, defaultIncludes) { }

        /// <summary>
        /// A null argument is replaced by a fresh Invoice, so Entity is never null after this
        /// constructor.
        /// </summary>
        public InvoiceModel(Invoice entity = null) : base(entity != null ? entity : new Invoice()) { }



        /// <summary>
        /// Works on one invoice row whose product transaction row came from a delivery. Expenses
        /// come from four sources: the delivery's production order row, its sales order row, and
        /// expenses on the whole sales order or production order that have neither row id set. Each
        /// source expense gets a new OrderExpense copy pointing back to it through
        /// OriginalAdditionalExpenseId, and the copy is added to the row's collection. Nothing is
        /// saved here; the caller's SaveChanges writes the copies.
        /// </summary>
        public static async Task CalculateRowAdditionalExpenses(ErpDatabaseContainer dbContext, InvoiceRow invoiceRow)
        {
            // Transaction rows without a delivery are filtered out, so orderInformations is null
            // for them and no expenses are added. Missing order links are projected as 0 so that
            // the checks below can skip them.
            var orderInformations = await dbContext.ProductTransactionRows
                        .Where(x => x.Id == invoiceRow.ProductTransactionRowId
                                        && x.DeliveryId != null)
                        .Select(x => new
                        {
                            ProductionOrderRowId = x.Delivery.ProductionOrderRowId,
                            SalesOrderRowId = x.Delivery.SalesOrderRowId,
                            SalesOrderId = x.Delivery.SalesOrderRowId.HasValue ? x.Delivery.SalesOrderRow.SalesOrderId : 0,
                            ProductionOrderId = x.Delivery.ProductionOrderRowId != null ? x.Delivery.ProductionOrderRow.ProductionOrderId : 0
                        }).FirstOrDefaultAsync();


            if (orderInformations != null)
            {
                // Starts empty and grows by Concat, so any mix of the four sources can contribute,
                // including none.
                IEnumerable<ERP.Database.OrderExpense> orderExpenses = new List<ERP.Database.OrderExpense>();

                if (!orderInformations.ProductionOrderRowId.IsNullOrZero())
                {
                    var orderExpensesTemp = await dbContext.OrderExpenses
                        .Where(x => x.ProductionOrderRowId != null
                                && x.ProductionOrderRowId == orderInformations.ProductionOrderRowId.Value
                                && !x.IsDeleted).ToListAsync();

                    orderExpenses = orderExpenses.Concat(orderExpensesTemp);
                }

                if (!orderInformations.SalesOrderRowId.IsNullOrZero())
                {
                    var orderExpensesTemp = await dbContext.OrderExpenses
                        .Where(x => x.SalesOrderRowId != null
                                && x.SalesOrderRowId == orderInformations.SalesOrderRowId.Value
                                && !x.IsDeleted).ToListAsync();

                    orderExpenses = orderExpenses.Concat(orderExpensesTemp);
                }

                // Order-level expenses are matched on OrderId with both row ids null. This keeps
                // expenses already found through a row from being counted a second time here.
                if (!MathExtensions.IsNullOrZero(orderInformations.SalesOrderId))
                {
                    var orderExpensesTemp = await dbContext.OrderExpenses
                        .Where(x => x.SalesOrderRowId == null
                                && x.ProductionOrderRowId == null
                                && x.OrderId == orderInformations.SalesOrderId
                                && !x.IsDeleted).ToListAsync();

                    orderExpenses = orderExpenses.Concat(orderExpensesTemp);
                }


                // The same OrderId column is matched for production orders as for sales orders.
                if (!MathExtensions.IsNullOrZero(orderInformations.ProductionOrderId))
                {
                    var orderExpensesTemp = await dbContext.OrderExpenses
                        .Where(x => x.SalesOrderRowId == null
                                && x.ProductionOrderRowId == null
                                && x.OrderId == orderInformations.ProductionOrderId
                                && !x.IsDeleted).ToListAsync();

                    orderExpenses = orderExpenses.Concat(orderExpensesTemp);
                }

                // ToList forces the chained Concat sequence to be evaluated once before the loop
                // starts.
                foreach (var orderExpense in orderExpenses.ToList())
                {
                    var invoiceRowAdditionalExpense = new ERP.Database.OrderExpense();

                    invoiceRowAdditionalExpense.OriginalAdditionalExpenseId = orderExpense.Id;
                    invoiceRowAdditionalExpense.ProductId = orderExpense.ProductId;
                    invoiceRowAdditionalExpense.Expense = 0;

                    // The share is computed from the original expense's id and this row's invoiced
                    // quantity.
                    invoiceRowAdditionalExpense.Expense = await _getDocumentExpenseFromOrderExpense(dbContext,
                                                                                                        invoiceRowAdditionalExpense.OriginalAdditionalExpenseId.Value,
                                                                                                        invoiceRow.Quantity);
                    // A zero or negative share, such as an expense with nothing left to charge,
                    // adds no copy to the row.
                    if (invoiceRowAdditionalExpense.Expense > 0)
                        invoiceRow.OrderExpenses.Add(invoiceRowAdditionalExpense);
                }
            }
        }


        /// <summary>
        /// Returns the part of one order expense that applies to the given invoiced quantity, never
        /// more than what remains after earlier copies. FirstAsync throws when the original expense
        /// id does not exist.
        /// </summary>
        private static async Task<decimal> _getDocumentExpenseFromOrderExpense(ErpDatabaseContainer dbContext, int originalAdditionalExpenseId, decimal quantity)
        {
            var orderExpense = await dbContext.OrderExpenses.Where(x => x.Id == originalAdditionalExpenseId).FirstAsync();

            // Sums the non-deleted copies already stored in the database that point back to this
            // expense. Copies only added in memory are not counted. DefaultIfEmpty(0) makes the
            // sum 0 when there are none, so SumAsync does not fail on an empty set.
            decimal accountedExpense = await dbContext.OrderExpenses.Where(x => x.OriginalAdditionalExpenseId == orderExpense.Id && !x.IsDeleted)
                                                                     .Select(x => x.Expense).DefaultIfEmpty(0).SumAsync();

            // Total quantity of the order row
            decimal originalOrderRowQuantity = 0;

            // An order-level expense with no row ids uses the total quantity of all live rows of
            // the order as its divisor.
            if (!orderExpense.OrderId.IsNullOrZero()) // Sales or production order
            {
                if (orderExpense.SalesOrderRowId.IsNullOrZero() && orderExpense.ProductionOrderRowId.IsNullOrZero()) // Sales or production order row (if 0)
                {
                    // Sum of sales order rows
                    originalOrderRowQuantity = await dbContext.SalesOrderRows.Where(x => x.SalesOrderId == orderExpense.OrderId
                                                                                             && !x.IsDeleted)
                                                                             .Select(x => x.Quantity)
                                                                             .DefaultIfEmpty(0).SumAsync();

                    // Production order rows are summed only when the sales order rows sum to zero,
                    // because the same OrderId can refer to either kind of order.
                    if (MathExtensions.IsNullOrZero(originalOrderRowQuantity))
                    {
                        // Sum of production order rows
                        originalOrderRowQuantity = await dbContext.ProductionOrderRows.Where(x => x.ProductionOrderId == orderExpense.OrderId
                                                                                           && !x.IsDeleted)
                                                                           .Select(x => x.Quantity)
                                                                           .DefaultIfEmpty(0).SumAsync();
                    }
                }
            }


            // A row-level expense uses that single row's quantity and overwrites any order-level
            // total. When both row ids are set, the production order row check below runs last and
            // its quantity is the one used.
            if (!orderExpense.SalesOrderRowId.IsNullOrZero()) // Sales order rows
            {
                originalOrderRowQuantity = await dbContext.SalesOrderRows.Where(x => x.Id == orderExpense.SalesOrderRowId.Value
                                                                                         && !x.IsDeleted)
                                                                         .Select(x => x.Quantity)
                                                                         .DefaultIfEmpty(0).SumAsync();
            }

            if (!orderExpense.ProductionOrderRowId.IsNullOrZero()) // Production order rows
            {
                originalOrderRowQuantity = await dbContext.ProductionOrderRows.Where(x => x.Id == orderExpense.ProductionOrderRowId.Value
                                                                                           && !x.IsDeleted)
                                                                  .Select(x => x.Quantity)
                                                                  .DefaultIfEmpty(0).SumAsync();
            }

            // Expense share is proportional to the invoiced quantity. For example, an expense of
            // 100 on an order row of 40 units, with 10 units invoiced, gives 100 / 40 * 10 =
            // 25.00, rounded to 2 decimals. If no live order quantity was found, nothing is
            // charged.
            if (originalOrderRowQuantity == 0)
                return 0;

            // Dividing before multiplying keeps the unit share. For example, 100 / 40 = 2.5 per
            // unit, and 2.5 * 10 = 25.00.
            var calculatedOrderExpense = Math.Round(orderExpense.Expense / originalOrderRowQuantity * quantity, 2);

            // Caps the share at the expense total. For example, with a total of 100, 90 already
            // charged and a new share of 25, the sum is 115, which is over 100, so 10 is returned.
            if (accountedExpense + calculatedOrderExpense <= orderExpense.Expense)
            {
                return calculatedOrderExpense;
            }
            else
            {
                // Gives 0 or a negative amount when earlier copies already reach or pass the
                // total. The caller drops such results.
                return orderExpense.Expense - accountedExpense;
            }
        }

        /// <summary>
        /// Sets default dates for a new invoice. The document and payment dates are today, and
        /// expiration is 999 days from today.
        /// </summary>
        public void Initialize()
        {
            Entity.DocumentDate = DateTime.Today;
            Entity.PaymentDate = DateTime.Today;
            Entity.ExpirationDate = DateTime.Today.AddDays(999);
        }

        /// <summary>
        /// Adds a detached entity so that SaveChanges inserts it; an entity already tracked by this
        /// context is just updated.
        /// </summary>
        public override Invoice Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.Invoices.Add(Entity);

            // A number is drawn from the counter for this model's table only when none is set, so
            // an existing number is never replaced.
            if (string.IsNullOrEmpty(Entity.DocumentNumber))
                Entity.DocumentNumber = CountersViewModel.GetCounter(this.Table.Id, dbContext).GetNextAvailableCode();

            var result = dbContext.SaveChanges();

            // Returns null when nothing was written.
            return result > 0 ? Entity : null;
        }

        /// <summary>
        /// Deletes the current entity by its id in the caller's context.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// Opens and later disposes its own context when none is passed; a context passed in is
        /// left open for the caller.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool contextCreated = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                contextCreated = true;
            }

            // First throws when no invoice has this id.
            var currentModel = dbContext.Invoices.Where(x => x.Id == id).First();

            var rows = dbContext.InvoiceRows.Where(x => x.InvoiceId == id).ToList();

            if (rows.Any())
            {
                // Only non-deleted rows have their transaction moved to the printed state id of
                // DynaOutboundProductTransactionModel and are removed; soft-deleted rows are left
                // as they are.
                foreach (var invoiceRow in rows.Where(x => !x.IsDeleted))
                {
                    // First throws when the row's transaction row is missing, so no change from
                    // this call is saved.
                    var productTransaction = dbContext.ProductTransactionRows.Where(x => x.Id == invoiceRow.ProductTransactionRowId).Select(x => x.ProductTransaction).First();
                    productTransaction.StateId = DynaOutboundProductTransactionModel.PrintedStateId;

                    dbContext.InvoiceRows.Remove(invoiceRow);
                }
            }

            // The state changes, row removals and invoice removal are written together by the
            // single SaveChanges below.
            dbContext.Invoices.Remove(currentModel);
            // The result is true when at least one row was deleted.
            var result = dbContext.SaveChanges();

            if (contextCreated)
                dbContext.Dispose();

            if (result > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Loads one invoice in a context that is disposed before returning, with tracking off.
        /// Only the include paths passed in are loaded with it, and null is returned when the id is
        /// not found.
        /// </summary>
        public override Invoice GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var set = (IQueryable<Invoice>)dbContext.Invoices;

                if (defaultIncludes != null)
                {
                    foreach (string includeItem in defaultIncludes)
                    {
                        // Each include is a navigation path string, and they are applied in the
                        // given order.
                        set = set.Include(includeItem);
                    }
                }

                return set.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Same loading rules as GetEntity, applied to every invoice that matches the predicate.
        /// </summary>
        public override IEnumerable<Invoice> GetEntities(System.Linq.Expressions.Expression<Func<Invoice, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var set = (IQueryable<Invoice>)dbContext.Invoices;

                if (defaultIncludes != null)
                {
                    foreach (string includeItem in defaultIncludes)
                    {
                        set = set.Include(includeItem);
                    }
                }

                // ToList runs the query while the context is still open; a lazy sequence would be
                // enumerated after the context is disposed.
                return set.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// For each non-deleted invoice row, collects attachments linked to its product
        /// transaction, the product's BOM, the delivery's sales and production order rows with
        /// their orders, and the transaction row's own production order row and its order. Each
        /// source is limited to the attachment types whose linking rule names that entity.
        /// </summary>
        public override List<Attachment> ParseInheritedAttachments(List<AttachmentTypeLinkingRule> attachmentUsageLinkingRules, ErpDatabaseContainer dbContext)
        {
            var inheritedAttachments = new List<Attachment>();

            foreach (var row in this.Entity.InvoiceRows.Where(x => !x.IsDeleted))
            {
                // First throws when a row's transaction row id matches nothing.
                var productTransactionRow = dbContext.ProductTransactionRows.Where(x => x.Id == row.ProductTransactionRowId).First();
                
                if (!MathExtensions.IsNullOrZero(productTransactionRow.ProductTransactionId))
                {
                    // The type ids are rebuilt for each row. With no matching rules the list is
                    // empty and no attachments match.
                    var attachmentAttachmentTypeIds = attachmentUsageLinkingRules.Where(x => x.AttachmentType.EntityName == nameof(ProductTransaction)).Select(x => x.AttachmentTypeId).ToList();
                    var attachments = dbContext.Attachments.Where(x => attachmentAttachmentTypeIds.Contains(x.AttachmentTypeId) && !x.IsDeleted && x.TableRecordId == productTransactionRow.ProductTransactionId).ToList();

                    foreach (var attachment in attachments)
                    {
                        // Only transaction attachments are checked for duplicates. The Concat
                        // calls below add without checking; repeats are removed before returning.
                        if (!inheritedAttachments.Any(x => x.Id == attachment.Id))
                        {
                            inheritedAttachments.Add(attachment);
                        }
                    }
                }

                if (!MathExtensions.IsNullOrZero(productTransactionRow.ProductId))
                {
                    // With no live BOM, FirstOrDefault yields 0, which the zero check below treats
                    // as absent.
                    int? bomId = dbContext.Boms.Where(x => x.ProductId == productTransactionRow.ProductId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

                    if (!bomId.IsNullOrZero())
                    {
                        var attachmentAttachmentTypeIds = attachmentUsageLinkingRules.Where(x => x.AttachmentType.EntityName == nameof(Bom)).Select(x => x.AttachmentTypeId).ToList();

                        inheritedAttachments = inheritedAttachments.Concat(dbContext.Attachments.Where(x => attachmentAttachmentTypeIds.Contains(x.AttachmentTypeId) && !x.IsDeleted && x.TableRecordId == bomId)).ToList();
                    }
                }

                // The delivery's order rows are optional, and a missing delivery, row or order
                // skips only that source.
                if (!productTransactionRow.DeliveryId.IsNullOrZero())
                {

                    var delivery = dbContext.Deliveries.Where(x => x.Id == productTransactionRow.DeliveryId).FirstOrDefault();

                    if (delivery != null)
                    {
                        if (!delivery.SalesOrderRowId.IsNullOrZero())
                        {
                            var salesOrderRow = dbContext.SalesOrderRows.Where(x => x.Id == delivery.SalesOrderRowId).FirstOrDefault();

                            if (salesOrderRow != null)
                            {
                                var attachmentAttachmentTypeIds = attachmentUsageLinkingRules.Where(x => x.AttachmentType.EntityName == nameof(SalesOrderRow)).Select(x => x.AttachmentTypeId).ToList();

                                inheritedAttachments = inheritedAttachments.Concat(dbContext.Attachments.Where(x => attachmentAttachmentTypeIds.Contains(x.AttachmentTypeId) && !x.IsDeleted && x.TableRecordId == salesOrderRow.Id)).ToList();

                                attachmentAttachmentTypeIds = attachmentUsageLinkingRules.Where(x => x.AttachmentType.EntityName == nameof(Order)).Select(x => x.AttachmentTypeId).ToList();

                                inheritedAttachments = inheritedAttachments.Concat(dbContext.Attachments.Where(x => attachmentAttachmentTypeIds.Contains(x.AttachmentTypeId) && !x.IsDeleted && x.TableRecordId == salesOrderRow.SalesOrderId)).ToList();
                            }
                        }

                        if (!delivery.ProductionOrderRowId.IsNullOrZero())
                        {
                            var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == delivery.ProductionOrderRowId).FirstOrDefault();

                            if (productionOrderRow != null)
                            {
                                var attachmentAttachmentTypeIds = attachmentUsageLinkingRules.Where(x => x.AttachmentType.EntityName == nameof(ProductionOrderRow)).Select(x => x.AttachmentTypeId).ToList();

                                inheritedAttachments = inheritedAttachments.Concat(dbContext.Attachments.Where(x => attachmentAttachmentTypeIds.Contains(x.AttachmentTypeId) && !x.IsDeleted && x.TableRecordId == productionOrderRow.Id)).ToList();

                                attachmentAttachmentTypeIds = attachmentUsageLinkingRules.Where(x => x.AttachmentType.EntityName == nameof(Order)).Select(x => x.AttachmentTypeId).ToList();

                                inheritedAttachments = inheritedAttachments.Concat(dbContext.Attachments.Where(x => attachmentAttachmentTypeIds.Contains(x.AttachmentTypeId) && !x.IsDeleted && x.TableRecordId == productionOrderRow.ProductionOrderId)).ToList();
                            }
                        }
                    }
                }

                // A production order row linked straight to the transaction row is handled apart
                // from any delivery link, so the same attachments can be found twice.
                if (!productTransactionRow.ProductionOrderRowId.IsNullOrZero())
                {
                    ProductionOrderRow productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == productTransactionRow.ProductionOrderRowId).FirstOrDefault();

                    if (productionOrderRow != null)
                    {
                        var attachmentAttachmentTypeIds = attachmentUsageLinkingRules.Where(x => x.AttachmentType.EntityName == nameof(ProductionOrderRow)).Select(x => x.AttachmentTypeId).ToList();

                        inheritedAttachments = inheritedAttachments.Concat(dbContext.Attachments.Where(x => attachmentAttachmentTypeIds.Contains(x.AttachmentTypeId) && !x.IsDeleted && x.TableRecordId == productionOrderRow.Id)).ToList();

                        attachmentAttachmentTypeIds = attachmentUsageLinkingRules.Where(x => x.AttachmentType.EntityName == nameof(Order)).Select(x => x.AttachmentTypeId).ToList();

                        inheritedAttachments = inheritedAttachments.Concat(dbContext.Attachments.Where(x => attachmentAttachmentTypeIds.Contains(x.AttachmentTypeId) && !x.IsDeleted && x.TableRecordId == productionOrderRow.ProductionOrderId)).ToList();
                    }
                }
            }

            // Duplicates from every source are removed by id, and the first occurrence of each is
            // kept.
            return inheritedAttachments.GroupBy(x => x.Id).Select(x => x.First()).ToList();
        }

        /// <summary>
        /// The validator is created on first use and reused after that.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
                Validator = new InvoiceValidator();

            return base.Validate();
        }

        /// <summary>
        /// Rules checked on the wrapped Invoice. Field names in messages come from resource labels.
        /// </summary>
        public class InvoiceValidator : AbstractValidator<BaseModel<Invoice, IGenericTable<ITableField>>>
        {
            public InvoiceValidator()
            {
                RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentNumber)
                            .MaximumLength(100).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.DeadlineId)
                            .NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.PaymentMethodId)
                            .NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.CurrencyId)
                            .NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"));

                // A null deposit passes; only an explicit 0 fails.
                RuleFor(productTransactionModel => productTransactionModel.Entity.DepositId)
                            .NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentDate)
                            .NotNull().WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.PaymentDate)
                            .NotNull().WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.PaymentDate.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.ExpirationDate)
                            .NotNull().WithName(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.ExpirationDate.Label"));
            }
        }
    }
}
