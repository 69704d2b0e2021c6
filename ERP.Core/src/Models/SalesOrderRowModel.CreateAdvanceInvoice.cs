/*
 * Turns a selection of sales order rows into pairs of stock documents. Rows are grouped by
 * customer, currency, payment method, deadline, carriage type, transport type and exchange rate,
 * and each group gets one advance-invoice transaction and one third-party load treatment
 * transaction, each holding one row per sales order row. Settings and lookup ids are resolved once
 * in a single database context and reused for every group. Both documents in a pair carry the same
 * document number and counter id. Each group is saved by its own SaveChanges call, so groups saved
 * before a failing group stay stored when the method returns false.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ERP.Core.ViewModels;
using System.Data.Entity;

namespace ERP.Core.Models
{
    public partial class SalesOrderRowModel : BaseModel<Database.SalesOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Stops at the first group that gets no counter or whose save writes nothing, returning
        /// false and leaving later groups unprocessed; an empty list creates nothing and returns
        /// true.
        /// </summary>
        public static bool CreateAdvanceInvoice(List<SalesOrderRowModel> salesOrderRowModels)
        {
            // One context serves every lookup and save, so entities added for a group are tracked
            // alongside those of groups already saved.
            using (ErpDatabaseContainer erpDatabaseContainer = new(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Both generated documents get this state id, read straight from settings rather
                // than looked up in the database.
                int printedProductTransactionStateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");
                string depositCode = AppSettings.GetValue("DepositInformations.CodiceDepositoDefault");
                // A missing or deleted deposit code yields id 0 instead of an error; the two
                // transaction type lookups below fall back to 0 the same way.
                int defaultDepositId = erpDatabaseContainer.Deposits
                    .FirstOrDefault(x => x.Code == depositCode && x.IsDeleted == false)?.Id ?? 0;

                string salesOrderRowAdvanceInvoiceTransactionTypeCode = AppSettings.GetValue("DepositInformations.SalesOrderRowAdvanceInvoiceTransactionType");
                int salesOrderRowAdvanceInvoiceTransactionTypeId = (erpDatabaseContainer.TransactionTypes
                   .FirstOrDefault(x => x.Code == salesOrderRowAdvanceInvoiceTransactionTypeCode && x.IsDeleted == false)?.Id) ?? 0;

                string thirdPartyTreatmentTransactionTypeCode = AppSettings.GetValue("DepositInformations.ThirdPartyLoadTreatmentTransactionType");
                int thirdPartyLoadTreatmentTransactionTypeId = (erpDatabaseContainer.TransactionTypes
                   .FirstOrDefault(x => x.Code == thirdPartyTreatmentTransactionTypeCode && x.IsDeleted == false)?.Id) ?? 0;


                // First throws InvalidOperationException when the ProductTransactions table or its
                // TransactionTypeId field has no entry.
                int productTransactionsTableId = erpDatabaseContainer.Tables.Where(x => x.Name == "ProductTransactions").First().Id;
                int transactionTypeIdFieldId = erpDatabaseContainer.TableFields.Where(x => x.Name == "TransactionTypeId" && x.TableId == productTransactionsTableId).Select(x => x.Id).First();
                // The counter is keyed by the advance-invoice transaction type id as a string, so
                // numbering follows that type; the third-party document reuses the number drawn
                // here.
                CounterModel documentNumberCounter = CountersViewModel.GetCounter(productTransactionsTableId, transactionTypeIdFieldId, salesOrderRowAdvanceInvoiceTransactionTypeId.ToString(), erpDatabaseContainer);

                int crudResult = 0;
                // Example: three rows for one customer, two in one currency and one in another,
                // form two groups and so two document pairs; ExchangeRateValue is matched by exact
                // equality, so any difference in rate also splits a group.
                foreach (var groupBy in salesOrderRowModels.ToList()
                    .GroupBy(x => new { x.Entity.Order.CustomerId, x.Entity.CurrencyId, x.Entity.PaymentMethodId, x.Entity.DeadlineId, x.Entity.CarriageTypeId, x.Entity.TransportTypeId, x.Entity.ExchangeRateValue })
                    .ToList())
                {
                    int currencyId = groupBy.Key.CurrencyId.GetValueOrDefault();
                    int customerId = groupBy.Key.CustomerId;
                    // Destinations are loaded with the customer so the default check below runs in
                    // memory.
                    Customer customer = erpDatabaseContainer.Customers.Include(x => x.CustomerDestinations).Where(x => x.Id == customerId && x.IsDeleted == false).FirstOrDefault();
                    // Prefers a non-deleted default destination, else takes the first non-deleted
                    // one; First throws when the customer has none.
                    CustomerDestination customerDestination = customer.CustomerDestinations.Any(x => x.IsDeleted == false && x.IsDefault)
                        ? erpDatabaseContainer.CustomersDestinations.Include(x => x.Destination).Where(x => x.IsDeleted == false && x.CustomerId == customer.Id && x.IsDefault).AsNoTracking().First()
                        : erpDatabaseContainer.CustomersDestinations.Include(x => x.Destination).Where(x => x.IsDeleted == false && x.CustomerId == customer.Id).AsNoTracking().First();
                    int destinationId = customerDestination?.DestinationId ?? 0;
                    ProductTransactionModel productTransactionModel = null;

                    // The header copies the group key values and the customer's first discount,
                    // with Discount2 fixed at 0.
                    ProductTransaction productTransaction =
                        new()
                        {
                            TransactionTypeId = salesOrderRowAdvanceInvoiceTransactionTypeId,
                            DocumentDate = DateTime.Now.Date,
                            StateId = printedProductTransactionStateId,
                            DepositId = defaultDepositId,
                            CustomerId = customerId,
                            DestinationId = destinationId,
                            PaymentMethodId = groupBy.Key.PaymentMethodId,
                            DeadlineId = groupBy.Key.DeadlineId,
                            CarriageTypeId = groupBy.Key.CarriageTypeId,
                            TransportTypeId = groupBy.Key.TransportTypeId,
                            CurrencyId = groupBy.Key.CurrencyId,
                            ExchangeRateValue = groupBy.Key.ExchangeRateValue,
                            Discount1 = customer.Discount1.GetValueOrDefault(),
                            Discount2 = 0,
                        };

                    using (productTransactionModel = new ProductTransactionModel(productTransaction))
                    {
                        // A null counter ends the whole method with false before this group's
                        // header is added to the context.
                        CounterModel counter = productTransactionModel.GetCounterModel(documentNumberCounter, erpDatabaseContainer);
                        if (counter != null)
                        {
                            // The out parameter returns the counter's id, stored so the number can
                            // be traced back to the counter that issued it.
                            productTransactionModel.Entity.DocumentNumber = counter.GetNextAvailableCodeAndId(out int documentNumberCounterId);
                            productTransactionModel.Entity.DocumentNumberCounterId = documentNumberCounterId;
                        }
                        else
                        {
                            return false;
                        }

                        // Rows appended to the header's collection afterwards are written with it,
                        // since the context picks them up through the navigation property when it
                        // saves.
                        erpDatabaseContainer.ProductTransactions.Add(productTransactionModel.Entity);

                        // Rows are picked again from the full list by comparing each field against
                        // the group key.
                        List<SalesOrderRowModel> salesOrderRowModelsSameCustomerCurrency = salesOrderRowModels.Where(x =>
                        {
                            return x.Entity.Order.CustomerId == customerId && x.Entity.PaymentMethodId == groupBy.Key.PaymentMethodId && x.Entity.DeadlineId == groupBy.Key.DeadlineId && x.Entity.CarriageTypeId == groupBy.Key.CarriageTypeId && x.Entity.TransportTypeId == groupBy.Key.TransportTypeId && x.Entity.CurrencyId == currencyId && x.Entity.ExchangeRateValue == groupBy.Key.ExchangeRateValue;
                        }).ToList();
                        foreach (SalesOrderRowModel salesOrderRowModel in salesOrderRowModelsSameCustomerCurrency)
                        {
                            ProductTransactionRow productTransactionRow = ProductTransactionRowModel.BuildAdvanceInvoiceProductTransactionRowFromSalesOrderRow(productTransaction, salesOrderRowModel, erpDatabaseContainer);
                            productTransactionModel.Entity.ProductTransactionRows.Add(productTransactionRow);
                            // Row numbers are 1-based in insertion order, so the third row added
                            // gets 3.
                            productTransactionRow.RowNumber = productTransactionModel.Entity.ProductTransactionRows.IndexOf(productTransactionRow) + 1;
                        }

                        // Reassigning the variable leaves the advance invoice reachable through
                        // productTransactionModel.Entity; this second header also sets issue date
                        // and time to today at midnight and sets no destination.
                        productTransaction =
                            new()
                            {
                                TransactionTypeId = thirdPartyLoadTreatmentTransactionTypeId,
                                DocumentDate = DateTime.Now.Date,
                                IssueDate = DateTime.Now.Date,
                                IssueDateTime = DateTime.Now.Date,
                                StateId = printedProductTransactionStateId,
                                DepositId = defaultDepositId,
                                CustomerId = customerId,
                                PaymentMethodId = groupBy.Key.PaymentMethodId,
                                DeadlineId = groupBy.Key.DeadlineId,
                                CarriageTypeId = groupBy.Key.CarriageTypeId,
                                TransportTypeId = groupBy.Key.TransportTypeId,
                                CurrencyId = groupBy.Key.CurrencyId,
                                ExchangeRateValue = groupBy.Key.ExchangeRateValue,
                                Discount1 = customer.Discount1.GetValueOrDefault(),
                                Discount2 = 0
                            };
                        // Copied from the advance invoice, so the pair shares one document number
                        // without drawing the counter a second time.
                        productTransaction.DocumentNumber = productTransactionModel.Entity.DocumentNumber;
                        productTransaction.DocumentNumberCounterId = productTransactionModel.Entity.DocumentNumberCounterId;

                        // Added directly to the context, with no model wrapped around it.
                        erpDatabaseContainer.ProductTransactions.Add(productTransaction);
                        foreach (SalesOrderRowModel salesOrderRowModel in salesOrderRowModelsSameCustomerCurrency)
                        {
                            // Built from the same sales order rows, so both documents end up with
                            // the same row count and numbering.
                            ProductTransactionRow productTransactionRow = ProductTransactionRowModel.BuildThirdPartyLoadProductTransactionRowFromSalesOrderRow(productTransaction, salesOrderRowModel, erpDatabaseContainer);
                            productTransaction.ProductTransactionRows.Add(productTransactionRow);
                            productTransactionRow.RowNumber = productTransaction.ProductTransactionRows.IndexOf(productTransactionRow) + 1;
                        }

                        // One call writes both headers and all their rows; a result of 0 means
                        // nothing was written and the method returns false.
                        crudResult = erpDatabaseContainer.SaveChanges();
                        if (crudResult == 0)
                        {
                            return false;
                        }
                    }
                }
            }

            // Reached only after every group has been saved, or when the input list was empty.
            return true;
        }
    }
}
