/*
 * Converts product transactions, a header plus numbered rows, between the ERP domain entity and
 * the MelsaNex object model, and writes received ones into the database. Decode and Encode map the
 * header field by field, handing each related object to its own parser and each row to
 * ProductTransactionRowMelsaNexParser; Encode also leaves out deleted rows and descriptive-type
 * rows. Store decodes a received model and looks for a live stored transaction with the same
 * document number, document day and transaction type code, building a new one when none is found.
 * It then updates agents and payment terms from the sent parties, copies discounts and exchange
 * rate, merges rows by row number through _setProductTransactionRows, and saves once.
 * EncodeForAssembly and the row merge both depend on the static TrayAssemblyHelper state.
 */
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Helpers;

namespace ERP.Serialization.MelsaNex.Parsers
{
    /// <summary>
    /// All members are static and the class keeps no fields; ambient settings come from
    /// TrayAssemblyHelper and DatabaseContextManager.
    /// </summary>
    public class ProductTransactionMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Builds an unattached entity whose references are decoded objects, not ids. A null model
        /// returns null, which is how Store(ProductTransactionObjectModel) passes a null through.
        /// </summary>
        public static ProductTransaction Decode(ProductTransactionObjectModel ProductTransactionObjectModel)
        {
            if (ProductTransactionObjectModel == null) return null;

            var entity = new ProductTransaction()
            {
                TransactionType = TransactionTypeMelsaNexParser.Decode(ProductTransactionObjectModel.transactionType),
                Supplier = SupplierMelsaNexParser.Decode(ProductTransactionObjectModel.supplier),
                Customer = CustomerMelsaNexParser.Decode(ProductTransactionObjectModel.customer)
            };
            // The destination parser's result is a wrapper and only its Destination is kept; the
            // null-conditional leaves entity.Destination null when no destination was sent.
            entity.Destination = DestinationMelsaNexParser.Decode(ProductTransactionObjectModel.destination)?.Destination;
            entity.Deposit = DepositMelsaNexParser.Decode(ProductTransactionObjectModel.deposit);
            entity.HolderDeposit = DepositMelsaNexParser.Decode(ProductTransactionObjectModel.holderDeposit);
            entity.Machine = MachineMelsaNexParser.Decode(ProductTransactionObjectModel.machine);
            entity.DocumentNumber = ProductTransactionObjectModel.documentNumber;
            entity.DocumentDate = ProductTransactionObjectModel.documentDate;
            entity.PaymentMethod = PaymentMethodMelsaNexParser.Decode(ProductTransactionObjectModel.paymentMethod);
            entity.Deadline = DeadlineMelsaNexParser.Decode(ProductTransactionObjectModel.deadline);
            entity.CarriageType = CarriageTypeMelsaNexParser.Decode(ProductTransactionObjectModel.carriageType);
            entity.TransportType = TransportTypeMelsaNexParser.Decode(ProductTransactionObjectModel.transportType);
            entity.Discount1 = ProductTransactionObjectModel.discount1;
            entity.Discount2 = ProductTransactionObjectModel.discount2;
            entity.InvoiceNumber = ProductTransactionObjectModel.invoiceNumber;
            entity.InvoiceDate = ProductTransactionObjectModel.invoiceDate;
            // IssueDate keeps only the day of issueDate, while IssueDateTime keeps the full value.
            // An issueDate at 14:35 gives an IssueDate at 00:00 of that day and an IssueDateTime
            // at 14:35; a null issueDate gives null for both.
            entity.IssueDate = ProductTransactionObjectModel.issueDate?.Date;
            entity.IssueDateTime = ProductTransactionObjectModel.issueDate;
            entity.Currency = CurrencyMelsaNexParser.Decode(ProductTransactionObjectModel.currency);
            entity.ExchangeRateValue = ProductTransactionObjectModel.exchangeRateValue;
            entity.StateIdComboBoxItem = ComboBoxItemMelsaNexParser.Decode(ProductTransactionObjectModel.state);
            entity.Carrier = CarrierMelsaNexParser.Decode(ProductTransactionObjectModel.carrier);
            // TransportDateTime is taken from documentDate, not from the model's
            // transportDateTime. Encode writes DocumentDate into transportDateTime, so the two
            // match on a round trip.
            entity.TransportDateTime = ProductTransactionObjectModel.documentDate;
            entity.PaymentDate = ProductTransactionObjectModel.paymentDate;
            entity.InvoiceCustomer = CustomerMelsaNexParser.Decode(ProductTransactionObjectModel.invoiceCustomer);
            entity.SalesAgent = SalesAgentMelsaNexParser.Decode(ProductTransactionObjectModel.salesAgent);
            entity.SalesAgent2 = SalesAgentMelsaNexParser.Decode(ProductTransactionObjectModel.salesAgent2);

            // PaymentDate is cut to midnight after assignment, so a payment time of 16:20 is
            // dropped and only the day is kept; a null date is left alone.
            if (entity.PaymentDate != null)
            {
                entity.PaymentDate = entity.PaymentDate.Value.Date;
            }

            // Rows are decoded in the order sent and keep their RowNumber, which Store later uses
            // to match them against stored rows.
            foreach(var productTransactionRowObjectModel in ProductTransactionObjectModel.productTransactionRows)
            {
                entity.ProductTransactionRows.Add(ProductTransactionRowMelsaNexParser.Decode(productTransactionRowObjectModel));
            }

            return entity;
        }

