using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms;
using ERP.Core.UserControls.Customers;
using ERP.Core.UserControls.Pallets;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.UserControls.Suppliers;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Windows;
using MaterialDesignThemes.Wpf;
using Notification.Wpf;
using ERP.Core.UserControls.Quotes;

namespace ERP.Core.ViewModels.Windows
{
    /// <summary>
    /// The view model for spotlight-like search
    /// </summary>
    public class DynaSpotlightViewModel : BaseViewModel
    {
        /// <summary>
        /// Cached spotlight item types
        /// </summary>
        private List<DynaSpotlightItemType> _allSpotLightItemTypes;

        /// <summary>
        /// Cached spotlight item type
        /// </summary>
        private DynaSpotlightItemType _selectedSpotlightType;

        /// <summary>
        /// The list of the default categories of the search results
        /// </summary>
        private readonly List<DynaSpotlightItemType> _dynaSpotlightItemTypes = new List<DynaSpotlightItemType>
        {
            new DynaSpotlightItemType { Name = "Customers", NameResourceKey = Resources.Views_MainWindow_Menu_Items_Customers_Text, PackIconKind = PackIconKind.Assignment },
            new DynaSpotlightItemType { Name = "Suppliers", NameResourceKey = Resources.Views_MainWindow_Menu_Items_Suppliers_Text, PackIconKind = PackIconKind.SupervisedUserCircle},
            new DynaSpotlightItemType { Name = "Boms", NameResourceKey = Resources.Views_MainWindow_Menu_Items_Boms_Text, PackIconKind = PackIconKind.Albums},
            new DynaSpotlightItemType { Name = "Products", NameResourceKey = Resources.Views_MainWindow_Menu_Items_Products_Text, PackIconKind = PackIconKind.Albums},
            new DynaSpotlightItemType { Name = "Orders", NameResourceKey = Resources.Views_MainWindow_Menu_Items_Orders_Text, PackIconKind = PackIconKind.CartArrowDown},
            new DynaSpotlightItemType { Name = "PurchaseOrders", NameResourceKey = Resources.Views_MainWindow_Menu_Items_PurchaseOrders_Text, PackIconKind = PackIconKind.ShoppingCart},
            new DynaSpotlightItemType { Name = "Inbounds", NameResourceKey = Resources.Views_MainWindow_Menu_Items_InboundProductTransactions_Text, PackIconKind = PackIconKind.PartyPopper},
            new DynaSpotlightItemType { Name = "Outbounds", NameResourceKey = Resources.Views_MainWindow_Menu_Items_OutboundProductTransactions_Text, PackIconKind = PackIconKind.PartyPopperOutline},
            new DynaSpotlightItemType { Name = "Transformations", NameResourceKey = Resources.Views_MainWindow_Menu_Items_TransformationProductTransactions_Text, PackIconKind = PackIconKind.FormatListNumbered},
            new DynaSpotlightItemType { Name = "Pallets", NameResourceKey = Resources.Views_MainWindow_Menu_Items_Pallets_Text, PackIconKind = PackIconKind.GiftOpen},
            new DynaSpotlightItemType { Name = "Quotes", NameResourceKey = Resources.Views_MainWindow_Menu_Items_Quotes_Text, PackIconKind = PackIconKind.Quora},
        };

        /// <summary>
        /// The delegate command associated with the search operation
        /// </summary>
        private DelegateCommand _searchInDynaCommand;

        /// <summary>
        /// The delegate command associated with the setting operation of the SpotlightItemTye
        /// </summary>
        private DelegateCommand _setSelectedSpotlightItemTypeCommand;

        /// <summary>
        /// The limit of the number of results per request and per category
        /// </summary>
        private int _paginationLimit { get; set; } = 5;

        /// <summary>
        /// The dynamic category test of the results obtained after the search operation providing the list of categories.
        /// </summary>
        public string SearchBy
        {
            get
            {
                // Lists every category name in declaration order, comma separated, after the
                // filter label; the list is never empty, so Aggregate without a seed does not
                // throw.
                return $"{Resources.Default_Messages_Filter_Filter} {_dynaSpotlightItemTypes.Select(i => i.NameResourceKey).Aggregate((i, j) => i + ", " + j)}";
            }
        }

