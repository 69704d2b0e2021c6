/*
 * Builds the recap screen for one BOM. The constructor loads the BOM with a fixed set of
 * eager-loaded navigation paths, then fills the purchase catalog price and the ten newest inbound
 * carton rows. Several figures (stock, last sale, quote, estimate, production quantity) are
 * queried on first read through short-lived database contexts and cached in nullable backing
 * fields; others run a fresh query on every read. Quantity feeds the derived sheet cost and sheet
 * count, and its setter raises notifications for both. Child view models for alternative sheets,
 * order history and sales catalog lots are built on first access from the loaded BOM.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Domain.ComboBoxItems;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.BomRecap;
using ERP.Core.ViewModels.BomAlternativeSheets;
using ERP.Core.ViewModels.BomOrdersRecap;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities;
using ERP.Core.ViewModels.Base;
using System.Data.Entity;
using ERP.Core.Components;
using ERP.Core.ViewModels.BomSalesCatalogRowLotsRecap;

namespace ERP.Core.ViewModels.BomRecap
{
    public class BomRecapViewModel : BaseViewModel
    {
        /// <summary>
        /// The recap window's action bar, bound to this view model.
        /// </summary>
        public System.Windows.Controls.UserControl WindowActions { get; set; }

        private BomModel _sourceBomModel;
        public BomModel SourceBomModel { get => _sourceBomModel; set { _sourceBomModel = value; NotifyPropertyChanged(); } }

        /// <summary>
        /// Joins the localized label, product code and first description, giving "&lt;label&gt;
        /// &lt;code&gt; - &lt;description1&gt;"; it needs SourceBomModel with its Product loaded.
        /// </summary>
        public string HeaderText =>
            App.Resources.GetByKey("BomRecap.BomRecap.Label") +
            " " + SourceBomModel.Entity.Product.Code + " - " +
            SourceBomModel.Entity.Product.Description1;

        private int? _availableStock;
        /// <summary>
        /// Computed once from a ProductModel on the first read and cast to int; the setter replaces
        /// the cached value and notifies.
        /// </summary>
        public int AvailableStock { get { if (_availableStock == null) { _availableStock = (int)new ProductModel(SourceBomModel.Entity.Product).AvailableStock; } return (int)_availableStock; } set { _availableStock = value; NotifyPropertyChanged(); } }

        private decimal? _lastSalePrice;
        /// <summary>
        /// Takes the price of the newest non-deleted sales order row for the BOM's product, ordered
        /// by order date, then order id, then row id, so rows on the same date resolve to the
        /// highest ids. With no row, FirstOrDefault yields 0, which is cached like any other value.
        /// </summary>
        public decimal LastSalePrice { get { if (_lastSalePrice == null) { using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) { _lastSalePrice = db.SalesOrderRows.Where(x => !x.IsDeleted && x.ProductId == SourceBomModel.Entity.ProductId).OrderByDescending(x => x.Order.Date).ThenByDescending(x => x.Order.Id).ThenByDescending(x => x.Id).Select(x => x.Price).FirstOrDefault(); } } return (decimal)_lastSalePrice; } }

        private QuoteRow _lastQuoteRow;
        /// <summary>
        /// Same ordering as LastSalePrice but over quote rows, with Quote included so it can be
        /// read after the context is disposed. A product with no quote row leaves the field null,
        /// so the query runs again on each read.
        /// </summary>
        public QuoteRow LastQuoteRow { get { if (_lastQuoteRow == null) { using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) { _lastQuoteRow = db.QuoteRows.Where(x => !x.IsDeleted && x.ProductId == SourceBomModel.Entity.ProductId).Include(x => x.Quote).OrderByDescending(x => x.Quote.Date).ThenByDescending(x => x.Quote.Id).ThenByDescending(x => x.Id).FirstOrDefault(); } } return _lastQuoteRow; } }

        private decimal? _lastEstimatePrice;
        /// <summary>
        /// Divides the newest estimate detail's price by its estimate's quantity, e.g. 500 / 1000 =
        /// 0.5 per unit. When no detail exists or the estimate quantity is 0, 0 is cached instead.
        /// </summary>
        public decimal LastEstimatePrice { get { if (_lastEstimatePrice == null) { using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) { var estimateDetail = db.EstimateDetails.Include("Estimate").Where(x => !x.IsDeleted && x.Estimate.BomId == SourceBomModel.Entity.Id).OrderByDescending(x => x.Estimate.Date).ThenByDescending(x => x.Estimate.Id).ThenByDescending(x => x.Id).FirstOrDefault(); if (estimateDetail != null && estimateDetail.Estimate.Quantity != 0) { _lastEstimatePrice = estimateDetail.Price / estimateDetail.Estimate.Quantity; } else { _lastEstimatePrice = 0; } } } return (decimal)_lastEstimatePrice; } }

        private decimal? _lastSaleQuantity;
        /// <summary>
        /// Uses the same row ordering as LastSalePrice, so both read the same sales order row, but
        /// it runs its own query and keeps its own cache.
        /// </summary>
        public decimal LastSaleQuantity { get { if (_lastSaleQuantity == null) { using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) { _lastSaleQuantity = db.SalesOrderRows.Where(x => !x.IsDeleted && x.ProductId == SourceBomModel.Entity.ProductId).OrderByDescending(x => x.Order.Date).ThenByDescending(x => x.Order.Id).ThenByDescending(x => x.Id).Select(x => x.Quantity).FirstOrDefault(); } } return (decimal)_lastSaleQuantity; } }

        private decimal? _lastEstimateQuantity;
        /// <summary>
        /// Keyed by BOM id rather than product id; with no estimate, FirstOrDefault yields 0.
        /// </summary>
        public decimal LastEstimateQuantity { get { if (_lastEstimateQuantity == null) { using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) { _lastEstimateQuantity = db.Estimates.Where(x => !x.IsDeleted && x.BomId == SourceBomModel.Entity.Id).OrderByDescending(x => x.Date).ThenByDescending(x => x.Id).Select(x => x.Quantity).FirstOrDefault(); } } return (decimal)_lastEstimateQuantity; } }

        private decimal _currentPurchaseCatologPrice;
        /// <summary>
        /// Filled only by _getLinkedData; it stays 0 when no catalog entry matches.
        /// </summary>
        public decimal CurrentPurchaseCatologPrice { get => _currentPurchaseCatologPrice; set { _currentPurchaseCatologPrice = value; NotifyPropertyChanged(); } }

        /// <summary>
        /// Not cached: each read opens a context and queries; a missing or deleted product gives 0.
        /// </summary>
        public int PriceDecimalsNumber { get { using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) { return db.Products.Where(x => !x.IsDeleted && x.Id == SourceBomModel.Entity.ProductId).Select(x => x.ProductGroup.PriceDecimalsNumber).FirstOrDefault(); } } }
        /// <summary>
        /// Not cached; null when the customer is not found or has no currency.
        /// </summary>
        public Currency CustomerCurrency { get { using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) { return db.Customers.Where(x => x.Id == SourceBomModel.Entity.CustomerId).Select(x => x.Currency).FirstOrDefault(); } } }

        /// <summary>
        /// Reads CustomerCurrency, a second query; a customer without a currency yields null and
        /// the product group's PriceDecimalsNumber is returned instead.
        /// </summary>
        public int ParsedPriceDecimalsNumber { get { var customerCurrency = CustomerCurrency; if (customerCurrency == null) { return PriceDecimalsNumber; } using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) { var productId = db.Products.Where(x => !x.IsDeleted && x.Id == SourceBomModel.Entity.ProductId).Select(x => x.Id).FirstOrDefault(); return CurrencyModel.GetCurrencyDecimals(customerCurrency.Id, productId, null, db); } } }

        private List<DynaInboundProductTransactionRowModel> _lastCartonPrices;
        /// <summary>
        /// Holds at most ten rows, newest first by CreatedAt, set once by _getLinkedData.
        /// </summary>
        public List<DynaInboundProductTransactionRowModel> LastCartonPrices { get => _lastCartonPrices; set { _lastCartonPrices = value; NotifyPropertyChanged(); } }

        private decimal? _quantity;
        /// <summary>
        /// On first read, takes the quantity of a production order row for the product with the
        /// latest order date, or 0 when none exists. The setter also notifies
        /// LastOrderCorrugatedSheetCost and SheetsNeeded, since both are derived from this value.
        /// </summary>
        public decimal Quantity { get { if (_quantity == null) { using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) { var productionQuantity = db.ProductionOrderRows.Where(x => !x.IsDeleted && x.ProductId == SourceBomModel.Entity.ProductId).OrderByDescending(x => x.Order.Date).Select(x => x.Quantity).FirstOrDefault(); if (!((decimal?)productionQuantity).IsNullOrZero()) { _quantity = productionQuantity; } else { _quantity = 0; } } } return (decimal)_quantity; } set { _quantity = value; NotifyPropertyChanged(); NotifyPropertyChanged(nameof(LastOrderCorrugatedSheetCost)); NotifyPropertyChanged(nameof(SheetsNeeded)); } }
        public decimal LastOrderCorrugatedSheetCost
        {
            get
            {
                // With no quantity, the catalog lookup is skipped and 0 is shown.
                if (Quantity == 0)
                {
                    return 0;
                }

                // The catalog is asked for Quantity divided by BomNumberOut, e.g. 1000 / 4 = 250,
                // together with the BOM detail's quality, sheet length and M2Sheet; a missing
                // supplier is passed as 0.
                var currentPrice = CorrugatedSheetQualityCatalogHelper.GetCatalogPrice(DbContext, SourceBomModel.Entity.BomDetail.ProductionQualityId, SourceBomModel.Entity.PurchaseSupplierId ?? 0, Quantity / SourceBomModel.BomNumberOut, null, SourceBomModel.Entity.BomDetail.SheetLength, SourceBomModel.Entity.BomDetail.M2Sheet);
                // No matching catalog price yields 0.
                return currentPrice?.CurrentPriceUnit ?? 0;
            }
        }

        public decimal SheetsNeeded
        {
            get
            {
                // Skips the component walk when there is no quantity.
                if (Quantity == 0)
                {
                    return 0;
                }

                // Walks the BOM's components through the shared DbContext for the current Quantity
                // and returns their computed total.
                var sheetsNeeded = BomComponentModel.IterateBomComponentsAndGetQuantities(DbContext, SourceBomModel.Entity, Quantity, false, null);

                return sheetsNeeded;
            }
        }

        private BomAlternativeSheetsInnerEditableListViewModel _bomAlternativeSheetViewModel;
        public BomAlternativeSheetsInnerEditableListViewModel BomAlternativeSheetViewModel
        {
            get
            {
                if (_bomAlternativeSheetViewModel == null)
                {
                    // Built over the BOM's alternative sheets with the view model's own DbContext,
                    // so its changes are tracked in that same context.
                    _bomAlternativeSheetViewModel = new BomAlternativeSheetsInnerEditableListViewModel(SourceBomModel.Entity.BomAlternativeSheet, DbContext, SourceBomModel);
                }
                return _bomAlternativeSheetViewModel;
            }
        }

        BomOrdersRecapViewModel _bomOrdersRecapViewModel;
        public BomOrdersRecapViewModel BomOrdersRecapViewModel
        {
            get
            {
                if (_bomOrdersRecapViewModel == null)
				{
                    // Fed from the model's OrdersRecapModelsTopTen collection.
                    _bomOrdersRecapViewModel = new BomOrdersRecapViewModel(SourceBomModel.OrdersRecapModelsTopTen);
				}
                return _bomOrdersRecapViewModel;
            }
        }

        private BomSalesCatalogRowLotsRecapViewModel _bomSalesCatalogRowLotsRecapViewModel;
        public BomSalesCatalogRowLotsRecapViewModel BomSalesCatalogRowLotsRecapViewModel
        {
            get
            {
                if (_bomSalesCatalogRowLotsRecapViewModel == null)
                {
                    // Queried by the BOM's product and customer ids.
                    _bomSalesCatalogRowLotsRecapViewModel = new BomSalesCatalogRowLotsRecapViewModel(SourceBomModel.Entity.ProductId, SourceBomModel.Entity.CustomerId);
                }
                return _bomSalesCatalogRowLotsRecapViewModel;
            }
        }


        /// <summary>
        /// These paths are eager-loaded with the BOM so the detail, product group, alternative
        /// sheets and component routing materials read later are already present.
        /// </summary>
        private List<string> _defaultIncludes = new List<string> { "BomDetail", "Product.ProductGroup", "BomAlternativeSheet.AlternativeProduct", "BomComponents.Product", "BomComponents.BomRouting.BomRoutingMaterials" };

        public BomRecapViewModel(int bomId) : base(true)
        {
            // Must run first: WindowActions binds to this instance and _getLinkedData reads the
            // loaded BOM.
            SourceBomModel = new BomModel(bomId, DbContext, _defaultIncludes);
            
            // The action bar uses this view model as its DataContext, so its buttons bind to the
            // commands below.
            WindowActions = new BomRecapWindowActions{ DataContext = this};
            _getLinkedData();
        }

        public override void OnAfterWindowLoaded()
        {
            // Reading the property creates the alternative-sheet list if it does not exist yet,
            // then hands it this window before the base handling runs.
            BomAlternativeSheetViewModel.Window = Window;
            base.OnAfterWindowLoaded();
        }

        private DelegateCommand _exportCommand;
        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                {
                    _exportCommand = new DelegateCommand(
                        param => Export(),
                        param => CanExport()
                    );
                }
                return _exportCommand;
            }
        }

        private DelegateCommand _viewOrderCommand;
        public DelegateCommand ViewOrderCommand
        {
            get
            {
                if (_viewOrderCommand == null)
                {
                    _viewOrderCommand = new DelegateCommand(
                        param => ViewOrder((int)param),
                        param => CanViewOrder((int)param)
                    );
                }
                return _viewOrderCommand;
            }
        }

        public bool CanViewOrder(int orderId)
        {
            return true;
        }

        public void ViewOrder(int orderId)
        {
            // Opens the order's edit window through the order rows list view model.
            OrderRowsViewListViewModel.OpenEditWindow(orderId);
        }

        private void _getLinkedData()
        {
            // Asks for the catalog price at quantity 1 to obtain a unit price; when nothing
            // matches, CurrentPurchaseCatologPrice keeps its default.
            var catalogData = CorrugatedSheetQualityCatalogHelper.GetCatalogPrice(DbContext, SourceBomModel.Entity.BomDetail.ProductionQualityId, SourceBomModel.Entity.PurchaseSupplierId ?? 0, 1, null, SourceBomModel.Entity.BomDetail.SheetLength, SourceBomModel.Entity.BomDetail.M2Sheet);
            if (catalogData != null)
            {
                CurrentPurchaseCatologPrice = catalogData.CurrentPriceUnit;
            }
            using (var m = new DynaInboundProductTransactionRowModel())
            {
                var corrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;
                // Keeps non-deleted inbound transaction rows of corrugated-sheet products whose
                // production order row is for this BOM's product, loading ProductTransaction with
                // them.
                var tmpList = m.GetEntities(x => x.Product.ProductGroup.Material.ProductTypeId == corrugatedSheet && x.ProductionOrderRow.ProductId == SourceBomModel.Entity.ProductId && x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && !x.IsDeleted, new List<string> { "ProductTransaction" });

                // Sorts in memory, keeps the ten newest by CreatedAt and wraps each in a new row
                // model.
                LastCartonPrices = tmpList.OrderByDescending(x => x.CreatedAt).Take(10).Select(x => new DynaInboundProductTransactionRowModel(x)).ToList();
            }
        }

        public bool CanExport()
        {
            return true;
        }


        /// <summary>
        /// Bindable record of one order's number, customer, date and id; each setter raises
        /// PropertyChanged for its own property.
        /// </summary>
        public class OrderInfo : IDisposable, INotifyPropertyChangedExtension, INotifyPropertyChanged
        {
            private string _orderNumber;
            public string OrderNumber
            {
                get => _orderNumber;
                set
                {
                    _orderNumber = value;
                    NotifyPropertyChanged();
                }
            }

            private string _customerName;
            public string CustomerName
            {
                get => _customerName;
                set
                {
                    _customerName = value;
                    NotifyPropertyChanged();
                }
            }

            private DateTime _orderDate;
            public DateTime OrderDate
            {
                get => _orderDate;
                set
                {
                    _orderDate = value;
                    NotifyPropertyChanged();
                }
            }

            private int _orderId;
            public int OrderId
            {
                get => _orderId;
                set
                {
                    _orderId = value;
                    NotifyPropertyChanged();
                }
            }


            /// <summary>
            /// Writes the backing fields directly, so no change notifications fire while it is
            /// constructed.
            /// </summary>
            public OrderInfo(string orderNumber, string customerName, DateTime orderDate, int orderId)
            {
                _orderNumber = orderNumber;
                _customerName = customerName;
                _orderDate = orderDate;
                _orderId = orderId;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Holds nothing to release.
            /// </summary>
            public void Dispose()
            {
            }

            public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Saves a screenshot of the selected window as a JPEG in the temp folder and passes the
        /// file to ProcessExtensions.Start.
        /// </summary>
        public async Task Export()
        {
            // The name is "RECAP-<BOM code>-<ddMMyyyyHHmmss>.jpg", so it is unique down to the
            // second.
            using var fs = new FileStream(Path.Combine(Path.Combine(Path.GetTempPath(), "RECAP-" + SourceBomModel.Entity.Code + "-" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".jpg")), FileMode.OpenOrCreate);

            var capture = ScreenCapturer.Capture(ERP.Domain.Components.CaptureMode.SelectedWindow);
            capture.Save(fs, System.Drawing.Imaging.ImageFormat.Jpeg);
            // The stream is closed before the file is handed on, so the image is fully written
            // when it is opened.
            fs.Close();
            ProcessExtensions.Start(fs.Name, "");
        }
    }
}