        /// <summary>
        /// Builds the outbound model, returning null for a null entity. Header fields mirror
        /// Decode, with issueDate taken from the date-only IssueDate and transportDateTime taken
        /// from DocumentDate.
        /// </summary>
        public static ProductTransactionObjectModel Encode(ProductTransaction entity)
        {
            if (entity == null) return null;

            var productTransactionObjectModel = new ProductTransactionObjectModel()
                                                    {
                                                        transactionType = TransactionTypeMelsaNexParser.Encode(entity.TransactionType),
                                                        supplier = SupplierMelsaNexParser.Encode(entity.Supplier),
                                                        customer = CustomerMelsaNexParser.Encode(entity.Customer),
                                                        destination = DestinationMelsaNexParser.Encode(entity.Destination),
                                                        deposit = DepositMelsaNexParser.Encode(entity.Deposit),
                                                        holderDeposit = DepositMelsaNexParser.Encode(entity.HolderDeposit),
                                                        machine = MachineMelsaNexParser.Encode(entity.Machine),
                                                        documentNumber = entity.DocumentNumber,
                                                        documentDate = entity.DocumentDate,
                                                        paymentMethod = PaymentMethodMelsaNexParser.Encode(entity.PaymentMethod),
                                                        deadline = DeadlineMelsaNexParser.Encode(entity.Deadline),
                                                        carriageType = CarriageTypeMelsaNexParser.Encode(entity.CarriageType),
                                                        transportType = TransportTypeMelsaNexParser.Encode(entity.TransportType),
                                                        discount1 = entity.Discount1,
                                                        discount2 = entity.Discount2,
                                                        invoiceNumber = entity.InvoiceNumber,
                                                        invoiceDate = entity.InvoiceDate,
                                                        issueDate = entity.IssueDate,
                                                        currency = CurrencyMelsaNexParser.Encode(entity.Currency),
                                                        exchangeRateValue = entity.ExchangeRateValue,
                                                        state = ComboBoxItemMelsaNexParser.Encode(entity.StateIdComboBoxItem),
                                                        carrier = CarrierMelsaNexParser.Encode(entity.Carrier),
                                                        transportDateTime = entity.DocumentDate,
                                                        paymentDate = entity.PaymentDate,
                                                        invoiceCustomer = CustomerMelsaNexParser.Encode(entity.InvoiceCustomer),
                                                        salesAgent = SalesAgentMelsaNexParser.Encode(entity.SalesAgent),
                                                        salesAgent2 = SalesAgentMelsaNexParser.Encode(entity.SalesAgent2)
                                                    };

            // Only rows that are not soft-deleted, and whose product's material type differs from
            // ProductGroupProductTypes.Descriptive, are sent. The && stops at deleted rows before
            // the navigation chain is read, so Product.ProductGroup.Material has to be reachable
            // on the non-deleted rows only.
            int descriptiveProductTypeId = ProductGroupProductTypes.Descriptive;
            foreach (var productTransactionRow in entity.ProductTransactionRows
                                                        .Where(x => !x.IsDeleted && x.Product.ProductGroup.Material.ProductTypeId != descriptiveProductTypeId))
            {
                productTransactionObjectModel.productTransactionRows.Add(ProductTransactionRowMelsaNexParser.Encode(productTransactionRow));
            }


            return productTransactionObjectModel;
        }