        /// <summary>
        /// The caching list of all categories of the search results
        /// </summary>
        public List<DynaSpotlightItemType> AllSpotLightItemTypes
        {
            get
            {
                // Built from the current results, so only categories that produced at least one
                // hit appear, in the order their items appear; it is empty when there are no
                // results.
                return DynaSpotlightResults.Select(x => x.DynaSpotlightItemType).Distinct().ToList();
            }
        }

        /// <summary>
        /// The caching category you have currently selected in the UI
        /// </summary>
        public DynaSpotlightItemType SelectedSpotlightType
        {
            get
            {
                // A null selection falls back to the first category that has results, so after a
                // new search the first non-empty category is shown without any explicit choice.
                if (_selectedSpotlightType == null)
                {
                    _selectedSpotlightType = AllSpotLightItemTypes.FirstOrDefault();
                }

                // Can still be null when there are no results, because FirstOrDefault of an empty
                // list returns null.
                return _selectedSpotlightType;
            }
            set
            {
                _selectedSpotlightType = value;
                NotifyPropertyChanged(nameof(SelectedSpotlightType));
                // The filtered result list depends on the selected category, so it has to be
                // re-read whenever the selection changes.
                NotifyPropertyChanged(nameof(SelectedSpotLightItemResults));
            }
        }

        /// <summary>
        /// The list of the results obtained based on current selected category
        /// </summary>
        public ObservableCollection<DynaSpotlightItem> SelectedSpotLightItemResults
        {
            get
            {
                // A new collection is created on every read, so bindings only refresh through the
                // property change raised when the selection or the results are set.
                return new ObservableCollection<DynaSpotlightItem>(DynaSpotlightResults.Where(x => x.DynaSpotlightItemType == SelectedSpotlightType));
            }
        }

        /// <summary>
        /// The caching list of all results obtained
        /// </summary>
        public ObservableCollection<DynaSpotlightItem> DynaSpotlightResults
        {
            // Lazily created so callers such as Clear at the start of a search never see null.
            get => _dynaSpotlightResults ?? (_dynaSpotlightResults = new ObservableCollection<DynaSpotlightItem>());
            set
            {
                _dynaSpotlightResults = value;
                NotifyPropertyChanged(nameof(DynaSpotlightResults));
                // The category list is derived from the results and has no setter of its own, so
                // it is announced here whenever the results are replaced.
                NotifyPropertyChanged(nameof(AllSpotLightItemTypes));
                // Resetting to null makes the getter pick the first category of the new results
                // and raises the change for the filtered list as well.
                SelectedSpotlightType = null;
            }
        }

        /// <summary>
        /// The cache list of DynaSpotlightResults
        /// </summary>
        private ObservableCollection<DynaSpotlightItem> _dynaSpotlightResults;

        #region Commands

        /// <summary>
        /// The delegate command associated with the search operation
        /// </summary>
        public DelegateCommand SearchInDynaCommand => _searchInDynaCommand ?? (_searchInDynaCommand = new DelegateCommand(param => SearchInDyna(param as string)));

        /// <summary>
        /// The delegate command associated with the setting operation of the SpotlightItemTye
        /// </summary>
        public DelegateCommand SetSelectedSpotlightItemTypeCommand => _setSelectedSpotlightItemTypeCommand ?? (_setSelectedSpotlightItemTypeCommand = new DelegateCommand(param => SetSelectedSpotlightItemType(param as DynaSpotlightItemType)));

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DynaSpotlightViewModel"/> class.
        /// </summary>
        public DynaSpotlightViewModel() : base(true) { }

