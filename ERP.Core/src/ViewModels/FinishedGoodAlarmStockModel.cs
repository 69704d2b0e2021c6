/*
 * Represents one finished-good product in a stock-alarm list and compares its current stock
 * against the product's alarm and minimum thresholds. Order-row details load lazily. The first
 * time IsExpanded is set to true, it calls SetProductionOrderRows, which queries the views
 * database for the product's order rows. Each result is resolved to entities in the main database
 * and wrapped in FinishedGoodAlarmStockInnerModel objects. ProductionOrderRowHasRows fills HasRows
 * separately with a single existence check. Setters raise PropertyChanged so bound views refresh,
 * and Dispose detaches all handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Extensions;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class FinishedGoodAlarmStockModel : IDisposable, INotifyPropertyChangedExtension
    {
        /// <summary>
        /// Null means the rows have not been loaded yet. IsExpanded relies on this to decide
        /// whether to start a load, so a failed load leaves it null and the next expansion retries.
        /// </summary>
        List<FinishedGoodAlarmStockInnerModel> _productionOrderRows;
        /// <summary>
        /// Stays null until ProductionOrderRowHasRows completes; if that query throws, it keeps its
        /// previous value.
        /// </summary>
        bool? _hasRows;
        bool _isExpanded;
        bool _isLoading;

        public Product Product { get; set; }
        public string CustomerName { get; set; }

        /// <summary>
        /// Set once from the constructor argument and used by all three stock checks below.
        /// </summary>
        public decimal Stock { get; set; }
        public List<FinishedGoodAlarmStockInnerModel> ProductionOrderRows
        {
            get => _productionOrderRows;
            set
            {
                _productionOrderRows = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Returns false when AlarmStock is null or zero, so a zero threshold disables the alarm.
        /// Otherwise the comparison is inclusive: with AlarmStock 50 and Stock 50 the result is
        /// true.
        /// </summary>
        public bool IsUnderAlarmStock
        {
            get
            {
                if (!Product.AlarmStock.IsNullOrZero())
                {
                    return Stock <= Product.AlarmStock.Value;
                }

                return false;
            }
        }

        /// <summary>
        /// Same rule as IsUnderAlarmStock, applied to MinimumStock: a null or zero minimum never
        /// flags. With MinimumStock 10, a Stock of 10 or less returns true.
        /// </summary>
        public bool IsUnderMinimumStock
        {
            get
            {
                if (!Product.MinimumStock.IsNullOrZero())
                {
                    return Stock <= Product.MinimumStock.Value;
                }

                return false;
            }
        }

        /// <summary>
        /// Zero and negative stock both count as unavailable.
        /// </summary>
        public bool IsUnavailable =>
            Stock <= 0;
        /// <summary>
        /// Every read opens a new database context and runs queries, so each binding refresh hits
        /// the database.
        /// </summary>
        public bool CanCreateOrder
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Takes the first non-deleted BOM of the product with no explicit ordering. If
                    // the product has no BOM, no order can be created.
                    var bom = dbContext.Boms.Where(x => x.ProductId == Product.Id && !x.IsDeleted).FirstOrDefault();

                    if (bom == null)
                    {
                        return false;
                    }

                    return BomModel.CanCreateOrder(bom.Id, dbContext);
                }
            }
        }

        public bool? HasRows
        {
            get { return _hasRows; }
            set
            {
                _hasRows = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Reading this is free; setting it to true can trigger a database load.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                // Loads only on the first expansion. The task is not awaited, so the setter
                // returns and notifies before the rows arrive; ProductionOrderRows raises its own
                // notification once they are set.
                if (_productionOrderRows == null && value)
                {
                    SetProductionOrderRows();
                }

                NotifyPropertyChanged();
            }
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged();
            }
        }



        /// <summary>
        /// Product must not be null, because the stock checks and every query dereference it.
        /// </summary>
        public FinishedGoodAlarmStockModel(Product product, string customerName, decimal stock)
        {
            Product = product;
            CustomerName = customerName;
            Stock = stock;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so setters can call this
        /// without arguments.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDisposable Support

        bool disposedValue = false;

        /// <summary>
        /// Clearing PropertyChanged releases every subscriber reference held by this object.
        /// disposedValue makes repeated calls no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    PropertyChanged = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Checks against the product passed in rather than Product. HasRows becomes true if any
        /// view row has positive net finished stock (current minus quality) or positive combined
        /// sheet stock.
        /// </summary>
        public async Task ProductionOrderRowHasRows(Product product)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                try
                {
                    using (var dbContextViews = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                    {
                        // Any exception from the views query is swallowed, leaving HasRows as it
                        // was.
                        this.HasRows = await dbContextViews.OrderRowsEditableList
                        .AnyAsync(x => x.ProductId == product.Id &&
                                       (x.CurrentStock - x.QualityStock > 0 || x.RawMaterialStock + x.SemiFinishedSheetsStock + x.SemiFinishedPiecesStock > 0));
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Builds the row list in two passes: production-order rows first, then sales-order rows
        /// that have no production order. The combined list is assigned once at the end.
        /// </summary>
        public async Task SetProductionOrderRows()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                try
                {
                    // Raised before the queries start; each path below lowers it again.
                    IsLoading = true;

                    try
                    {
                        using (var dbContextViews = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                        {
                            // First pass: production-order rows with positive net finished stock,
                            // positive sheet stock, or a production order row that is not closed.
                            // Sheet stock is raw material plus semi-finished sheets plus
                            // semi-finished pieces. For example, current 120 and quality 20 give a
                            // finished stock of 100.
                            var rows = await dbContextViews.OrderRowsEditableList
                            .Where(x => x.ProductId == Product.Id &&
                                x.ProductionOrderRowId != null &&
                                (x.CurrentStock - x.QualityStock > 0 || x.RawMaterialStock + x.SemiFinishedSheetsStock + x.SemiFinishedPiecesStock > 0 ||
                                !x.ProductionOrderRowIsClosed.Value))
                            .Select(x => new
                            {
                                CustomerId = x.CustomerId,
                                OrderId = x.OrderId,
                                ProductionOrderRowId = x.ProductionOrderRowId,
                                SalesOrderRowId = x.SalesOrderRowId,
                                CorrugatedSheetStock = x.RawMaterialStock + x.SemiFinishedSheetsStock + x.SemiFinishedPiecesStock,
                                FinishedGoodStock = x.CurrentStock - x.QualityStock
                            }).ToListAsync();

                            // Runs separate main-database queries per row. First throws if the
                            // customer, order or production order row is missing, which ends the
                            // whole load in the catch below. The sales order row and deliveries
                            // may be null. FirstUpcomingDelivery is the first non-deleted delivery
                            // that has no non-deleted product transaction rows. A null finished
                            // stock becomes 0.
                            var newRows = rows.Select(xx => new
                            {
                                Customer = dbContext.Customers.Where(c => c.Id == xx.CustomerId).First(),
                                Order = dbContext.Orders.Where(o => o.Id == xx.OrderId).First(),
                                ProductionOrderRow = dbContext.ProductionOrderRows.Where(o => o.Id == xx.ProductionOrderRowId).First(),
                                SalesOrderRow = dbContext.SalesOrderRows.Where(o => o.Id == xx.SalesOrderRowId).FirstOrDefault(),
                                FirstDelivery = dbContext.Deliveries.Where(d => d.SalesOrderRowId == xx.SalesOrderRowId && !d.IsDeleted).FirstOrDefault(),
                                FirstUpcomingDelivery = dbContext.Deliveries.Where(ud => ud.SalesOrderRowId == xx.SalesOrderRowId &&
                                                                                         !ud.ProductTransactionRows.Any(row => !row.IsDeleted) &&
                                                                                         !ud.IsDeleted).FirstOrDefault(),
                                xx.CorrugatedSheetStock,
                                FinishedGoodStock = xx.FinishedGoodStock ?? 0
                            }).ToList();

                            // Production rows carry their sheet stock and their net finished stock;
                            // their requirement and purchase order figures stay zero.
                            var productionOrderModels = newRows.Select(res => new FinishedGoodAlarmStockInnerModel(res.Customer,
                                                                                                                    res.Order,
                                                                                                                    res.ProductionOrderRow,
                                                                                                                    res.SalesOrderRow,
                                                                                                                    res.FirstDelivery,
                                                                                                                    res.FirstUpcomingDelivery,
                                                                                                                    corrugatedSheetStock: res.CorrugatedSheetStock ?? 0,
                                                                                                                    finishedGoodStock: res.FinishedGoodStock
                                                                                                                    )).ToList();

                            // Second pass: open sales-order rows that have no production order
                            // row. Evaded is shipped minus returned, so 300 shipped and 20
                            // returned give 280.
                            var salesOrderRows = await dbContextViews.OrderRowsEditableList
                            .Where(x => x.ProductId == Product.Id &&
                                        x.ProductionOrderRowId == null &&
                                        x.SalesOrderRowId != null &&
                                        !x.SalesOrderRowIsClosed.Value)
                            .Select(x => new
                            {
                                CustomerId = x.CustomerId,
                                OrderId = x.OrderId,
                                ProductionOrderRowId = x.ProductionOrderRowId,
                                SalesOrderRowId = x.SalesOrderRowId,
                                Evaded = x.ShippedQuantity - x.ReturnedFromCustomer,
                            }).ToListAsync();

                            // Planned sums ShippingQuantity over non-deleted deliveries with no
                            // live transaction rows. DefaultIfEmpty(0) makes the sum 0 when there
                            // are none; two such deliveries of 100 and 50 give 150.
                            var planned = salesOrderRows.Select(xx => new
                            {
                                Customer = dbContext.Customers.Where(c => c.Id == xx.CustomerId).First(),
                                Order = dbContext.Orders.Where(o => o.Id == xx.OrderId).First(),
                                SalesOrderRow = dbContext.SalesOrderRows.Where(o => o.Id == xx.SalesOrderRowId).FirstOrDefault(),
                                FirstDelivery = dbContext.Deliveries.Where(d => d.SalesOrderRowId == xx.SalesOrderRowId && !d.IsDeleted).FirstOrDefault(),
                                FirstUpcomingDelivery = dbContext.Deliveries.Where(ud => ud.SalesOrderRowId == xx.SalesOrderRowId &&
                                                                                         !ud.ProductTransactionRows.Any(row => !row.IsDeleted) &&
                                                                                         !ud.IsDeleted).FirstOrDefault(),
                                Planned = dbContext.Deliveries.Where(ud => ud.SalesOrderRowId == xx.SalesOrderRowId &&
                                                                           !ud.ProductTransactionRows.Any(row => !row.IsDeleted) &&
                                                                           !ud.IsDeleted).Select(x => x.ShippingQuantity).DefaultIfEmpty(0).Sum(),
                                xx.Evaded
                            }).ToList();

                            // Uses the constructor overload that takes no production order row and
                            // passes the planned and evaded quantities, with a null evaded value
                            // becoming 0.
                            var orderRowsPlanned = planned.Select(res => new FinishedGoodAlarmStockInnerModel(res.Customer,
                                                                                                        res.Order,
                                                                                                        res.SalesOrderRow,
                                                                                                        res.FirstDelivery,
                                                                                                        res.FirstUpcomingDelivery,
                                                                                                        res.Planned,
                                                                                                        res.Evaded ?? 0
                                                                                                            )).ToList();
                            // Production rows stay ahead of sales rows in the final list.
                            productionOrderModels.AddRange(orderRowsPlanned);

                            // Loading ends before the list is published, and replacing the whole
                            // list raises a single change notification.
                            IsLoading = false;
                            ProductionOrderRows = productionOrderModels;
                        }
                    }
                    catch (Exception)
                    {
                        // Query or mapping failures are swallowed here. ProductionOrderRows keeps
                        // its previous value, which is null on a first load.
                        IsLoading = false;
                    }
                }
                catch (Exception)
                {
                    // Resets the flag for any exception that escapes the inner block, so the view
                    // never stays in a loading state.
                    IsLoading = false;
                }
            }
        }
    }
}