        /// <summary>
        /// Encodes the entity, then stamps the model with the current tray assembly flag. Whenever
        /// a state is present, its name is replaced with the fixed label "Emesso", whatever the
        /// entity's own state was.
        /// </summary>
        public static ProductTransactionObjectModel EncodeForAssembly(ProductTransaction entity)
        {
            var objectModel = Encode(entity);
            objectModel.isFromTrayAssembly = TrayAssemblyHelper.IsTrayAssembly;

            if(objectModel.state != null)
            {
                objectModel.state.name = "Emesso";
            }
            // With a tray assembly active, trayAssemblyCode comes from TrayAssemblyHelper;
            // otherwise the supplier's code is used, so that branch needs a supplier on the
            // entity.
            if (TrayAssemblyHelper.IsTrayAssembly)
            {
                objectModel.trayAssemblyCode = TrayAssemblyHelper.TrayAssemblyCode;
            } else {
                objectModel.trayAssemblyCode = objectModel.supplier.code;
            }
            return objectModel;
        }

        /// <summary>
        /// Decodes, then stores. A null model decodes to null, and Store(ProductTransaction) then
        /// returns null before opening a database context.
        /// </summary>
        public static ProductTransaction Store(ProductTransactionObjectModel receivedProductTransactionObjectModel)
        {
            return Store(Decode(receivedProductTransactionObjectModel));
        }