        /// <summary>
        /// The method which invokes the search operation based on a search filter.
        /// </summary>
        /// <param name="searchInDyna">The search filter</param>
        public async Task SearchInDyna(string searchInDyna)
        {
            // Clearing the existing collection in place empties the view immediately, before the
            // queries run, and also leaves it empty when the search text is null or empty.
            DynaSpotlightResults.Clear();

            if (string.IsNullOrEmpty(searchInDyna))
            {
                return;
            }

            // The queries run one after another, each on its own context; none of the search
            // methods awaits anything, so they complete synchronously on the calling thread.
            var customers = await _searchCustomer(searchInDyna);
            var suppliers = await _searchSupplier(searchInDyna);
            var boms = await _searchBom(searchInDyna);
            var products = await _searchProduct(searchInDyna);
            var orders = await _searchOrder(searchInDyna);
            var inbounds = await _searchInboundProductTransaction(searchInDyna);
            var outbounds = await _searchOutboundProductTransaction(searchInDyna);
            var transformations = await _searchTransformationProductTransaction(searchInDyna);
            var purchaseOrders = await _searchPurchaseOrder(searchInDyna);
            var pallets = await _searchPallet(searchInDyna);
            var quotes = await _searchQuotes(searchInDyna);

            // Union also drops duplicate items by the item's own equality, and the chained order
            // decides the order of categories in the category list; quotes come right after orders
            // here, unlike the order of the category definitions.
            DynaSpotlightResults = new ObservableCollection<DynaSpotlightItem>(customers
                                                                               .Union(suppliers)
                                                                               .Union(boms)
                                                                               .Union(products)
                                                                               .Union(orders)
                                                                               .Union(quotes)
                                                                               .Union(inbounds)
                                                                               .Union(outbounds)
                                                                               .Union(transformations)
                                                                               .Union(purchaseOrders)
                                                                               .Union(pallets));

            // A single hit across all categories opens its record window at once and the results
            // are cleared, so the panel does not keep showing the item that was opened.
            if (DynaSpotlightResults.Count == 1)
            {
                // Each item carries its own open method, so the right window is chosen by the
                // category that produced the hit.
                DynaSpotlightResults.First().OpenWindow.Invoke(DynaSpotlightResults.First().Key);
                DynaSpotlightResults.Clear();
            }
        }

        /// <summary>
        /// The method that sets the SelectedSpotLightItemType
        /// </summary>
        /// <param name="dynaSpotlightItemType"></param>
        private void SetSelectedSpotlightItemType(DynaSpotlightItemType dynaSpotlightItemType)
        {
            SelectedSpotlightType = dynaSpotlightItemType;
        }

        /// <summary>
        /// Gets the configuration of default parameters that generically all classes inherit from the BaseEntity class
        /// </summary>
        /// <typeparam name="Entity"></typeparam>
        /// <returns></returns>
        private Expression<Func<Entity, bool>> _getDefaultExpression<Entity>() where Entity : BaseEntity
        {
            // Builds x => !x.IsDeleted as an expression tree on the base property, so every entity
            // type derived from BaseEntity can be filtered the same way and Entity Framework can
            // translate it into SQL.
            ParameterExpression entityParameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(Entity), "x");
            return System.Linq.Expressions.Expression.Lambda<Func<Entity, bool>>(
                System.Linq.Expressions.Expression.Not(
                    System.Linq.Expressions.Expression.Property(entityParameterExpression, typeof(BaseEntity).GetMethod("get_IsDeleted")
                    )), entityParameterExpression);
        }

        /// <summary>
        /// The method to obtain a list of 5 customers results.
        /// </summary>
        /// <param name="searchInDyna">The search filter</param>
        /// <returns>The list of customers</returns>
        private async Task<List<DynaSpotlightItem>> _searchCustomer(string searchInDyna)
        {
            // A new context is created per search call and disposed on return, so every navigation
            // property used when building the display text must be loaded before the using block
            // ends.
            using (var c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Only the newest matches by Id are kept, at most the pagination limit, 5 by
                // default, per category.
                var customers =
                    c.Customers.Where(_getDefaultExpression<Customer>()).Where(x => x.Code.Contains(searchInDyna) || x.Name1.Contains(searchInDyna))
                     .OrderByDescending(x => x.Id)
                     .Take(_paginationLimit)
                     .ToList();

                // The category is looked up by its fixed Name, so these strings must stay equal to
                // the names in the category list or First throws.
                return customers.Select(x => new DynaSpotlightItem(x.Id, x.Code + " - " + x.Name1, _dynaSpotlightItemTypes.First(a => a.Name == "Customers"), _openCustomerWindow)).ToList();
            }
        }

