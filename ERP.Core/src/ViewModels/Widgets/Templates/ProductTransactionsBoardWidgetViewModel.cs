/*
 * Supplies a dashboard board widget with today's and yesterday's figures for customer documents
 * whose transaction type has the active invoicing id. Each property getter opens its own database
 * context on the selected connection, runs its queries and disposes the context, so every read
 * goes back to the database and nothing is cached between reads. The two count properties count
 * matching transactions. The four turnover properties walk the same transactions and sum the
 * Amount of their non-deleted rows, split by whether the row's material is a finished good. The
 * filter ids are read from application settings when the instance is created.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using System;
using System.Linq;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    /// <summary>
    /// Adds only query-backed, read-only figures to the base board widget; layout and model
    /// handling stay in BoardWidgetViewModel.
    /// </summary>
    public class ProductTransactionsBoardWidgetViewModel : BoardWidgetViewModel
    {
        /// <summary>
        /// Read through AppSettings in a field initializer, so each new instance takes the
        /// configured id at construction and does not see a later settings change.
        /// </summary>
        public int ActiveInvoicingId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Active");
        public int CustomerTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
        /// <summary>
        /// Copied from ProductGroupProductTypes when the instance is built; the turnover queries
        /// compare the material's ProductTypeId against it to split finished goods from every other
        /// row.
        /// </summary>
        public int FinishedGood = ProductGroupProductTypes.FinishedGood;

        /// <summary>
        /// Counts transactions, not rows, so one document with many rows adds one. DocumentDate is
        /// matched by exact equality with today's midnight, so only dates stored without a time
        /// part are counted.
        /// </summary>
        public int NumberDocumentsToday
        {
            get
            {
                using (ErpDatabaseContainer _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Read once before the query so the whole count uses one date value.
                    var today = DateTime.Today;
                    return (from x in _dbContext.ProductTransactions.Include(nameof(ProductTransaction.TransactionType))
                                   where x.DocumentDate == today && x.IsDeleted == false && x.TransactionType.AccountTypeId == CustomerTypeId && x.TransactionType.InvoicingId == ActiveInvoicingId
                                   select x).Count();
                }
            }
        }

        /// <summary>
        /// Same filter as NumberDocumentsToday with the date moved back one day; read on a Tuesday,
        /// it counts Monday's documents.
        /// </summary>
        public int NumberDocumentsYesterday
        {
            get
            {
                using (ErpDatabaseContainer _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var yesterday = DateTime.Today.AddDays(-1);

                    return (from x in _dbContext.ProductTransactions.Include(nameof(ProductTransaction.TransactionType))
                                   where x.DocumentDate == yesterday && x.IsDeleted == false && x.TransactionType.AccountTypeId == CustomerTypeId && x.TransactionType.InvoicingId == ActiveInvoicingId
                                   select x).Count();
                }
            }
        }

        /// <summary>
        /// Two-level sum: the outer query picks yesterday's active customer documents, and for each
        /// one a second query loads its non-deleted rows whose material is a finished good. Each
        /// row is wrapped in ProductTransactionRowModel and its Amount is added, so the total
        /// follows however that model computes Amount. With no matching documents or rows the
        /// result stays 0.
        /// </summary>
        public decimal TurnoverYesterdayFG
        {
            get
            {
                using (ErpDatabaseContainer _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var yesterday = DateTime.Today.AddDays(-1);

                    decimal turnover = 0;

                    var productTransactions = from x in _dbContext.ProductTransactions.Include(nameof(ProductTransaction.TransactionType))
                                              where x.DocumentDate == yesterday && x.IsDeleted == false && x.TransactionType.AccountTypeId == CustomerTypeId && x.TransactionType.InvoicingId == ActiveInvoicingId
                                              select x;

                    foreach (var productTransaction in productTransactions)
                    {
                        // The Include chain loads Product, ProductGroup and Material with the row,
                        // and the where clause filters on Material.ProductTypeId; the equality
                        // here is what separates this total from TurnoverYesterdayOther.
                        var productTransactionRows = from x in _dbContext.ProductTransactionRows.Include(nameof(ProductTransactionRow.Product)).Include($"{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}").Include($"{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}")
                                                     where x.IsDeleted == false && x.ProductTransactionId == productTransaction.Id && x.Product.ProductGroup.Material.ProductTypeId == FinishedGood
                                                     select x;

                        foreach (var row in productTransactionRows)
                        {
                            // Amount comes from the model rather than from a column on the row, so
                            // the sum is built in memory one row at a time.
                            ProductTransactionRowModel productTransactionRowModel = new ProductTransactionRowModel(row);
                            turnover += productTransactionRowModel.Amount;
                        }
                    }

                    return turnover;
                }
            }
        }

        /// <summary>
        /// Today's counterpart of TurnoverYesterdayFG, with the same two-level query and the same
        /// finished-good filter. Example: one active customer invoice today with a finished-good
        /// row of Amount 100 and another row of Amount 40 gives 100 here and 40 in
        /// TurnoverTodayOther.
        /// </summary>
        public decimal TurnoverTodayFG
        {
            get
            {
                using (ErpDatabaseContainer _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var today = DateTime.Today;

                    decimal turnover = 0;

                    var productTransactions = from x in _dbContext.ProductTransactions.Include(nameof(ProductTransaction.TransactionType))
                                              where x.DocumentDate == today && x.IsDeleted == false && x.TransactionType.AccountTypeId == CustomerTypeId && x.TransactionType.InvoicingId == ActiveInvoicingId
                                              select x;

                    foreach (var productTransaction in productTransactions)
                    {
                        var productTransactionRows = from x in _dbContext.ProductTransactionRows.Include(nameof(ProductTransactionRow.Product)).Include($"{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}").Include($"{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}")
                                                     where x.IsDeleted == false && x.ProductTransactionId == productTransaction.Id && x.Product.ProductGroup.Material.ProductTypeId == FinishedGood
                                                     select x;

                        foreach (var row in productTransactionRows)
                        {
                            ProductTransactionRowModel productTransactionRowModel = new ProductTransactionRowModel(row);
                            turnover += productTransactionRowModel.Amount;
                        }
                    }

                    return turnover;
                }
            }
        }

        /// <summary>
        /// Complement of TurnoverYesterdayFG over the same documents: it sums the rows whose
        /// material type differs from FinishedGood, so adding the two gives yesterday's total over
        /// both sets of rows.
        /// </summary>
        public decimal TurnoverYesterdayOther
        {
            get
            {
                using (ErpDatabaseContainer _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var yesterday = DateTime.Today.AddDays(-1);

                    decimal turnover = 0;

                    var productTransactions = from x in _dbContext.ProductTransactions.Include(nameof(ProductTransaction.TransactionType))
                                              where x.DocumentDate == yesterday && x.IsDeleted == false && x.TransactionType.AccountTypeId == CustomerTypeId && x.TransactionType.InvoicingId == ActiveInvoicingId
                                              select x;

                    foreach (var productTransaction in productTransactions)
                    {
                        // Only the comparison operator differs from the finished-good query; !=
                        // keeps every other material type.
                        var productTransactionRows = from x in _dbContext.ProductTransactionRows.Include(nameof(ProductTransactionRow.Product)).Include($"{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}").Include($"{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}")
                                                     where x.IsDeleted == false && x.ProductTransactionId == productTransaction.Id && x.Product.ProductGroup.Material.ProductTypeId != FinishedGood
                                                     select x;

                        foreach (var row in productTransactionRows)
                        {
                            ProductTransactionRowModel productTransactionRowModel = new ProductTransactionRowModel(row);
                            turnover += productTransactionRowModel.Amount;
                        }
                    }

                    return turnover;
                }
            }
        }

        /// <summary>
        /// Today's complement of TurnoverTodayFG, summing the non-finished-good rows of today's
        /// active customer documents.
        /// </summary>
        public decimal TurnoverTodayOther
        {
            get
            {
                using (ErpDatabaseContainer _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var today = DateTime.Today;

                    decimal turnover = 0;

                    var productTransactions = from x in _dbContext.ProductTransactions.Include(nameof(ProductTransaction.TransactionType))
                                              where x.DocumentDate == today && x.IsDeleted == false && x.TransactionType.AccountTypeId == CustomerTypeId && x.TransactionType.InvoicingId == ActiveInvoicingId
                                              select x;

                    foreach (var productTransaction in productTransactions)
                    {
                        var productTransactionRows = from x in _dbContext.ProductTransactionRows.Include(nameof(ProductTransactionRow.Product)).Include($"{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}").Include($"{nameof(ProductTransactionRow.Product)}.{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}")
                                                     where x.IsDeleted == false && x.ProductTransactionId == productTransaction.Id && x.Product.ProductGroup.Material.ProductTypeId != FinishedGood
                                                     select x;

                        foreach (var row in productTransactionRows)
                        {
                            ProductTransactionRowModel productTransactionRowModel = new ProductTransactionRowModel(row);
                            turnover += productTransactionRowModel.Amount;
                        }
                    }

                    return turnover;
                }
            }
        }

        /// <summary>
        /// Builds the widget without a user control, passing null to the base for it.
        /// </summary>
        public ProductTransactionsBoardWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model, null)
        {

        }

        /// <summary>
        /// Same as the two-argument form, but hands the given user control to the base.
        /// </summary>
        public ProductTransactionsBoardWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model, System.Windows.Controls.UserControl userControl) : base(editableListViewModel, model, userControl)
        {

        }
    }
}