        /// <summary>
        /// Upserts one transaction with its rows, using one context and one SaveChanges, and
        /// returns the tracked entity. Identity fields, customer, supplier, deposits, state,
        /// destination, carrier and dates are set only when the record is created, and a found
        /// record keeps them. On a found record only agents, payment terms, invoice customer,
        /// discounts, exchange rate and rows change.
        /// </summary>
        public static ProductTransaction Store(ProductTransaction receivedProductTransaction)
        {
            if (receivedProductTransaction == null) return null;

            // Every lookup, the row merge and the save share this one context, so the merge works
            // on the same tracked entities that SaveChanges writes.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading lets _setProductTransactionRows read a found record's
                // ProductTransactionRows navigation. The stored rows are loaded on first access,
                // so they can be matched by RowNumber.
                dbContext.Configuration.LazyLoadingEnabled = true;

                // A document is identified by its DocumentNumber, the calendar day of its
                // DocumentDate (TruncateTime drops the time in the database), its transaction type
                // code and not being soft-deleted. A stored document at 09:00 therefore matches a
                // received one with the same number and type code at 17:30 on the same day. The
                // received TransactionType must not be null, because its Code is read. With
                // several matches, FirstOrDefault takes the first row the database returns.
                var storedProductTransaction = dbContext.ProductTransactions.Where(x =>
                                                                                   x.DocumentNumber == receivedProductTransaction.DocumentNumber &&
                                                                                   DbFunctions.TruncateTime(x.DocumentDate) == DbFunctions.TruncateTime(receivedProductTransaction.DocumentDate) &&
                                                                                   x.TransactionType.Code == receivedProductTransaction.TransactionType.Code &&
                                                                                   !x.IsDeleted)
                                                        .FirstOrDefault();

                if (storedProductTransaction == null)
                {
                    // For a new record, DocumentDate, IssueDate and IssueDateTime hold only the
                    // day, while TransportDateTime keeps the full received time. StateId is found
                    // by state name and combo box description among live items, so the received
                    // state and its ComboBox must be non-null; with no match, FirstOrDefault gives
                    // the default of the Id type. The destination lookup uses the customer
                    // together with the destination.
                    storedProductTransaction = new ProductTransaction()
                                                   {
                                                       DocumentNumber = receivedProductTransaction.DocumentNumber,
                                                       DocumentDate = receivedProductTransaction.DocumentDate.Date,
                                                       TransportDateTime = receivedProductTransaction.DocumentDate,
                                                       IssueDate = receivedProductTransaction.DocumentDate.Date,
                                                       IssueDateTime = receivedProductTransaction.DocumentDate.Date,
                                                       CustomerId = CustomerMelsaNexParser.TryGetId(receivedProductTransaction.Customer, dbContext),
                                                       SupplierId = SupplierMelsaNexParser.TryGetId(receivedProductTransaction.Supplier, dbContext),
                                                       StateId = dbContext.ComboBoxItems.Where(x => x.Name == receivedProductTransaction.StateIdComboBoxItem.Name && !x.IsDeleted && x.ComboBox.Description == receivedProductTransaction.StateIdComboBoxItem.ComboBox.Description).Select(x => x.Id).FirstOrDefault(),
                                                       UserId = 1,
                                                       DepositId = DepositMelsaNexParser.GetId(receivedProductTransaction.Deposit, dbContext),
                                                       HolderDepositId = DepositMelsaNexParser.TryGetId(receivedProductTransaction.HolderDeposit, dbContext),
                                                       TransactionTypeId = TransactionTypeMelsaNexParser.GetId(receivedProductTransaction.TransactionType, dbContext),
                                                       DestinationId = DestinationMelsaNexParser.TryGetId(receivedProductTransaction.Customer, receivedProductTransaction.Destination, dbContext),
                                                       CarrierId = CarrierMelsaNexParser.TryGetId(receivedProductTransaction.Carrier, dbContext),
                                                       PaymentDate = receivedProductTransaction.PaymentDate,
                                                       SalesAgentId = SalesAgentMelsaNexParser.TryGetId(receivedProductTransaction.SalesAgent, dbContext),
                                                       SalesAgent2Id = SalesAgentMelsaNexParser.TryGetId(receivedProductTransaction.SalesAgent2, dbContext)
                                                   };
                }

                // Runs for new and found records alike whenever a first sales agent was sent, and
                // then replaces SalesAgent2Id from SalesAgent2 as well. The customer block below
                // runs later, so agents carried by the customer override these.
                if (receivedProductTransaction.SalesAgent != null)
                {
                    storedProductTransaction.SalesAgentId = SalesAgentMelsaNexParser.GetId(receivedProductTransaction.SalesAgent, dbContext);
                    storedProductTransaction.SalesAgent2Id = SalesAgentMelsaNexParser.TryGetId(receivedProductTransaction.SalesAgent2, dbContext);
                }

                //se è stato inviato il customer imposto i suoi parametri sopra
                if (receivedProductTransaction.Customer != null)
                {
                    // Payment method, carriage, transport, currency and deadline come from the
                    // sent customer's own data, not from the transaction-level fields that Decode
                    // filled. InvoiceCustomerId likewise comes from the customer's
                    // InvoiceCustomer.
                    storedProductTransaction.PaymentMethodId = PaymentMethodMelsaNexParser.GetId(receivedProductTransaction.Customer.PaymentMethod, dbContext);
                    storedProductTransaction.CarriageTypeId = CarriageTypeMelsaNexParser.GetId(receivedProductTransaction.Customer.CarriageType, dbContext);
                    storedProductTransaction.TransportTypeId = TransportTypeMelsaNexParser.GetId(receivedProductTransaction.Customer.TransportType, dbContext);
                    storedProductTransaction.CurrencyId = CurrencyMelsaNexParser.GetId(receivedProductTransaction.Customer.Currency, dbContext);
                    storedProductTransaction.DeadlineId = DeadlineMelsaNexParser.GetId(receivedProductTransaction.Customer.Deadline, dbContext);
                    storedProductTransaction.InvoiceCustomerId = CustomerMelsaNexParser.TryGetId(receivedProductTransaction.Customer.InvoiceCustomer, dbContext);

                    // The customer's agents replace the ones set above only when the customer
                    // carries a first agent.
                    if (receivedProductTransaction.Customer.SalesAgent != null)
                    {
                        storedProductTransaction.SalesAgentId = SalesAgentMelsaNexParser.GetId(receivedProductTransaction.Customer.SalesAgent, dbContext);
                        storedProductTransaction.SalesAgent2Id = SalesAgentMelsaNexParser.TryGetId(receivedProductTransaction.Customer.SalesAgent2, dbContext);
                    }
                }
                // This block runs after the customer block. When both a customer and a supplier
                // were sent, the supplier's payment method, carriage, transport, currency and
                // deadline are the ones saved; the invoice customer and agents stay as set above.
                if (receivedProductTransaction.Supplier != null)
                {
                    storedProductTransaction.PaymentMethodId = PaymentMethodMelsaNexParser.GetId(receivedProductTransaction.Supplier.PaymentMethod, dbContext);
                    storedProductTransaction.CarriageTypeId = CarriageTypeMelsaNexParser.GetId(receivedProductTransaction.Supplier.CarriageType, dbContext);
                    storedProductTransaction.TransportTypeId = TransportTypeMelsaNexParser.GetId(receivedProductTransaction.Supplier.TransportType, dbContext);
                    storedProductTransaction.CurrencyId = CurrencyMelsaNexParser.GetId(receivedProductTransaction.Supplier.Currency, dbContext);
                    storedProductTransaction.DeadlineId = DeadlineMelsaNexParser.GetId(receivedProductTransaction.Supplier.Deadline, dbContext);
                }

                //e alla fine imposto gli sconti e il cambio
                storedProductTransaction.Discount1 = receivedProductTransaction.Discount1;
                storedProductTransaction.Discount2 = receivedProductTransaction.Discount2;
                // Like the discounts above, the exchange rate is copied as received on every run,
                // replacing a found record's value.
                storedProductTransaction.ExchangeRateValue = receivedProductTransaction.ExchangeRateValue;

                // Rows are merged before the add below, so a new transaction already holds its
                // rows when it enters the context, and header and rows are inserted together.
                _setProductTransactionRows(storedProductTransaction, receivedProductTransaction, dbContext);

                //aggiungo la ProductTransaction nuova contestualmente alle ProductTransactionRow nuove, questo ha il vantaggio di avere
                //le ProductTransactionRow delle relative ProductTransaction mentre questa viene validata (utile nelle regole).
                if (dbContext.Entry(storedProductTransaction).State == System.Data.Entity.EntityState.Detached)
                    dbContext.ProductTransactions.Add(storedProductTransaction);

                // A found record is already tracked from the query, so it is not added again, and
                // its changes and new rows are picked up here. One SaveChanges writes header and
                // rows together; if it throws, the exception reaches the caller and nothing from
                // this call is stored.
                dbContext.SaveChanges();

                // The entity is returned after the context is disposed, so navigation properties
                // not loaded by this point cannot be lazily loaded by the caller.
                return storedProductTransaction;
            }

        }

        /// <summary>
        /// Merges received rows into the stored transaction by RowNumber. A live stored row with
        /// the same number is updated in place; otherwise a new row is built, and its product,
        /// category, delivery and production order row are resolved only at that creation. Stored
        /// rows absent from the received list are neither changed nor deleted.
        /// </summary>
        private static void _setProductTransactionRows(ProductTransaction storedProductTransaction, ProductTransaction receivedProductTransaction, ErpDatabaseContainer dbContext)
        {
            foreach (var receivedProductTransactionRow in receivedProductTransaction.ProductTransactionRows)
            {
                var storedProductTransactionRow = storedProductTransaction.ProductTransactionRows.Where(x => x.RowNumber == receivedProductTransactionRow.RowNumber && !x.IsDeleted).FirstOrDefault();
                // A new row takes its product through GetId and its other references through
                // TryGetId. The delivery lookup also receives the transaction's Destination.
                if (storedProductTransactionRow == null)
                {
                    storedProductTransactionRow = new ProductTransactionRow()
                    {
                        RowNumber = receivedProductTransactionRow.RowNumber,
                        ProductId = ProductMelsaNexParser.GetId(receivedProductTransactionRow.Product, dbContext),
                        ProductCategoryId = ProductCategoryMelsaNexParser.TryGetId(receivedProductTransactionRow.ProductCategory, dbContext),
                        DeliveryId = DeliveryMelsaNexParser.TryGetId(receivedProductTransactionRow.Delivery, dbContext, receivedProductTransaction.Destination),
                        ProductionOrderRowId = ProductionOrderRowMelsaNexParser.TryGetId(receivedProductTransactionRow.ProductionOrderRow, dbContext)
                    };
                }

                // In tray assembly mode, new and found rows alike have ProductId replaced by the
                // product of a live bom component with no routing, in a bom of the row's current
                // product; without such a component, ProductId stays as it is. For a found row,
                // the search starts from the stored ProductId.
                if (TrayAssemblyHelper.IsTrayAssembly)
                {
                    // setto il product id della riga con quello assemblato ricavato dalla riga di distinta per poter caricare il product assemblato anche nelle regole di validazione
                    var assembledBomRow = dbContext.BomComponents.Where(x => !x.IsDeleted && x.Bom.ProductId == storedProductTransactionRow.ProductId && x.BomRoutingId == null).FirstOrDefault();
                    if (assembledBomRow != null) storedProductTransactionRow.ProductId = assembledBomRow?.ProductId ?? storedProductTransactionRow.ProductId;
                }

                // From here on every field is overwritten for new and found rows alike, so a found
                // row ends up with the received values, nulls included.
                storedProductTransactionRow.Description1 = receivedProductTransactionRow.Description1;
                storedProductTransactionRow.Description2 = receivedProductTransactionRow.Description2;
                storedProductTransactionRow.Description3 = receivedProductTransactionRow.Description3;
                storedProductTransactionRow.Dimension1 = receivedProductTransactionRow.Dimension1;
                storedProductTransactionRow.Dimension2 = receivedProductTransactionRow.Dimension2;
                storedProductTransactionRow.Dimension3 = receivedProductTransactionRow.Dimension3;
                storedProductTransactionRow.Grammage = receivedProductTransactionRow.Grammage;
                storedProductTransactionRow.VatId = VatMelsaNexParser.TryGetId(receivedProductTransactionRow.Vat, dbContext);
                storedProductTransactionRow.ConaiId = ConaiMelsaNexParser.TryGetId(receivedProductTransactionRow.ConaiCodification, dbContext);
                storedProductTransactionRow.ConaiPriceDate = receivedProductTransactionRow.ConaiPriceDate;
                storedProductTransactionRow.ConaiWeight = receivedProductTransactionRow.ConaiWeight;
                storedProductTransactionRow.CertificationId = CertificationMelsaNexParser.TryGetId(receivedProductTransactionRow.Certification, dbContext);
                storedProductTransactionRow.DeclarationId = DeclarationMelsaNexParser.TryGetId(receivedProductTransactionRow.Declaration, dbContext);
                storedProductTransactionRow.CostPerUnit = receivedProductTransactionRow.CostPerUnit;
                // Main and alternative measure units go through GetId, unlike the invoice unit and
                // the other references here, which use TryGetId.
                storedProductTransactionRow.MainMeasureUnitId = MeasureUnitMelsaNexParser.GetId(receivedProductTransactionRow.MainMeasureUnit, dbContext);
                storedProductTransactionRow.AlternativeMeasureUnitId = MeasureUnitMelsaNexParser.GetId(receivedProductTransactionRow.AlternativeMeasureUnit, dbContext);
                storedProductTransactionRow.InvoiceMeasureUnitId = MeasureUnitMelsaNexParser.TryGetId(receivedProductTransactionRow.InvoiceMeasureUnit, dbContext);
                storedProductTransactionRow.MainQuantity = receivedProductTransactionRow.MainQuantity;
                storedProductTransactionRow.AlternativeQuantity = receivedProductTransactionRow.AlternativeQuantity;
                storedProductTransactionRow.InvoiceQuantity = receivedProductTransactionRow.InvoiceQuantity;
                storedProductTransactionRow.UdcNumber = receivedProductTransactionRow.UdcNumber;
                storedProductTransactionRow.ValuePerUnit = receivedProductTransactionRow.ValuePerUnit;
                storedProductTransactionRow.InvoiceValuePerUnit = receivedProductTransactionRow.InvoiceValuePerUnit;
                storedProductTransactionRow.Discount1 = receivedProductTransactionRow.Discount1;
                storedProductTransactionRow.Discount2 = receivedProductTransactionRow.Discount2;
                // Rows built by ProductTransactionRowMelsaNexParser.Decode never set
                // DiscountAmount, ExchangedInvoiceValuePerUnit, ExchangeRateValue, SupplierLot,
                // IsSuspended or Declaration. Along the Store(ProductTransactionObjectModel) path,
                // these therefore receive whatever a new ProductTransactionRow holds by default.
                storedProductTransactionRow.DiscountAmount = receivedProductTransactionRow.DiscountAmount;
                storedProductTransactionRow.ExchangedInvoiceValuePerUnit = receivedProductTransactionRow.ExchangedInvoiceValuePerUnit;
                storedProductTransactionRow.ExchangeRateValue = receivedProductTransactionRow.ExchangeRateValue;
                storedProductTransactionRow.ExpensePerUnit = receivedProductTransactionRow.ExpensePerUnit;
                storedProductTransactionRow.ExpirationDate = receivedProductTransactionRow.ExpirationDate;
                storedProductTransactionRow.PreExpensePerUnit = receivedProductTransactionRow.PreExpensePerUnit;
                storedProductTransactionRow.SupplierLot = receivedProductTransactionRow.SupplierLot;
                storedProductTransactionRow.IsClosed = receivedProductTransactionRow.IsClosed;
                storedProductTransactionRow.IsSuspended = receivedProductTransactionRow.IsSuspended;
                storedProductTransactionRow.IsAssembled = receivedProductTransactionRow.IsAssembled;

                //aggiungo la ProductTransactionRow alla ProductTransaction solo se è nuova e questa non è stata già aggiunta (vedi metodo)
                if (storedProductTransactionRow.IsNew) storedProductTransaction.ProductTransactionRows.Add(storedProductTransactionRow);
            }
        }
    }
}