        /// <summary>
        /// The method which opens a customer window based on the customer id passed in
        /// </summary>
        /// <param name="customerId">The unique identifier of the customer which must be open</param>
        private void _openCustomerWindow(int customerId)
        {
            // Ids that are zero are ignored, so no window opens for an item without a stored
            // record.
            if (!customerId.IsNullOrZero())
            {
                // Opening the window goes through the current window's dispatcher, so the call
                // also works when the search continuation is not on the UI thread.
                BaseWindow.CurrentWindow.Dispatcher.Invoke(() =>
                {
                    WindowsManager.OpenWindow(
                        new EditWindow(new CustomerEdit(null, customerId))
                        {
                            SizeToContent = SizeToContent.Manual,
                            WindowState = WindowState.Maximized
                        },
                        "Customers.CustomerEdit.Title.Label");
                });
            }
        }

        /// <summary>
        /// The method to obtain a list of 5 suppliers results.
        /// </summary>
        /// <param name="searchInDyna">The search filter</param>
        /// <returns>The list of suppliers</returns>
        private async Task<List<DynaSpotlightItem>> _searchSupplier(string searchInDyna)
        {
            using (var c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var suppliers =
                    c.Suppliers.Where(_getDefaultExpression<Supplier>()).Where(x => x.Code.Contains(searchInDyna) || x.Name1.Contains(searchInDyna))
                     .OrderByDescending(x => x.Id)
                     .Take(_paginationLimit)
                     .ToList();

                return suppliers.Select(x => new DynaSpotlightItem(x.Id, x.Code + " - " + x.Name1, _dynaSpotlightItemTypes.First(a => a.Name == "Suppliers"), _openSupplierWindow)).ToList();
            }
        }

        /// <summary>
        /// The method which opens a supplier window based on the supplier id passed in
        /// </summary>
        /// <param name="supplierId">The unique identifier of the supplier which must be open</param>
        private void _openSupplierWindow(int supplierId)
        {
            if (!supplierId.IsNullOrZero())
            {
                BaseWindow.CurrentWindow.Dispatcher.Invoke(() =>
                {
                    WindowsManager.OpenWindow(
                        new EditWindow(new SupplierEdit(null, supplierId))
                        {
                            SizeToContent = SizeToContent.Manual,
                            WindowState = WindowState.Maximized
                        },
                        "Suppliers.SuppliersEdit.Title.Text");
                });
            }
        }

        /// <summary>
        /// The method to obtain a list of 5 boms results.
        /// </summary>
        /// <param name="searchInDyna">The search filter</param>
        /// <returns>The list of boms</returns>
        private async Task<List<DynaSpotlightItem>> _searchBom(string searchInDyna)
        {
            using (var c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Boms whose Type is 3 or 4 are left out of the default search.
                List<int> toExcludeTypesIds = new List<int> {3, 4};
                Expression<Func<Bom, bool>> expression = x => (x.Code.Contains(searchInDyna) || x.Product.Description1.Contains(searchInDyna)) && !(toExcludeTypesIds.Contains(x.Type));

                // For this customized installation the type exclusion is replaced, not extended:
                // boms are filtered by their detail status code instead.
                if (CustomizedCode.IsRalvoro())
                {
                    expression = x => (x.Code.Contains(searchInDyna) || x.Product.Description1.Contains(searchInDyna)) && (x.BomDetail.BomStatus.Code != "9");
                }

                var boms =
                    c.Boms.Where(_getDefaultExpression<Bom>()).Where(expression)
                     .Include("Product")
                     .Include("Customer")
                     .OrderByDescending(x => x.Id)
                     .Take(_paginationLimit)
                     .ToList();


                return boms.Select(x => new DynaSpotlightItem(x.Id, x.Code + " - " + x.Product.Description1 + " - " + x.Customer.Name1, _dynaSpotlightItemTypes.First(a => a.Name == "Boms"), _openBomWindow)).ToList();
            }
        }

