/*
 * Backs the window where the user picks a unit price for an outbound product transaction row. The
 * window offers two lists: the customer's sales catalog lots valid on the document date, and the
 * prices of past rows for the same product, customer and transaction type. Both lists are queried
 * once, on their first read, from the shared DbContext. Choosing an entry through
 * SelectPriceCommand copies its price into Price and closes the window, so the caller reads Price
 * after the window returns.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.DynaProductTransactionRows
{
    /// <summary>
    /// The price selection of an outbound row: the customer's sales catalog prices valid at the
    /// document date and the prices of the product's last outbound rows to the same customer.
    /// The chosen price is read from Price when the window closes.
    /// </summary>
    public class ProductTransactionRowPriceSelectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Only stores the row; no query runs until CatalogsList or ProductTransactionRowsList is
        /// first read.
        /// </summary>
        public ProductTransactionRowPriceSelectionViewModel(ProductTransactionRow productTransactionRow) : base()
        {
            ProductTransactionRow = productTransactionRow;
        }

        public ProductTransactionRow ProductTransactionRow { get; set; }

        /// <summary>
        /// Stays null when the window is closed without a selection, so callers can tell "no
        /// choice" from a chosen price.
        /// </summary>
        private decimal? _price;
        public decimal? Price
        {
            get { return _price; }
            set
            {
                _price = value;
                NotifyPropertyChanged(nameof(Price));
            }
        }

        private DelegateCommand _selectPriceCommand;
        public DelegateCommand SelectPriceCommand
        {
            get
            {
                // Built once and then reused, so the binding always sees the same command
                // instance.
                if (_selectPriceCommand == null)
                    _selectPriceCommand = new DelegateCommand(param => SelectPrice(param));
                return _selectPriceCommand;
            }
        }

        /// <summary>
        /// Takes the price of a catalog lot or of a past row, then closes the window.
        /// </summary>
        public void SelectPrice(object entity)
        {
            // The two checks are separate ifs; an argument of any other type leaves Price
            // unchanged, yet the window still closes.
            if (entity is SalesCatalogRowLot salesCatalogRowLot)
                Price = salesCatalogRowLot.Price;
            // A past row gives its InvoiceValuePerUnit, not a catalog price.
            if (entity is ProductTransactionRow productTransactionRow)
                Price = productTransactionRow.InvoiceValuePerUnit;

            ((System.Windows.Window)Window).Close();
        }

        ObservableCollection<SalesCatalogRowLot> _catalogsList;
        public ObservableCollection<SalesCatalogRowLot> CatalogsList
        {
            get
            {
                if (_catalogsList == null)
                {
                    // The row must already have its ProductTransaction, since customer and date
                    // are read from it here.
                    var productId = ProductTransactionRow.ProductId;
                    var customerId = ProductTransactionRow.ProductTransaction.CustomerId;
                    var date = ProductTransactionRow.ProductTransaction.DocumentDate;
                    // TruncateTime compares dates without their time, so a catalog row that starts
                    // or expires on the document day itself still matches. Lots are sorted by
                    // Quantity ascending, and among equal quantities the newest effective date
                    // comes first.
                    var list = DbContext.SalesCatalogRowLots.Where(x => !x.IsDeleted)
                        .Where(x => x.SalesCatalogRow.ProductId == productId && x.SalesCatalogRow.CustomerId == customerId)
                        .Where(x => DbFunctions.TruncateTime(x.SalesCatalogRow.EffectiveDate) <= DbFunctions.TruncateTime(date))
                        .Where(x => DbFunctions.TruncateTime(x.SalesCatalogRow.ExpirationDate) >= DbFunctions.TruncateTime(date))
                        .Include(x => x.SalesCatalogRow.Product.MainMeasureUnit)
                        .OrderBy(x => x.Quantity)
                        .ThenByDescending(x => x.SalesCatalogRow.EffectiveDate)
                        .ToList();
                    // Cached for the life of the view model, so later catalog changes show only in
                    // a new window.
                    _catalogsList = new ObservableCollection<SalesCatalogRowLot>(list);
                }
                return _catalogsList;
            }
        }

        ObservableCollection<ProductTransactionRow> _productTransactionRowsList;
        public ObservableCollection<ProductTransactionRow> ProductTransactionRowsList
        {
            get
            {
                // Sorting by DocumentDate before Take(15) is what makes these the newest rows;
                // rows on the same date have no further ordering.
                if (_productTransactionRowsList == null)
                {
                    // The newest 15 rows of the product to the same customer with the same
                    // transaction type, the row being edited left out.
                    var list = DbContext.ProductTransactionRows
                        .Where(x => !x.IsDeleted && x.Id != ProductTransactionRow.Id)
                        .Where(x => x.ProductId == ProductTransactionRow.ProductId)
                        .Where(x => x.ProductTransaction.TransactionTypeId == ProductTransactionRow.ProductTransaction.TransactionTypeId)
                        .Where(x => x.ProductTransaction.CustomerId == ProductTransactionRow.ProductTransaction.CustomerId)
                        .OrderByDescending(x => x.ProductTransaction.DocumentDate)
                        .Include(x => x.InvoiceMeasureUnit)
                        .Include(x => x.ProductTransaction.Currency)
                        .Take(15)
                        .ToList();
                    // Cached like CatalogsList; the query runs only on the first read.
                    _productTransactionRowsList = new ObservableCollection<ProductTransactionRow>(list);
                }
                return _productTransactionRowsList;
            }
        }
    }
}
