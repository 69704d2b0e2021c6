/*
 * Gathers candidate prices for one sheet from past sheet orders, quotes and sheets catalogues, and
 * exposes each as a list for binding. The constructor stores the sheet's attributes and starts
 * BuildLists, and each filter property setter starts it again. BuildLists cancels any read still
 * running, awaits the three reads in turn, and raises change notifications only when none was
 * cancelled. The order read takes the first non-deleted BOM detail of the wanted type from each
 * order row's product and matches it, field by field, against the stored values.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.SheetsOrderRows
{
    public partial class SheetsPriceSelectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Replaced on each BuildLists call after the previous one is cancelled.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Token of the latest source; the order query passes this field to its database call.
        /// </summary>
        private CancellationToken _currentCancellationToken;
        /// <summary>
        /// Starts true, so the first read shows only this customer's orders.
        /// </summary>
        private bool _filterOrdersByCustomer = true;
        private bool _filterQuotesByCustomer = true;
        private bool _showExpiredQuoteRows;
        private bool _showExpiredSheetsCatalogRows;
        /// <summary>
        /// These three start false, so expired and future rows are hidden until switched on.
        /// </summary>
        private bool _showFutureSheetsCatalogRows;

        /// <summary>
        /// The prices to choose from for a sheet of the customer, date, qualities, size,
        /// certification and declaration given: past orders, quotes and the sheets catalogues.
        /// </summary>
        public SheetsPriceSelectionViewModel(int customerId, DateTime date, int productionQualityId, int requestQualityId, int? salesRollSize,
            int sheetWidth, int sheetLength, int comparisonSheetLength, int? certificationId, int? declarationId) : base(true)
        {
            CustomerId = customerId;
            Date = date;
            ProductionQualityId = productionQualityId;
            RequestQualityId = requestQualityId;
            SalesRollSize = salesRollSize;
            SheetWidth = sheetWidth;
            SheetLength = sheetLength;
            ComparisonSheetLength = comparisonSheetLength;
            CertificationId = certificationId;
            DeclarationId = declarationId;
            // BuildLists is async void, so the constructor returns before any list is filled; the
            // lists stay null until the first read finishes and notifies.
            BuildLists();
        }

        public int CustomerId { get; }
        public DateTime Date { get; }
        public int ProductionQualityId { get; }
        public int RequestQualityId { get; }
        public int? SalesRollSize { get; }
        public int SheetWidth { get; }
        public int SheetLength { get; }
        public int ComparisonSheetLength { get; }
        public int? CertificationId { get; }
        public int? DeclarationId { get; }

        /// <summary>
        /// Every setter rebuilds all three lists, even when the value does not change, and cancels
        /// any read still in progress.
        /// </summary>
        public bool FilterOrdersByCustomer { get => _filterOrdersByCustomer; set { _filterOrdersByCustomer = value; BuildLists(); } }
        public bool FilterQuotesByCustomer { get => _filterQuotesByCustomer; set { _filterQuotesByCustomer = value; BuildLists(); } }
        public bool ShowExpiredQuoteRows { get => _showExpiredQuoteRows; set { _showExpiredQuoteRows = value; BuildLists(); } }
        public bool ShowExpiredSheetsCatalogRows { get => _showExpiredSheetsCatalogRows; set { _showExpiredSheetsCatalogRows = value; BuildLists(); } }
        public bool ShowFutureSheetsCatalogRows { get => _showFutureSheetsCatalogRows; set { _showFutureSheetsCatalogRows = value; BuildLists(); } }

        public List<OrderRowItem> OrdersList { get; private set; }
        public List<QuoteRowItem> QuotesList { get; private set; }
        public List<SheetsCatalogRowItem> CatalogsList { get; private set; }

        /// <summary>
        /// Reads the three lists again; a read still running is cancelled first.
        /// </summary>
        private async void BuildLists()
        {
            // A pending read that still uses the old token then throws OperationCanceledException,
            // which the catch below handles.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            _currentCancellationToken = _cancellationTokenSource.Token;
            try
            {
                // The reads are awaited one after another; a cancellation in any of them skips the
                // remaining reads and all notifications.
                OrdersList = await GetOrderedRollItems();
                QuotesList = await GetQuotesAllAsync();
                CatalogsList = await GetDataAsync();
            }
            catch (OperationCanceledException)
            {
                // Lists assigned before the cancellation keep their new values, but no change is
                // notified for them.
                return;
            }

            // Raised together after all three reads, so bindings refresh only once the whole set
            // is in place.
            NotifyPropertyChanged(nameof(OrdersList));
            NotifyPropertyChanged(nameof(QuotesList));
            NotifyPropertyChanged(nameof(CatalogsList));
        }


        private async Task<List<OrderRowItem>> GetOrderedRollItems()
        {
            // Only BOMs whose Type equals this value supply the detail that is compared below.
            byte sheetType = 1;

            // A new context is opened for each call and disposed once the list has been
            // materialised.
            using (ErpDatabaseContainer dbContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // When FilterOrdersByCustomer is false, the customer condition reduces to true, so
                // sheet orders of every customer are included. The length is compared with
                // ComparisonSheetLength, not SheetLength. Under EF's default null semantics, a
                // null SalesRollSize, CertificationId or DeclarationId matches only a null column.
                // Results come newest first.
                var orderRowsType = await dbContainer
                    .SalesOrderRows.Where(x => !x.IsDeleted)
                    .Where(x => FilterOrdersByCustomer ? x.Order.CustomerId == CustomerId : true)
                    .Where(x => x.Order.TypeId == OrderModel.SheetsOrderId)
                    .Select(x => new { OrderRow = x, BomDetail = x.Product.Boms.Where(y => !y.IsDeleted && y.Type == sheetType).Select(y => y.BomDetail).FirstOrDefault() })
                    .Where(x => x.BomDetail.ProductionQualityId == ProductionQualityId)
                    .Where(x => x.BomDetail.RequestQualityId == RequestQualityId)
                    .Where(x => x.BomDetail.SalesRollSize == SalesRollSize)
                    .Where(x => x.BomDetail.SheetWidth == SheetWidth)
                    .Where(x => x.BomDetail.SheetLength == ComparisonSheetLength)
                    .Where(x => x.BomDetail.CertificationId == CertificationId)
                    .Where(x => x.BomDetail.DeclarationId == DeclarationId)
                    .Select(x => new
                    {
                        DocumentNumber = x.OrderRow.Order.DocumentNumber,
                        DocumentDate = x.OrderRow.Order.Date,
                        CustomerReference = x.OrderRow.CustomerReference,
                        CustomerCode = x.OrderRow.Order.Customer.Code,
                        CustomerName1 = x.OrderRow.Order.Customer.Name1,
                        Price = x.OrderRow.Price,
                        MeasureUnitCode = x.OrderRow.MeasureUnit.Code,
                        Quantity = x.OrderRow.Quantity,
                        DecimalsNumber = x.OrderRow.Product.ProductGroup.DecimalsNumber,
                        PriceDecimalsNumber = x.OrderRow.Product.ProductGroup.PriceDecimalsNumber
                    })
                    .OrderByDescending(x => x.DocumentDate)
                    .AsNoTracking()
                    .ToListAsync(_currentCancellationToken);

                    // The mapping to OrderRowItem runs in memory on the fetched rows and keeps the
                    // newest-first order.
                    return orderRowsType.Select(x => new OrderRowItem(
                            x.DocumentNumber,
                            x.DocumentDate,
                            x.CustomerReference,
                            x.CustomerCode,
                            x.CustomerName1,
                            x.Price,
                            x.MeasureUnitCode,
                            x.Quantity,
                            x.DecimalsNumber,
                            x.PriceDecimalsNumber)).ToList();
            }
        }
    }
}