        /// <summary>
        /// The method which opens a bom window based on the bom id passed in
        /// </summary>
        /// <param name="bomId">The unique identifier of the bom which must be open</param>
        private async void _openBomWindow(int bomId)
        {
            // A zero id returns before any window is opened.
            if (bomId.IsNullOrZero())
            {
                return;
            }

            BomsViewListViewModel.OpenEditWindow(bomId);
        }

        /// <summary>
        /// The method to obtain a list of 5 products results.
        /// </summary>
        /// <param name="searchInDyna">The search filter</param>
        /// <returns>The list of products</returns>
        private async Task<List<DynaSpotlightItem>> _searchProduct(string searchInDyna)
        {
            using (var c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading is turned on so ProductGroup can be read while building the display
                // text; this works only while the context is still open, inside the using block.
                c.Configuration.LazyLoadingEnabled = true;

                var products =
                    c.Products.Where(_getDefaultExpression<Product>()).Where(x => x.Code.Contains(searchInDyna) || x.Description1.Contains(searchInDyna))
                     .OrderByDescending(x => x.Id)
                     .Take(_paginationLimit)
                     .ToList();


                return products.Select(x => new DynaSpotlightItem(x.Id, x.Code + " - " + x.Description1 + " - " + x.ProductGroup.Description, _dynaSpotlightItemTypes.First(a => a.Name == "Products"), _openProductWindow)).ToList();
            }
        }

        /// <summary>
        /// The method which opens a product window based on the product id passed in
        /// </summary>
        /// <param name="productId">The unique identifier of the product which must be open</param>
        private void _openProductWindow(int productId)
        {
            if (!productId.IsNullOrZero())
            {
                ProductsEditableListViewModel.OpenEditWindow(productId, null, null, true);
            }
        }

        /// <summary>
        /// The method to obtain a list of 5 orders results.
        /// </summary>
        /// <param name="searchInDyna">The search filter</param>
        /// <returns>The list of orders</returns>
        private async Task<List<DynaSpotlightItem>> _searchOrder(string searchInDyna)
        {
            using (var c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var orders =
                    c.Orders.Where(_getDefaultExpression<Order>()).Where(x => x.DocumentNumber.Contains(searchInDyna))
                     .Include("Customer")
                     .OrderByDescending(x => x.Id)
                     .Take(_paginationLimit)
                     .ToList();

                // Dates are formatted as day/month/year, for example 07/03/2024, followed by the
                // customer name.
                return orders.Select(x => new DynaSpotlightItem(x.Id, x.DocumentNumber + " - " + x.Date.ToString("dd/MM/yyyy") + " - " + x.Customer.Name1, _dynaSpotlightItemTypes.First(b => b.Name == "Orders"), _openOrderWindow)).ToList();
            }
        }

        /// <summary>
        /// The method which opens an order window based on the order id passed in
        /// </summary>
        /// <param name="orderId">The unique identifier of the order which must be open</param>
        private void _openOrderWindow(int orderId)
        {
            if (!orderId.IsNullOrZero())
            {
                using (ErpDatabaseContainer c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The order window opens only when the user has no specific menu item or that
                    // item allows editing; otherwise the click does nothing.
                    var userDefaultMenuItem = OrderRowsViewListViewModel.GetSensibleUserMenuItem(c);
                    if (userDefaultMenuItem == null || userDefaultMenuItem.CanEdit)
                    {
                        // The order model is loaded with the same context, which is disposed once
                        // the open call returns.
                        OrdersEditableListViewModel.OpenOrderEdit(null, new OrderModel(orderId, c));
                    }
                }
            }
        }

        /// <summary>
        /// The method to obtain a list of quotes results.
        /// </summary>
        /// <param name="searchInDyna">The search filter</param>
        /// <returns>The list of quotes</returns>
        private async Task<List<DynaSpotlightItem>> _searchQuotes(string searchInDyna)
        {
            using (var c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var quotes =
                    c.Quotes.Where(_getDefaultExpression<Quote>()).Where(x => x.DocumentNumber.Contains(searchInDyna))
                     .Include("Customer")
                     .OrderByDescending(x => x.Id)
                     .Take(_paginationLimit)
                     .ToList();

                return quotes.Select(x => new DynaSpotlightItem(x.Id, x.DocumentNumber + " - " + x.Date.ToString("dd/MM/yyyy") + " - " + x.Customer.Name1, _dynaSpotlightItemTypes.First(b => b.Name == "Quotes"), _openQuoteWindow)).ToList();
            }
        }

