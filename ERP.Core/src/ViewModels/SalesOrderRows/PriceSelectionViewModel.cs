/*
 * Loads three lists of earlier prices for one product so the user can pick one in a dialog: open
 * quote rows, sales catalog quantity tiers and sales order rows, optionally limited to one
 * customer. The constructor stores the product, quantity, currency, date, customer and a callback,
 * then calls BuildLists. The toggle property setters rerun BuildLists, which queries the database
 * again and raises change notifications for the three collections. Choosing a price through
 * SelectPriceCommand hands the decimal to the callback and closes the view model's Window.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

using ERP.Core.Models;
using ERP.Core.Interfaces;
using ERP.Core.Components;
using System.Data.Entity;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.SalesOrderRows
{
    public class PriceSelectionViewModel : BaseViewModel
    {
        #region Constructors

        /// <summary>
        /// Defaults to true, so the first load shows only rows of CustomerId; the setter skips
        /// BuildLists when the value doesn't change.
        /// </summary>
        private bool _filterByCustomer = true;
        public bool FilterByCustomer
        {
            get { return _filterByCustomer; }
            set
            {
                // Detectamos si ha cambiado el valor
                if (_filterByCustomer != value)
                {
                    _filterByCustomer = value;
                    BuildLists();
                }
            }
        }
        /// <summary>
        /// Plain field, read only when BuildLists runs; assigning it later neither reloads the
        /// lists nor notifies bindings.
        /// </summary>
        public int CustomerId;
        private bool _showExpired;
        /// <summary>
        /// Unlike FilterByCustomer, this setter reruns BuildLists on every assignment, even to the
        /// same value, which costs three database queries each time.
        /// </summary>
        public bool ShowExpired
        {
            get { return _showExpired; }
            set
            {
                _showExpired = value;
                BuildLists();
            }
        }

        private bool _showFuturePrices;
        public bool ShowFuturePrices
        {
            get { return _showFuturePrices; }
            set
            {
                _showFuturePrices = value;
                BuildLists();
            }
        }

        /// <summary>
        /// Starts from CustomizedCode.IsDrabeRia() rather than false, so which catalog tiers appear
        /// first depends on that check.
        /// </summary>
        private bool _showOutOfScale = CustomizedCode.IsDrabeRia();
        public bool ShowOutOfScale
        {
            get { return _showOutOfScale; }
            set
            {
                _showOutOfScale = value;
                BuildLists();
            }
        }

        /// <summary>
        /// ProductId, CurrencyId and Quantity feed the BuildLists filters; setting them does not
        /// requery, so a change shows only after a toggle reruns BuildLists.
        /// </summary>
        public int ProductId { get; set; }
        public int CurrencyId { get; set; }
        public decimal Quantity { get; set; }

        /// <summary>
        /// Set only in the constructor; catalog validity is compared against it at day precision.
        /// </summary>
        private DateTime Date { get; set; }

        /// <summary>
        /// May be null, in which case SelectPrice only closes the window.
        /// </summary>
        private Action<decimal> RefreshPrice { get; set; }

        /// <summary>
        /// The lists are filled synchronously here, so creating the view model runs all three
        /// queries at once.
        /// </summary>
        public PriceSelectionViewModel(int productId, decimal quantity, int currencyId, DateTime date, int customer, Action<decimal> refreshPrice) : base(true)
        {
            this.ProductId = productId;
            this.Quantity = quantity;
            this.CurrencyId = currencyId;
            this.CustomerId = customer;
            this.Date = date;
            this.RefreshPrice = refreshPrice;
            BuildLists();
        }

        /// <summary>
        /// Each call replaces the three collections with new instances instead of clearing them,
        /// which is why it raises a change notification for each at the end.
        /// </summary>
        private void BuildLists() {
            // The customer condition is a ternary inside the query, so with FilterByCustomer off
            // it becomes true and rows of every customer match.
            var quotesList = DbContext.QuoteRows.Where(x => !x.IsDeleted).Where(x => !x.IsClosed).Where(x => FilterByCustomer ? (x.Quote.CustomerId == CustomerId) : true).Where(x => x.ProductId == ProductId);
            // Keeps only quote rows covering the ordered quantity, newest quote first; ordering 50
            // hides a row quoted for 40 but keeps one for 100.
            QuotesList = new ObservableCollection<QuoteRowItem>( quotesList.Where(x => x.Quantity >= Quantity).OrderByDescending(x => x.Quote.Date).Include(x => x.Quote).Include(x => x.Product.MainMeasureUnit).Include(x => x.Product.ProductGroup).AsNoTracking().ToList().Select(x =>
            {
                return new QuoteRowItem(x);
            }));

            var catalogsLots = DbContext.SalesCatalogRowLots.Where(x => !x.IsDeleted).Where(x => x.SalesCatalogRow.ProductId == ProductId).Where(x => FilterByCustomer ? x.SalesCatalogRow.CustomerId == CustomerId : true);
            // TruncateTime compares dates only: a row expiring at 09:00 on the order day still
            // counts as valid for an order dated 17:00 that day.
            if (!ShowExpired)
                catalogsLots = catalogsLots.Where(x => DbFunctions.TruncateTime(x.SalesCatalogRow.ExpirationDate) >= DbFunctions.TruncateTime(Date));
            // Likewise, a row taking effect later on the order day already counts as current.
            if (!ShowFuturePrices)
                catalogsLots = catalogsLots.Where(x => DbFunctions.TruncateTime(x.SalesCatalogRow.EffectiveDate) <= DbFunctions.TruncateTime(Date));
            // Drops tiers whose quantity is below the ordered one; in the build where IsVellalor is
            // true every tier stays, whatever ShowOutOfScale says.
            if (!ShowOutOfScale && !CustomizedCode.IsVellalor()) {
                catalogsLots = catalogsLots.Where(x => x.Quantity >= Quantity);
            }
                
            // Sorted by tier quantity ascending, then newest effective date first among equal
            // quantities; each item also receives the DbContext.
            CatalogsList = new ObservableCollection<SalesCatalogRowLotItem>(catalogsLots.Include(x => x.SalesCatalogRow.Product.MainMeasureUnit).Include(x => x.SalesCatalogRow.Product.ProductGroup).Include(x => x.SalesCatalogRow.Destination).AsNoTracking().OrderBy(x => x.Quantity).ThenByDescending(x => x.SalesCatalogRow.EffectiveDate).ToList().Select(x =>
            {
                return new SalesCatalogRowLotItem(x, DbContext);
            }));


            // Order rows are filtered neither by quantity nor by date: every non-deleted row of
            // the product, newest order first.
            var ordersQuery = DbContext.SalesOrderRows.Where(x => !x.IsDeleted).Where(x => x.ProductId == ProductId).Where(x => FilterByCustomer ? x.Order.CustomerId == CustomerId : true);
            OrdersList = new ObservableCollection<OrderRowItem>(ordersQuery.OrderByDescending(x => x.Order.Date).Include(x => x.Order).Include(x => x.MeasureUnit).Include(x => x.Product.ProductGroup).AsNoTracking().ToList().Select(x =>
            {
                return new OrderRowItem(x);
            }));

            NotifyPropertyChanged(nameof(QuotesList));
            NotifyPropertyChanged(nameof(CatalogsList));
            NotifyPropertyChanged(nameof(OrdersList));
        }

        #endregion

        #region Properties

        private decimal _price;
        public decimal Price { get { return _price; } set { _price = value; NotifyPropertyChanged(nameof(Price)); } }

        /// <summary>
        /// Recomputed from CurrencyModel on each read with the current CurrencyId and ProductId; no
        /// change notification is raised for it.
        /// </summary>
        public int ParsedPriceDecimalsNumber
        {
            get { return CurrencyModel.GetCurrencyDecimals(CurrencyId, ProductId); }
        }
        public ObservableCollection<QuoteRowItem> QuotesList { get; set; }
        public ObservableCollection<SalesCatalogRowLotItem> CatalogsList { get; set; }
        public ObservableCollection<OrderRowItem> OrdersList { get; set; }

        #endregion

        #region Commands

        private DelegateCommand _selectPriceCommand;

        /// <summary>
        /// Created on the first read and reused afterwards.
        /// </summary>
        public DelegateCommand SelectPriceCommand
        {
            get
            {
                if (_selectPriceCommand == null)
                {
                    _selectPriceCommand = new DelegateCommand(param => SelectPrice(param));
                }

                return _selectPriceCommand;
            }
        }

        /// <summary>
        /// The parameter must be a boxed decimal; the cast throws InvalidCastException for a boxed
        /// double or a string, and the window then stays open.
        /// </summary>
        public void SelectPrice(object param) {

            if (RefreshPrice != null)
                RefreshPrice((Decimal)param);
            ((System.Windows.Window)Window).Close();
        }

        #endregion
    }
}
