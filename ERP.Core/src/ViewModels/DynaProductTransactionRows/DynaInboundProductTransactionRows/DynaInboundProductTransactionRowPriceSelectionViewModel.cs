/*
 * Lets the user pick a unit price for an inbound product transaction row from three lists:
 * purchase catalog rows, earlier transaction rows for the same product, and purchase order rows
 * for the same product and supplier. Each list is queried from DbContext the first time it is read
 * and then cached in its field. Only the catalog list is rebuilt, when FilterBySupplier or
 * ShowExpired changes. SelectPriceCommand calls SelectPrice, which copies the chosen row's price
 * and measure unit into Price and MeasureUnitId and then closes the window.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Components;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    public class DynaInboundProductTransactionRowPriceSelectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Every list query reads ProductTransaction values from this row, such as SupplierId and
        /// DocumentDate, so the row needs its ProductTransaction before any list is first read.
        /// </summary>
        public DynaInboundProductTransactionRowPriceSelectionViewModel(ProductTransactionRow productTransactionRow, int parsedPriceDecimalsNumber) : base()
        {
            ProductTransactionRow = productTransactionRow;
            ParsedPriceDecimalsNumber = parsedPriceDecimalsNumber;
        }

        public ProductTransactionRow ProductTransactionRow { get; set; }

        private decimal _price;
        public decimal Price
        {
            get
            {
                return _price;
            }
            set
            {
                _price = value;
                NotifyPropertyChanged(nameof(Price));
            }
        }

        private int _measureUnitId;
        public int MeasureUnitId
        {
            get
            {
                return _measureUnitId;
            }
            set
            {
                _measureUnitId = value;
                NotifyPropertyChanged(nameof(MeasureUnitId));
            }
        }

        private bool _filterBySupplier = true;
        public bool FilterBySupplier
        {
            get
            {
                return _filterBySupplier;
            }
            set
            {
                _filterBySupplier = value;
                // Clearing the cache before the notification makes bound views read CatalogsList
                // again, and its getter then runs the query with the new flag.
                _catalogsList = null;
                NotifyPropertyChanged(nameof(CatalogsList));
                NotifyPropertyChanged(nameof(FilterBySupplier));
            }
        }

        private bool _showExpired;
        public bool ShowExpired
        {
            get
            {
                return _showExpired;
            }
            set
            {
                _showExpired = value;
                // Same reset as FilterBySupplier: the next read of CatalogsList queries again,
                // adding or dropping the expiration filter.
                _catalogsList = null;
                NotifyPropertyChanged(nameof(CatalogsList));
                NotifyPropertyChanged(nameof(ShowExpired));
            }
        }

        public int ParsedPriceDecimalsNumber { get; set; }

        private DelegateCommand _selectPriceCommand;
        public DelegateCommand SelectPriceCommand
        {
            get
            {
                if (_selectPriceCommand == null)
                {
                    // Built on first access and kept, so every binding shares one command
                    // instance.
                    _selectPriceCommand = new DelegateCommand(param => SelectPrice(param));
                }

                return _selectPriceCommand;
            }
        }

        /// <summary>
        /// Nulls in the chosen row's price or unit become 0 through GetValueOrDefault. If the
        /// parameter is none of the three row types, Price and MeasureUnitId keep their values, but
        /// the window still closes.
        /// </summary>
        public void SelectPrice(object entity)
        {
            if (entity is PurchaseCatalogRow purchaseCatalogRow)
            {
                Price = purchaseCatalogRow.ValuePerUnit.GetValueOrDefault();
                // PurchaseCatalog is loaded by the Include calls in CatalogsList, so rows taken
                // from that list can be dereferenced here.
                MeasureUnitId = purchaseCatalogRow.PurchaseCatalog.MeasureUnitId.GetValueOrDefault();
            }
            if (entity is ProductTransactionRow productTransactionRows)
            {
                Price = productTransactionRows.InvoiceValuePerUnit.GetValueOrDefault();
                MeasureUnitId = productTransactionRows.InvoiceMeasureUnitId.GetValueOrDefault();
            }
            if (entity is PurchaseOrderRow purchaseOrderRow)
            {
                Price = purchaseOrderRow.InvoiceValuePerUnit.GetValueOrDefault();
                // InvoiceMeasureUnitId is assigned directly here, with no GetValueOrDefault as in
                // the other two branches.
                MeasureUnitId = purchaseOrderRow.InvoiceMeasureUnitId;
            }

            ((System.Windows.Window)Window).Close();
        }

        ObservableCollection<PurchaseCatalogRow> _catalogsList;
        public ObservableCollection<PurchaseCatalogRow> CatalogsList
        {
            get
            {
                if (_catalogsList == null)
                {
                    // Keeps undeleted catalog rows for this product whose catalog took effect on
                    // or before the transaction's document date. TruncateTime compares calendar
                    // days only, so a catalog that takes effect later on the document day still
                    // counts. When FilterBySupplier is false, the supplier predicate is just true
                    // and catalogs from every supplier remain.
                    var result = DbContext.PurchaseCatalogRows.Where(x => !x.IsDeleted)
                        .Where(x => x.PurchaseCatalog.ProductId == ProductTransactionRow.ProductId)
                        .Where(x => FilterBySupplier ? x.PurchaseCatalog.SupplierId == ProductTransactionRow.ProductTransaction.SupplierId : true)
                        .Where(x => DbFunctions.TruncateTime(x.PurchaseCatalog.EffectiveDate) <= DbFunctions.TruncateTime(ProductTransactionRow.ProductTransaction.DocumentDate));


                    // Hidden by default: a catalog must not expire before the document's day. One
                    // that expires on that same day, at any hour, is still shown.
                    if (!ShowExpired)
                    {
                        result = result.Where(x => DbFunctions.TruncateTime(x.PurchaseCatalog.ExpirationDate) >= DbFunctions.TruncateTime(ProductTransactionRow.ProductTransaction.DocumentDate));
                    }

                    if (!CustomizedCode.IsVellalor())
                    {
                        // Catalog rows act as quantity tiers, and only tiers this line's quantity
                        // reaches are offered. With MainQuantity 10, tiers of 5, 10 and 20 keep 10
                        // and 20. Under CustomizedCode.IsVellalor() every tier is kept.
                        result = result.Where(x => x.Quantity >= ProductTransactionRow.MainQuantity);
                    }

                    // The Include calls load the product, group, currency and unit navigations
                    // that SelectPrice and the view read. OrderBy after OrderByDescending starts a
                    // new sort, so the list ends up ordered by Quantity ascending.
                    var list = result.OrderByDescending(x => x.PurchaseCatalog.EffectiveDate)
                        .Include(x => x.PurchaseCatalog.Product.MainMeasureUnit)
                        .Include(x => x.PurchaseCatalog.Product.ProductGroup)
                        .Include(x => x.PurchaseCatalog.Currency)
                        .Include(x => x.PurchaseCatalog.MeasureUnit)
                        .OrderBy(x => x.Quantity)
                        .ToList();

                    _catalogsList = new ObservableCollection<PurchaseCatalogRow>(list);
                }
                return _catalogsList;
            }
        }

        ObservableCollection<ProductTransactionRow> _productTransactionRowsList;
        public ObservableCollection<ProductTransactionRow> ProductTransactionRowsList
        {
            get
            {
                if (_productTransactionRowsList == null)
                {
                    // Shows earlier rows for the same product, transaction type and supplier,
                    // leaving out the row being edited, limited to the 15 with the newest document
                    // dates. This cache is never cleared in this class.
                    var list = DbContext.ProductTransactionRows
                        .Where(x => !x.IsDeleted).Where(x => x.Id != ProductTransactionRow.Id)
                        .Where(x => x.ProductId == ProductTransactionRow.ProductId)
                        .Where(x => x.ProductTransaction.TransactionTypeId == ProductTransactionRow.ProductTransaction.TransactionTypeId)
                        .Where(x => x.ProductTransaction.SupplierId == ProductTransactionRow.ProductTransaction.SupplierId)
                        .OrderByDescending(x => x.ProductTransaction.DocumentDate)
                        .Include(x => x.Product.ProductGroup)
                        .Include(x => x.InvoiceMeasureUnit)
                        .Include(x => x.ProductTransaction.Currency)
                        .Include(x => x.ProductTransaction.TransactionType)
                        .Take(15)
                        .ToList();

                    _productTransactionRowsList = new ObservableCollection<ProductTransactionRow>(list);
                }

                return _productTransactionRowsList;
            }
        }

        ObservableCollection<PurchaseOrderRow> _openPurchaseOrderRows;
        public ObservableCollection<PurchaseOrderRow> OpenPurchaseOrderRows
        {
            get
            {
                if (_openPurchaseOrderRows == null)
                {
                    // Filters only on deletion, product and supplier, and keeps the 15 orders with
                    // the newest document dates. Like the transaction list, it is loaded once and
                    // never reset here.
                    var list = DbContext.PurchaseOrderRows
                        .Where(x => !x.IsDeleted)
                        .Where(x => x.ProductId == ProductTransactionRow.ProductId)
                        .Where(x => x.PurchaseOrder.SupplierId == ProductTransactionRow.ProductTransaction.SupplierId)
                        .OrderByDescending(x => x.PurchaseOrder.DocumentDate)
                        .Include(x => x.PurchaseOrder.Currency)
                        .Include(x => x.Product.ProductGroup)
                        .Include(x => x.InvoiceMeasureUnit)
                        .Take(15)
                        .ToList();

                    _openPurchaseOrderRows = new ObservableCollection<PurchaseOrderRow>(list);
                }

                return _openPurchaseOrderRows;
            }
        }
    }
}