        /// <summary>
        /// The method which opens a quote window based on the quote id passed in
        /// </summary>
        /// <param name="quoteId">The unique identifier of the quote which must be open</param>
        private void _openQuoteWindow(int quoteId)
        {
            if (!quoteId.IsNullOrZero())
            {
                using (ErpDatabaseContainer c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    BaseWindow.CurrentWindow.Dispatcher.Invoke(() =>
                    {
                        WindowsManager.OpenWindow(new EditWindow(new QuoteEdit(null, quoteId))
                                                  {
                                                      WindowState = WindowState.Maximized,
                                                      SizeToContent = SizeToContent.Manual
                                                  }, "Quotes.QuoteEdit.Title.Label");
                    });
                }
            }
        }

        /// <summary>
        /// The method to obtain a list of purchase orders results.
        /// </summary>
        /// <param name="searchInDyna">The search filter</param>
        /// <returns>The list of purchase orders</returns>
        private async Task<List<DynaSpotlightItem>> _searchPurchaseOrder(string searchInDyna)
        {
            using (var c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var purchaseOrders =
                    c.PurchaseOrders.Where(_getDefaultExpression<PurchaseOrder>()).Where(x => x.DocumentNumber.Contains(searchInDyna))
                     .Include("Supplier")
                     .OrderByDescending(x => x.Id)
                     .Take(_paginationLimit)
                     .ToList();

                return purchaseOrders.Select(x => new DynaSpotlightItem(x.Id, x.DocumentNumber + " - " + x.DocumentDate.ToString("dd/MM/yyyy") + " - " + x.Supplier.Name1, _dynaSpotlightItemTypes.First(b => b.Name == "PurchaseOrders"), _openPurchaseOrderWindow)).ToList();
            }
        }

        /// <summary>
        /// The method which opens a purchase order window based on the purchase order id passed in
        /// </summary>
        /// <param name="purchaseOrderId">The unique identifier of the purchase order which must be open</param>
        private void _openPurchaseOrderWindow(int purchaseOrderId)
        {
            if (!purchaseOrderId.IsNullOrZero())
            {
                BaseWindow.CurrentWindow.Dispatcher.Invoke(() =>
                {
                    WindowsManager.OpenWindow(new EditWindow(new PurchaseOrderEdit(null, purchaseOrderId))
                                              {
                                                  WindowState = WindowState.Maximized,
                                                  SizeToContent = SizeToContent.Manual
                                              }, "PurchaseOrders.PurchaseOrderEdit.Title.Label");
                });
            }
        }

