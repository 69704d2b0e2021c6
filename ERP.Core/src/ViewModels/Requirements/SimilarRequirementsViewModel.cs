/*
 * Backs a view that sets one main requirement beside similar requirements and works out catalog
 * prices for buying them together. The constructor sorts the items so the main one comes first,
 * wires each non-main item's refresh callback, and computes a base price and a default price for
 * the main requirement alone. When the selection changes, RefreshCatalogPrice resets the results
 * to the base price, sums the invoice quantities of the selected items and asks _getPrice for
 * cheaper catalog prices at the combined quantity. _getPrice prices one supplier first and can
 * fall back to the five cheapest current catalog rows for the carton quality.
 * SimilarRequirementItem supplies display strings and triggers the refresh when its selection is
 * set.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.RequirementsViews;
using ERP.Core.ViewModels.Base;

using ERP.Database;
using ERP.Database.Views;

using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Web;
using ERP.Core.Helpers;
using ERP.Domain;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.ViewModels.Requirements
{
    public class SimilarRequirementsViewModel : BaseViewModel
    {
        #region Fields
        private DelegateCommand _editCommand;
        private SimilarRequirementItem _mainSimilarRequirementItem;
        /// <summary>
        /// Built lazily on first read, but only while CanDispose is false; until then the getter
        /// returns null. The command parameter is cast to SimilarRequirementItem, so any other
        /// parameter reaches Edit as null and is ignored there.
        /// </summary>
        public DelegateCommand EditCommand
        {
            get
            {
                if (_editCommand == null && !CanDispose)
                    _editCommand = new DelegateCommand(param => Edit(param as SimilarRequirementItem));
                return _editCommand;
            }
        }
        /// <summary>
        /// Re-entry flag for RefreshCatalogPrice: a call made while another is running returns at
        /// once without recomputing.
        /// </summary>
        private bool _isComputing = false;

        private decimal _catalogMainQuantity;
        private decimal _catalogInvoiceQuantity;
        private decimal _baseCatalogPrice;
        private decimal _defCatalogPrice;
        private decimal _calculatedCatalogPrice;
        private string _defCatalogSupplier;
        private string _catalogSupplier;

        /// <summary>
        /// Cached on first read of ParsedPriceDecimalsNumber, so a later change of main item or
        /// currency does not change it.
        /// </summary>
        private int? _parsedPriceDecimalsNumber;
        private Currency _currency;
        #endregion
        #region Props
        public List<SimilarRequirementItem> SimilarRequirementItems { get; set; }
        /// <summary>
        /// Resolved once and cached. The constructor path dereferences it, so the list passed in
        /// needs an item with IsMainRequirement set.
        /// </summary>
        public SimilarRequirementItem MainSimilarRequirementItem
        {
            get
            {
                if (_mainSimilarRequirementItem == null)
                    _mainSimilarRequirementItem = SimilarRequirementItems.FirstOrDefault(x => x.IsMainRequirement);

                return _mainSimilarRequirementItem;
            }
        }
        /// <summary>
        /// Tri-state over the non-main items only: true when all are selected, false when none are,
        /// null when mixed. With no non-main items, All over an empty sequence is true.
        /// </summary>
        public bool? AreAllSimilarRequirementsSelected
        {
            get =>
                SimilarRequirementItems.Where(x => !x.IsMainRequirement).All(x => x.IsSelected) ?
                   true :
                   SimilarRequirementItems.Where(x => !x.IsMainRequirement).All(x => !x.IsSelected) ?
                     false :
                     (bool?)null;
            // Uses SetIsSelected, which skips each item's refresh callback, so a bulk change
            // triggers one refresh here instead of one per item. Setting null changes no item but
            // still notifies and refreshes.
            set
            {
                if (value.HasValue)
                {
                    foreach (var item in SimilarRequirementItems.Where(x => !x.IsMainRequirement))
                        item.SetIsSelected(value.Value);
                }

                NotifyPropertyChanged(nameof(AreAllSimilarRequirementsSelected));
                RefreshCatalogPrice();
            }
        }
        public decimal CatalogMainQuantity
        {
            get => _catalogMainQuantity;
            set
            {
                _catalogMainQuantity = value;
                NotifyPropertyChanged(nameof(CatalogMainQuantity));
            }
        }
        public decimal CatalogInvoiceQuantity
        {
            get => _catalogInvoiceQuantity;
            set
            {
                _catalogInvoiceQuantity = value;
                NotifyPropertyChanged(nameof(CatalogInvoiceQuantity));
            }
        }
        public decimal BaseCatalogPrice
        {
            get => _baseCatalogPrice;
            set
            {
                _baseCatalogPrice = value;
                NotifyPropertyChanged(nameof(BaseCatalogPrice));
            }
        }
        public decimal DefCatalogPrice
        {
            get => _defCatalogPrice;
            set
            {
                _defCatalogPrice = value;
                NotifyPropertyChanged(nameof(DefCatalogPrice));
            }
        }
        /// <summary>
        /// Also notifies AreCatalogPricesDifferent so bindings re-read it.
        /// </summary>
        public decimal CalculatedCatalogPrice
        {
            get => _calculatedCatalogPrice;
            set
            {
                _calculatedCatalogPrice = value;
                NotifyPropertyChanged(nameof(CalculatedCatalogPrice));
                NotifyPropertyChanged(nameof(AreCatalogPricesDifferent));
            }
        }

        public string DefCatalogSupplier
        {
            get => _defCatalogSupplier;
            set
            {
                _defCatalogSupplier = value;
                NotifyPropertyChanged(nameof(DefCatalogSupplier));
            }
        }
        public string CatalogSupplier
        {
            get => _catalogSupplier;
            set
            {
                _catalogSupplier = value;
                NotifyPropertyChanged(nameof(CatalogSupplier));
            }
        }

        /// <summary>
        /// Compares the base price (quantity 1, area 1) with the default price for the main
        /// supplier. It does not look at CalculatedCatalogPrice.
        /// </summary>
        public bool AreCatalogPricesDifferent
        {
            get => BaseCatalogPrice != DefCatalogPrice;
        }
        #region Numeric textbox
        /// <summary>
        /// Decimal places for price input, taken from the currency and the main requirement's
        /// product.
        /// </summary>
        public int ParsedPriceDecimalsNumber
        {
            get
            {
                if (!_parsedPriceDecimalsNumber.HasValue)
                    _parsedPriceDecimalsNumber = CurrencyModel.GetCurrencyDecimals(Currency.Id, MainSimilarRequirementItem.Requirement.ProductId);
                return _parsedPriceDecimalsNumber.Value;
            }
        }
        public Currency Currency
        {
            get
            {
                if (_currency == null)
                    _currency = CurrencyModel.DefaultCurrency;
                return _currency;
            }
        }
        #endregion
        #endregion
        #region Constructor
        /// <summary>
        /// OrderByDescending on a bool puts true first, and the sort is stable, so the non-main
        /// items keep their incoming order.
        /// </summary>
        public SimilarRequirementsViewModel(List<SimilarRequirementItem> similarRequirementItems) : base(true)
        {
            // Order like so to have the main requirement always on top
            SimilarRequirementItems = similarRequirementItems.OrderByDescending(x => x.IsMainRequirement).ToList();

            // The task is discarded. The method contains no await, so it runs to completion before
            // the constructor returns.
            _ = _getBasePrice();
        }
        private async Task _getBasePrice()
        {
            // Only non-main items get the callback, so toggling the main item never triggers a
            // refresh.
            foreach (var similarRequirementItem in SimilarRequirementItems.Where(x => !x.IsMainRequirement))
                similarRequirementItem.RefreshCatalogPrice = RefreshCatalogPrice;
            // A missing quality becomes 0, and a zero quality leaves every price at 0 and both
            // suppliers null.
            int qualityId = RequirementHelper.GetCartonQuality(MainSimilarRequirementItem.Requirement.ProductId, DbContext).GetValueOrDefault();
            if (!MathExtensions.IsNullOrZero(qualityId))
            {
                string catalogSupplierFullName = string.Empty;
                // Base price: main supplier, invoice quantity 1 and area 1. A missing supplier is
                // passed as 0, which makes _getPrice skip straight to the catalog fallback. A
                // missing Dimension1 defaults to 1000.
                BaseCatalogPrice = _getPrice(DbContext, qualityId, MainSimilarRequirementItem.Requirement.SupplierId ?? 0, 1, MainSimilarRequirementItem.Requirement.InvoiceMeasureUnitId,
                                             MainSimilarRequirementItem.Requirement.Product.Dimension1 ?? 1000, 1,
                                             MainSimilarRequirementItem.Requirement.ProductId, out catalogSupplierFullName);
                DefCatalogSupplier = catalogSupplierFullName;

                string catalogSupplierFullName2 = string.Empty;
                // Default price at the main requirement's own invoice quantity. The area is
                // Dimension1/1000 × Dimension2/1000, with each missing dimension taken as 1000.
                // For example 1200 and 800 give 1.2 × 0.8 = 0.96, and both missing give 1.
                DefCatalogPrice = _getPrice(DbContext, qualityId, MainSimilarRequirementItem.Requirement.SupplierId ?? 0, MainSimilarRequirementItem.Requirement.InvoiceQuantity, MainSimilarRequirementItem.Requirement.InvoiceMeasureUnitId,
                                            MainSimilarRequirementItem.Requirement.Product.Dimension1 ?? 1000, (MainSimilarRequirementItem.Requirement.Product.Dimension1 ?? 1000) / 1000 * ((MainSimilarRequirementItem.Requirement.Product.Dimension2 ?? 1000) / 1000),
                                            MainSimilarRequirementItem.Requirement.ProductId, out catalogSupplierFullName2);
                CatalogSupplier = catalogSupplierFullName2;

                // Starts the calculated price equal to the default, so before any refresh the two
                // match.
                CalculatedCatalogPrice = DefCatalogPrice;
            }
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Declared async but contains no await, so it runs synchronously on the caller's thread.
        /// </summary>
        public async void RefreshCatalogPrice()
        {
            if (_isComputing)
                return;

            _isComputing = true;

            // This local context is passed to _getPrice; the quality lookup below uses the view
            // model's DbContext.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Resetting first makes each refresh start from the base price, so results never
                // carry over from an earlier selection.
                _resetVars();
                int qualityId = RequirementHelper.GetCartonQuality(MainSimilarRequirementItem.Requirement.ProductId, DbContext).GetValueOrDefault();
                if (!MathExtensions.IsNullOrZero(qualityId))
                {
                    // Get the total quantities for the base requirement and all the similar requirements that are checked
                    CatalogMainQuantity += SimilarRequirementItems.Where(x => x.IsSelected && !x.IsMainRequirement).ToList().Sum(x => x.Requirement.MainQuantity);
                    CatalogInvoiceQuantity += SimilarRequirementItems.Where(x => x.IsSelected && !x.IsMainRequirement).ToList().Sum(x => x.Requirement.InvoiceQuantity);

                    // Each selected item is priced with its own supplier and product, but with the
                    // main item's measure unit and dimensions. The quantity is the combined total:
                    // main 1000 plus selected 500 and 300 gives 1800. checkForBestPrice also
                    // searches the cheapest catalog rows.
                    foreach (var similarRequirement in SimilarRequirementItems.Where(x => x.IsSelected && !x.IsMainRequirement))
                    {
                        decimal catalogPrice = _getPrice(dbContext, qualityId, similarRequirement.Requirement.SupplierId ?? 0,
                                                         CatalogInvoiceQuantity + MainSimilarRequirementItem.Requirement.InvoiceQuantity, MainSimilarRequirementItem.Requirement.InvoiceMeasureUnitId,
                                                         MainSimilarRequirementItem.Requirement.Product.Dimension1 ?? 1000, (MainSimilarRequirementItem.Requirement.Product.Dimension1 ?? 1000) / 1000 * ((MainSimilarRequirementItem.Requirement.Product.Dimension2 ?? 1000) / 1000),
                                                         similarRequirement.Requirement.ProductId, out string catalogSupplierFullName, true);
                        // Keeps the lowest non-zero price. Starting from a base of 0.50, a result
                        // of 0.45 replaces it and 0.55 does not. When the current value is 0, any
                        // non-zero price is taken.
                        if (catalogPrice != 0 && (catalogPrice < CalculatedCatalogPrice || CalculatedCatalogPrice == 0))
                        {
                            CalculatedCatalogPrice = catalogPrice;
                            CatalogSupplier = catalogSupplierFullName;
                        }
                    }

                    // Default price recomputed for the main supplier at the combined quantity.
                    // Without checkForBestPrice, the catalog search runs only when that supplier
                    // yields 0.
                    decimal defCatalogPrice = _getPrice(dbContext, qualityId, MainSimilarRequirementItem.Requirement.SupplierId ?? 0,
                                                       CatalogInvoiceQuantity + MainSimilarRequirementItem.Requirement.InvoiceQuantity, MainSimilarRequirementItem.Requirement.InvoiceMeasureUnitId,
                                                       MainSimilarRequirementItem.Requirement.Product.Dimension1 ?? 1000, (MainSimilarRequirementItem.Requirement.Product.Dimension1 ?? 1000) / 1000 * ((MainSimilarRequirementItem.Requirement.Product.Dimension2 ?? 1000) / 1000),
                                                       MainSimilarRequirementItem.Requirement.ProductId, out string defCatalogSupplierFullName);
                    // Replaced only when lower and non-zero. Otherwise the default price stays at
                    // the base value from the reset and DefCatalogSupplier stays empty.
                    if (defCatalogPrice != 0 && (defCatalogPrice < DefCatalogPrice || DefCatalogPrice == 0))
                    {
                        DefCatalogPrice = defCatalogPrice;
                         DefCatalogSupplier = defCatalogSupplierFullName;
                    }
                }
            }

            // Raised at the end because the price setters above may not run at all, for example
            // when the quality is 0.
            NotifyPropertyChanged(nameof(AreCatalogPricesDifferent));
            NotifyPropertyChanged(nameof(AreAllSimilarRequirementsSelected));
            _isComputing = false;
        }

        #region Helpers
        /// <summary>
        /// Clears the totals and suppliers and sets both derived prices back to BaseCatalogPrice.
        /// This is the starting point the lower-price comparisons in RefreshCatalogPrice measure
        /// against.
        /// </summary>
        private void _resetVars()
        {
            CatalogMainQuantity = 0;
            CatalogInvoiceQuantity = 0;
            DefCatalogPrice = BaseCatalogPrice;
            CalculatedCatalogPrice = BaseCatalogPrice;
            CatalogSupplier = string.Empty;
            DefCatalogSupplier = string.Empty;

            NotifyPropertyChanged(nameof(AreCatalogPricesDifferent));
        }
        /// <summary>
        /// Returns the lowest price per square metre found, or 0 when none is found, and reports
        /// the matching supplier name through the out parameter. Zero prices are treated as no
        /// price.
        /// </summary>
        private decimal _getPrice(ErpDatabaseContainer dbContext, int qualityId, int supplierId, decimal invoiceQuantity, int invoiceMeasureUnitId, decimal dimension1, decimal m2Sheet, int productId, out string catalogSupplierFullName, bool checkForBestPrice = false)
        {
            catalogSupplierFullName = string.Empty; // Default value for the out variable
            decimal bestPrice = 0;

            // Supplier 0 means none. In that case bestPrice stays 0, which forces the catalog
            // search below.
            if (!MathExtensions.IsNullOrZero(supplierId))
            {
                var bestPriceResult = CorrugatedSheetQualityCatalogHelper.GetCatalogPrice(dbContext, qualityId, supplierId, invoiceQuantity, invoiceMeasureUnitId, dimension1, m2Sheet);
                decimal price = bestPriceResult?.CurrentPriceM2 ?? 0;
                // With bestPrice still 0 this branch always runs, so a zero or missing result
                // leaves bestPrice at 0 and the name empty.
                if (price < bestPrice || bestPrice == 0)
                {
                    bestPrice = price;
                    catalogSupplierFullName = bestPriceResult?.CatalogSupplierFullName ?? string.Empty;
                }
            }

            // The search runs either as a fallback when the supplier gave no price, or always when
            // checkForBestPrice is set. The supplier's price then has to be beaten.
            if (bestPrice == 0 || checkForBestPrice)
            {
                int carton_product_group_product_type = dbContext.Products.Where(x => x.Id == productId && !x.IsDeleted).Select(p => p.ProductGroup.Material.ProductTypeId).FirstOrDefault();
                // Any product type other than these two returns whatever the supplier step found.
                // So does a deleted or unknown product, whose type comes back as the default 0.
                if (carton_product_group_product_type != ProductGroupProductTypes.FoldingCarton && carton_product_group_product_type != ProductGroupProductTypes.CorrugatedSheet)
                    return bestPrice;

                // Takes up to five rows for this quality that are not deleted and whose catalog
                // has a supplier and is in force today, compared by date only. Rows are ordered by
                // their stored price, cheapest first.
                var query = dbContext.QualityCatalogQualityRows.Include(x => x.QualityCatalog.Supplier)
                .Where(x => x.QualityId == qualityId && !x.IsDeleted
                         && DbFunctions.TruncateTime(x.QualityCatalog.ExpirationDate) >= DbFunctions.TruncateTime(DateTime.Today.Date)
                         && DbFunctions.TruncateTime(x.QualityCatalog.EffectiveDate) <= DbFunctions.TruncateTime(DateTime.Today.Date)
                         && x.QualityCatalog.SupplierId != null)
                .OrderBy(x => x.Price).Take(5).AsNoTracking().ToList();

                foreach (var catalogPriceResult in query)
                {
                    // Each row's supplier is priced again through the helper for the actual
                    // quantity and area, so a row's stored price only chooses candidates. A
                    // supplier listed in several rows is priced more than once; the strict
                    // less-than keeps the first result.
                    var bestPriceResult = CorrugatedSheetQualityCatalogHelper.GetCatalogPrice(dbContext, qualityId, catalogPriceResult.QualityCatalog.SupplierId.GetValueOrDefault(), invoiceQuantity, invoiceMeasureUnitId, dimension1, m2Sheet);
                    decimal price = bestPriceResult?.CurrentPriceM2 ?? 0;
                    if (price != 0 && (price < bestPrice || bestPrice == 0))
                    {
                        bestPrice = price;
                        catalogSupplierFullName = bestPriceResult?.CatalogSupplierFullName ?? string.Empty;
                    }
                }
            }

            return bestPrice;
        }

        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Requirements that RequirementModel reports as unavailable open read-only. Both windows
        /// use the same 1200×630 size and differ only in the factory and title key.
        /// </summary>
        public void Edit(SimilarRequirementItem similarRequirementItem)
        {
            if (similarRequirementItem == null)
                return;
            
            if (!RequirementModel.IsUnavailable(similarRequirementItem.Requirement.Id))
            {
                DynaWindow editWindow = RequirementsViewListViewModel.GetEditWindow(similarRequirementItem.Requirement.Id);
                editWindow.SetStaticDimensions(1200, 630);
                WindowsManager.OpenWindow(editWindow, "Requirements.RequirementEdit.Title.Label");
            }
            else
            {
                DynaWindow viewWindow = RequirementsViewListViewModel.GetViewWindow(similarRequirementItem.Requirement.Id);
                viewWindow.SetStaticDimensions(1200, 630);
                WindowsManager.OpenWindow(viewWindow, "Requirements.RequirementView.Title.Label");
            }
        }
        #endregion
    }

    public class SimilarRequirementItem : BaseViewItem
    {
        #region Variables
        /// <summary>
        /// Backing field for IsSelected. SetIsSelected writes it without invoking the refresh
        /// callback.
        /// </summary>
        public bool _isSelected = false;
        private string _firstDeliveryDate = null;
        /// <summary>
        /// Set by the view model only on non-main items. When it is null, selection changes just
        /// notify.
        /// </summary>
        public Action RefreshCatalogPrice;
        #endregion
        #region Properties
        public override bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            // The value is stored before the callback runs, so the refresh reads the new
            // selection. IsSelected is notified only after the refresh has finished.
            set
            {
                _isSelected = value;
                RefreshCatalogPrice?.Invoke();

                NotifyPropertyChanged(nameof(IsSelected));
            }
        }
        public bool IsMainRequirement { get; set; }
        public bool? HasSameDimensions { get; set; }
        public Requirement Requirement { get; set; }
        public string VerticalScores { get; set; }
        public string HorizontalScores { get; set; }
        public string ProductionQualityString { get; set; }
        public string Dimensions { get; set; }
        public string Customer
        {
            get
            {
                // Walks ProductionOrderRow, Order and Customer without null checks, unlike
                // Supplier below.
                return Requirement.ProductionOrderRow.Order.Customer.Code + " - " + Requirement.ProductionOrderRow.Order.Customer.Name1;
            }
        }
        public string Supplier
        {
            get
            {
                if (Requirement.Supplier != null)
                    return Requirement.Supplier.Code + " - " + Requirement.Supplier.Name1;
                return string.Empty;
            }
        }
        public string RequirementProduct
        {
            get
            {
                return Requirement.Product.Code + " - " + Requirement.Product.Description1;
            }
        }
        public string OrderFullName
        {
            get
            {
                // RowNumber is shifted by one and padded to two digits. Document "1234" with
                // RowNumber 4 gives "1234.05".
                return Requirement.ProductionOrderRow.Order.DocumentNumber + "." + (Requirement.ProductionOrderRow.RowNumber + 1).ToString("00");
            }
        }
        public string FirstDeliveryDate
        {
            get
            {
                // Set to empty before querying, so when no date is found the empty result is still
                // cached and the database is queried at most once per item.
                if (_firstDeliveryDate == null)
                {
                    _firstDeliveryDate = string.Empty;
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Dates are looked up only for locked orders; unlocked orders show an
                        // empty string.
                        if (Requirement.ProductionOrderRow.Order.IsLocked)
                        {
                            // Matches deliveries whose sales order id equals the production order
                            // id and whose row number matches. It takes the first shipping date
                            // returned, with no ordering applied.
                            var firstDeliveryDate = dbContext.Deliveries
                                .Where(x => !x.IsDeleted && x.SalesOrderRow.SalesOrderId == Requirement.ProductionOrderRow.ProductionOrderId && x.SalesOrderRow.RowNumber == Requirement.ProductionOrderRow.RowNumber)
                                .Select(x => x.ShippingDate).FirstOrDefault();

                            // DateTime.MinValue is treated as no date. A found date is shown as
                            // day/month/four-digit year.
                            if (firstDeliveryDate != null && firstDeliveryDate != DateTime.MinValue)
                                _firstDeliveryDate = firstDeliveryDate.ToString("dd/MM/yyyy");
                        }
                    }
                }

                return _firstDeliveryDate;
            }
        }

        /// <summary>
        /// Used for bulk changes: it updates the field and notifies without calling
        /// RefreshCatalogPrice, leaving the caller to refresh once.
        /// </summary>
        public void SetIsSelected(bool value)
        {
            _isSelected = value;
            NotifyPropertyChanged(nameof(IsSelected));
        }
        #endregion
    }
}
