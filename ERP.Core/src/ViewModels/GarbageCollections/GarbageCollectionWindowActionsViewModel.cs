/*
 * Turns a saved garbage collection into a scheduled trip and an inbound product transaction, then
 * sets the collection's status to 2. CreateInboundAndTrip opens one database context, takes the
 * trip's document number from the counter of the "Trips" table, and saves the trip first so its Id
 * can be written onto the transaction. It then passes the same context to _createInbound, which
 * fills the header from the supplier or, failing that, the customer, and adds one row for each
 * collection row. When _createInbound finds neither party it shows a snackbar and returns null,
 * and the trip is deleted. The caller gets the new transaction's Id, or 0 when nothing is created.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;


namespace ERP.Core.ViewModels.GarbageCollections
{
    public static class GarbageCollectionWindowActionsViewModel
    {
        /// <summary>
        /// This metod create an IN and a Trip from a saved Gargage Collection
        /// </summary>
        public static int CreateInboundAndTrip(GarbageCollectionModel model, SolmelioWindow window)
        {
            // The context is disposed when this block ends, and _createInbound receives it as a
            // parameter, so all reads and writes in both methods belong to this one unit of work.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = false;
                // First throws InvalidOperationException when no table named "Trips" exists; the
                // Id found here selects the counter.
                int tableId = dbContext.Tables.Where(x => x.Name == "Trips").Select(x => x.Id).First();
                CounterModel tripCounter = CountersViewModel.GetCounter(tableId, dbContext);
                // Without a counter no document number can be assigned, so nothing is written and
                // 0 is returned.
                if (tripCounter == null) return 0;
                else
                {
                    // For a missing carrier FirstOrDefault yields null, and the null-conditional
                    // access below then leaves both plates null.
                    Carrier carrier = dbContext.Carriers.Where(x => x.Id == model.Entity.CarrierId).FirstOrDefault();
                    int nextId;
                    // Both trip dates come from the collection's effective date and the status id
                    // is read from settings; the trip has no driver and zero costs, and
                    // GarbageCollectionId links it back to the collection.
                    Trip trip = new Trip()
                    {
                        DocumentNumber = tripCounter.GetNextAvailableCodeAndId(out nextId),
                        TransportDateTime = model.Entity.EffectiveDate,
                        LoadDateTime = model.Entity.EffectiveDate,
                        StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TripStatus:Scheduled"),
                        CarrierId = model.Entity.CarrierId,
                        DriverId = null,
                        LicensePlate = carrier?.LicensePlate ?? null,
                        TrailerLicensePlate = carrier?.TrailerLicensePlate ?? null,
                        GarbageCollectionId = model.Entity.Id,
                        TransportCost = 0,
                        ExtraCost = 0,
                        IsDeleted = false

                    };
                    dbContext.Trips.Add(trip);
                    // Saved before the inbound is built, because the transaction reads trip.Id,
                    // which exists only after this call; it is removed again if no inbound can be built.
                    dbContext.SaveChanges();

                    if (trip != null)
                    {
                        // The method builds the transaction but does not add it to the context;
                        // that is done here, only when it is not null.
                        ProductTransaction productTransaction = _createInbound(model, window, trip, dbContext);
                        if (productTransaction != null)
                        {
                            dbContext.ProductTransactions.Add(productTransaction);
                            // The Id returned below is read after this save, which inserts the
                            // transaction together with the rows attached to it.
                            int returnVal = dbContext.SaveChanges();
                            if (returnVal != -1)
                            {
                                // The collection is loaded through this context rather than taken
                                // from model.Entity, so the context tracks the status change and
                                // saves it; First throws if the collection no longer exists.
                                GarbageCollection garbageCollection = dbContext.GarbageCollections.Where(x => x.Id == model.Entity.Id).First();
                                // The status is changed only after both the trip and the
                                // transaction have been saved.
                                garbageCollection.Status = 2;
                                dbContext.SaveChanges();

                                return productTransaction.Id;
                            }
                        }
                        else
                        {
                            dbContext.Trips.Remove(trip);
                            // A second save is needed because the earlier SaveChanges already
                            // wrote the trip to the database.
                            dbContext.SaveChanges();
                        }
                    }

                    // Reached when no inbound could be built or the save returned -1.
                    return 0;
                }
            }
        }

        #region PrivateMethods
        /// <summary>
        /// Create an IN starting form a GarbageCollection and its trip
        /// </summary>
        private static ProductTransaction _createInbound(GarbageCollectionModel model, SolmelioWindow window, Trip trip, ErpDatabaseContainer dbContext)
        {
            ProductTransaction productTransaction = new ProductTransaction() { };

            // Soft-deleted suppliers are ignored, and the customer is looked up only when no
            // active supplier matches the collection's SupplierId.
            Supplier supplier = dbContext.Suppliers.Where(x => x.IsDeleted == false && x.Id == model.Entity.SupplierId).FirstOrDefault();

            if (supplier != null)
            {
                productTransaction.SupplierId = supplier.Id;
                productTransaction.PaymentMethodId = supplier.PaymentMethodId;
                productTransaction.DeadlineId = supplier.DeadlineId;
                productTransaction.CarriageTypeId = supplier.CarriageTypeId;
                productTransaction.Discount1 = supplier.Discount1;
                productTransaction.Discount2 = supplier.Discount2;
                productTransaction.CurrencyId = supplier.CurrencyId;

                // Takes the first active plant link of the supplier, and PlantId is assigned only
                // when IsNullOrZero reports false for it.
                int? supplierPlantId = dbContext.SuppliersPlants.Where(x => x.SupplierId == supplier.Id && x.IsDeleted == false).Select(x => x.PlantId).FirstOrDefault();

                if (!supplierPlantId.IsNullOrZero())
                {
                    productTransaction.PlantId = supplierPlantId.Value;
                }
            }
            else
            {
                Customer customer = dbContext.Customers.Where(x => x.IsDeleted == false && x.Id == model.Entity.CustomerId).FirstOrDefault();

                if (customer != null)
                {
                    productTransaction.CustomerId = customer.Id;
                    productTransaction.PaymentMethodId = customer.PaymentMethodId;
                    productTransaction.DeadlineId = customer.DeadlineId;
                    productTransaction.CarriageTypeId = customer.CarriageTypeId;
                    productTransaction.Discount1 = customer.Discount1;
                    productTransaction.Discount2 = customer.Discount2;
                    productTransaction.CurrencyId = customer.CurrencyId;


                    // Same pattern as the supplier plant: the first active destination is used,
                    // and only when IsNullOrZero reports false for it.
                    int? customerDestinationId = dbContext.CustomersDestinations.Where(x => x.CustomerId == customer.Id && x.IsDeleted == false).Select(x => x.DestinationId).FirstOrDefault();
                    if (!customerDestinationId.IsNullOrZero())
                    {
                        productTransaction.DestinationId = customerDestinationId.Value;
                    }
                }
                else
                {
                    // The snackbar is queued through the window's Dispatcher so that it runs on
                    // the UI thread; the null return makes the caller delete the trip.
                    window.Dispatcher.Invoke(new System.Action(() =>
                    {
                        window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                    }));
                    return null;
                }
            }

            productTransaction.TransportTypeId = model.Entity.TransportTypeId;
            productTransaction.CarrierId = model.Entity.CarrierId;
            productTransaction.DepositId = model.Entity.DepositId;

            // UserId stays null when there is no current session.
            productTransaction.UserId = SessionHandler.CurrentSession?.UserId;

            // Uses the rate with the latest date for the header currency, so with rates dated on
            // two days the later one's value is taken; with no rate, 0 is stored.
            var queryExchangeRate = dbContext.ExchangeRates.Where(x => x.IsDeleted == false && x.CurrencyId == productTransaction.CurrencyId).OrderByDescending(x => x.Date);
            if (queryExchangeRate.Any())
            {
                productTransaction.ExchangeRateValue = queryExchangeRate.First().ExchangeRateValue;
            }
            else
            {
                productTransaction.ExchangeRateValue = 0;
            }

            productTransaction.DocumentNumber = model.Entity.DocumentNumber;
            productTransaction.DocumentDate = model.Entity.EffectiveDate;
            productTransaction.IsDeleted = false;

            productTransaction.IssueDate = System.DateTime.Today;
            productTransaction.IssueDateTime = System.DateTime.Now;

            // The customer inbound type is the default and is replaced whenever the collection has
            // a SupplierId, even when that supplier was not found and the customer filled the
            // header.
            productTransaction.TransactionTypeId = AppSettings.GetValue<int>("GarbageCollections.CustomerInboundTransactionId");

            if (model.Entity.SupplierId != null)
            {
                productTransaction.TransactionTypeId = AppSettings.GetValue<int>("GarbageCollections.SupplierInboundTransactionId");
            }

            // A new document is pending: it starts in the editing state.
            productTransaction.StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing");

            productTransaction.TripId = trip.Id;
            productTransaction.TransportDateTime = trip.TransportDateTime;
            productTransaction.GarbageCollectionId = model.Entity.Id;


            // j numbers the rows from 0 in collection order, so three collection rows get
            // RowNumber 0, 1 and 2.
            int j = 0;
            foreach (GarbageCollectionRow row in model.Entity.GarbageCollectionRows)
            {

                ProductTransactionRow productTransactionRow = new ProductTransactionRow();
                // First throws when a row's product does not exist, and the exception propagates
                // out of CreateInboundAndTrip.
                Product product = dbContext.Products.Where(x => x.Id == row.ProductId).First();

                productTransactionRow.RowNumber = j;
                productTransactionRow.ProductId = product.Id;
                productTransactionRow.ProductCategoryId = product.ProductCategoryId;
                // One quantity fills the main, alternative and invoice quantities, and the invoice
                // unit is set to the main unit.
                productTransactionRow.MainQuantity = row.Quantity;
                productTransactionRow.AlternativeQuantity = row.Quantity;
                productTransactionRow.InvoiceQuantity = row.Quantity;
                productTransactionRow.IsClosed = false;
                productTransactionRow.IsDeleted = false;
                productTransactionRow.Description1 = product.Description1;
                productTransactionRow.Description2 = product.Description2;
                productTransactionRow.Description3 = product.Description3;
                // Null product dimensions are stored as 0.
                productTransactionRow.Dimension1 = product.Dimension1 != null ? product.Dimension1.Value : 0;
                productTransactionRow.Dimension2 = product.Dimension2 != null ? product.Dimension2.Value : 0;
                productTransactionRow.Dimension3 = product.Dimension3 != null ? product.Dimension3.Value : 0;
                productTransactionRow.Grammage = product.Grammage;
                productTransactionRow.MainMeasureUnitId = product.MainMeasureUnitId;
                productTransactionRow.AlternativeMeasureUnitId = product.AlternativeMeasureUnitId;
                productTransactionRow.InvoiceMeasureUnitId = product.MainMeasureUnitId;
                productTransactionRow.VatId = product.VatId;
                productTransactionRow.ConaiId = product.ConaiId;
                productTransactionRow.ConaiWeight = product.ConaiWeight;
                // The row's value per unit is used for both the value and the invoice value.
                productTransactionRow.ValuePerUnit = row.ValuePerUnit;
                productTransactionRow.InvoiceValuePerUnit = row.ValuePerUnit;

                // Each generated row starts suspended.
                productTransactionRow.IsSuspended = true;

                // Rows are attached through ProductTransactionRows and reach the database with the
                // transaction when the caller saves it.
                productTransaction.ProductTransactionRows.Add(productTransactionRow);

                j++;
            };


            // The transaction is returned without being added to the context; the caller adds it.
            return productTransaction;

        }
        #endregion
    }
}