        /// <summary>
        /// The method to obtain a list of 5 inbound product transactions results.
        /// </summary>
        /// <param name="searchInDyna">The search filter</param>
        /// <returns>The list of inbound product transactions</returns>
        private async Task<List<DynaSpotlightItem>> _searchInboundProductTransaction(string searchInDyna)
        {
            using (var c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading lets TransactionType, Supplier, Customer and HolderDeposit be read
                // for the display text without explicit includes, but only while the context is
                // open.
                c.Configuration.LazyLoadingEnabled = true;

                var inbounds =
                    c.ProductTransactions.Where(_getDefaultExpression<ProductTransaction>()).Where(x => x.DocumentNumber.Contains(searchInDyna) && x.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                     .OrderByDescending(x => x.Id)
                     .Take(_paginationLimit)
                     .ToList();

                // Supplier, customer and holder deposit names are appended without separators;
                // usually only one of the ids is set, so only one name appears.
                return inbounds.Select(x => new DynaSpotlightItem(x.Id, x.DocumentNumber + " - " + x.DocumentDate.ToString("dd/MM/yyyy") + " - " + x.TransactionType.Description + " - " + (x.SupplierId.HasValue ? x.Supplier.Name1 : "") +
                                                                                             (x.CustomerId.HasValue ? x.Customer.Name1 : "") +
                                                                                             (x.HolderDepositId.HasValue ? x.HolderDeposit.Description : ""), _dynaSpotlightItemTypes.First(b => b.Name == "Inbounds"), _openInboundWindow)).ToList();
            }
        }

        /// <summary>
        /// The method which opens an inbound window based on the inbound id passed in
        /// </summary>
        /// <param name="inboundId">The unique identifier of the inbound which must be open</param>
        private void _openInboundWindow(int inboundId)
        {
            if (inboundId.IsNullOrZero())
            {
                return;
            }

            DynaInboundProductTransactionsEditableListViewModel.OpenDynaInboundProductTransactionEditWindow(inboundId, true);
        }

        /// <summary>
        /// The method to obtain a list of 5 outbound product transactions results.
        /// </summary>
        /// <param name="searchInDyna">The search filter</param>
        /// <returns>The list of outbound product transactions</returns>
        private async Task<List<DynaSpotlightItem>> _searchOutboundProductTransaction(string searchInDyna)
        {
            using (var c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                c.Configuration.LazyLoadingEnabled = true;

                // In the F1 mode the outbound search returns all matching numbers, and each result
                // shows only the number and the date.
                if (App.IsF1)
                {
                    var outbounds = c.ProductTransactions.Where(_getDefaultExpression<ProductTransaction>()).Where(x => x.DocumentNumber.Contains(searchInDyna) && x.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && !x.IsDeleted)
                                     .OrderByDescending(x => x.Id)
                                     .Take(_paginationLimit)
                                     .ToList();

                    return outbounds.Select(x => new DynaSpotlightItem(x.Id, x.DocumentNumber + " - " + x.DocumentDate.ToString("dd/MM/yyyy"), _dynaSpotlightItemTypes.First(b => b.Name == "Outbounds"), _openOutboundWindow)).ToList();
                }
                else
                {
                    // Outside F1 mode, document numbers that start with an asterisk are left out,
                    // and the display text adds the type and the counterpart names.
                    var outbounds = c.ProductTransactions.Where(_getDefaultExpression<ProductTransaction>()).Where(x => x.DocumentNumber.Contains(searchInDyna) && x.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && !x.DocumentNumber.StartsWith("*") && !x.IsDeleted)
                                     .OrderByDescending(x => x.Id)
                                     .Take(_paginationLimit)
                                     .ToList();

                    return outbounds.Select(x => new DynaSpotlightItem(x.Id, x.DocumentNumber + " - " + x.DocumentDate.ToString("dd/MM/yyyy") + " - " + x.TransactionType.Description + " - " + (x.SupplierId.HasValue ? x.Supplier.Name1 : "") +
                                                                                                 (x.CustomerId.HasValue ? x.Customer.Name1 : "") +
                                                                                                 (x.HolderDepositId.HasValue ? x.HolderDeposit.Description : ""), _dynaSpotlightItemTypes.First(b => b.Name == "Outbounds"), _openOutboundWindow)).ToList();
                }
            }
        }

        /// <summary>
        /// The method which opens an outbound window based on the outbound id passed in
        /// </summary>
        /// <param name="outboundId">The unique identifier of the outbound which must be open</param>
        private void _openOutboundWindow(int outboundId)
        {
            if (!outboundId.IsNullOrZero())
            {
                using (ErpDatabaseContainer c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The outbound model is built from a context that is disposed as soon as the
                    // open call returns.
                    DynaOutboundProductTransactionsEditableListViewModel.OpenDynaOutboundProductTransactionEditWindow(new DynaOutboundProductTransactionModel(outboundId, c), true);
                }
            }
        }

        /// <summary>
        /// The method to obtain a list of 5 transformation product transactions results.
        /// </summary>
        /// <param name="searchInDyna">The search filter</param>
        /// <returns>The list of transformation product transactions</returns>
        private async Task<List<DynaSpotlightItem>> _searchTransformationProductTransaction(string searchInDyna)
        {
            using (var c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                c.Configuration.LazyLoadingEnabled = true;

                var transformations =
                    c.ProductTransactions.Where(_getDefaultExpression<ProductTransaction>()).Where(x => x.DocumentNumber.Contains(searchInDyna) && x.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId && !x.IsDeleted)
                     .OrderByDescending(x => x.Id)
                     .Take(_paginationLimit)
                     .ToList();

                // The machine description is appended after the counterpart names, again without a
                // separator.
                return transformations.Select(x => new DynaSpotlightItem(x.Id, x.DocumentNumber + " - " + x.DocumentDate.ToString("dd/MM/yyyy") + " - " + x.TransactionType.Description + " - " + (x.SupplierId.HasValue ? x.Supplier.Name1 : "") +
                                                                                                      (x.CustomerId.HasValue ? x.Customer.Name1 : "") +
                                                                                                      (x.HolderDepositId.HasValue ? x.HolderDeposit.Description : "") +
                                                                                                      (x.MachineId.HasValue ? x.Machine.Description : ""), _dynaSpotlightItemTypes.First(b => b.Name == "Transformations"), _openTransformationWindow)).ToList();
            }
        }

        /// <summary>
        /// The method which opens a transformation window based on the transformation id passed in
        /// </summary>
        /// <param name="transformationId">The unique identifier of the transformation which must be open</param>
        private void _openTransformationWindow(int transformationId)
        {
            if (!transformationId.IsNullOrZero())
            {
                using (ErpDatabaseContainer c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    DynaTransformationProductTransactionsEditableListViewModel.OpenDynaTransformationProductTransactionEditWindow(new DynaTransformationProductTransactionModel(transformationId, c), null, true);
                }
            }
        }

        /// <summary>
        /// The method to obtain a list of 5 pallet results.
        /// </summary>
        /// <param name="searchInDyna">The search filter</param>
        /// <returns>The list of pallets</returns>
        private async Task<List<DynaSpotlightItem>> _searchPallet(string searchInDyna)
        {
            using (var c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // In F1 mode every matching SSCC is returned; in the other mode SSCCs that start
                // with an asterisk are left out.
                if (App.IsF1)
                {
                    var pallets =
                        c.Pallets.Where(_getDefaultExpression<Pallet>()).Where(x => x.Sscc.Contains(searchInDyna))
                         .OrderByDescending(x => x.Id)
                         .Take(_paginationLimit)
                         .ToList();

                    // The SSCC alone is used as display text for pallets.
                    return pallets.Select(x => new DynaSpotlightItem(x.Id, x.Sscc, _dynaSpotlightItemTypes.First(a => a.Name == "Pallets"), _openPalletWindow)).ToList();
                }
                else
                {
                    var pallets =
                        c.Pallets.Where(_getDefaultExpression<Pallet>()).Where(x => !x.Sscc.StartsWith("*") && x.Sscc.Contains(searchInDyna))
                         .OrderByDescending(x => x.Id)
                         .Take(_paginationLimit)
                         .ToList();

                    return pallets.Select(x => new DynaSpotlightItem(x.Id, x.Sscc, _dynaSpotlightItemTypes.First(a => a.Name == "Pallets"), _openPalletWindow)).ToList();
                }
            }
        }

        /// <summary>
        /// The method which opens a pallet window based on the pallet id passed in
        /// </summary>
        /// <param name="palletId">The unique identifier of the pallet which must be open</param>
        private void _openPalletWindow(int palletId)
        {
            if (!palletId.IsNullOrZero())
            {
                using (ErpDatabaseContainer c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The pallet model is disposed when the open call returns, together with the
                    // context it was loaded with.
                    using (PalletModel palletModel = new PalletModel(palletId, c, PalletModel.DefaultIncludes))
                    {
                        // Pallets open in a view window rather than an edit window.
                        WindowsManager.OpenWindow(new ViewWindow(new PalletView(null, palletModel)), "Pallets.PalletView.Title.Label");
                    }
                }
            }
        }

        /// <summary>
        /// Left empty on purpose; category names are read from resources when this view model is
        /// created.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
