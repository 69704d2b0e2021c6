/*
 * Backs the dialog that adds or edits one quote row inside a quote's row list. Child view models
 * are built on first use: product search, destination search, product group and category picker,
 * and the charges list. Their filters read the parent quote's customer from
 * SourceInnerEditableListViewModel cast to QuoteRowsInnerEditableListViewModel. Setting ProductId
 * copies the product's descriptions and group onto the row and may raise a BOM status warning.
 * SaveAsync appends the row to the parent collection, can append linked production quote rows
 * after a yes/no prompt, and refreshes the parent list. Dispose releases the child view models.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Charges;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.QuoteRows;

namespace ERP.Core.ViewModels
{
    public class QuoteRowAddViewModel : BaseAddViewModel<QuoteRowModel, QuoteRow>
    {
        #region Fields

        DelegateCommand _openChargesCommand;
        DelegateCommand _createSalesCatalogCommand;
        ProductsSearchListViewModel _productsSearchListViewModel;
        CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        Dictionary<int, string> _productGroupComboItems;
        Dictionary<int, string> _closingCodeComboItems;
        ChargesInnerEditableListViewModel _chargesInnerEditableListViewModel;
        bool _showAllProducts;
        ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// Group chosen while the row has no product; the ProductGroupId getter overwrites it with
        /// the product's group once a product is set.
        /// </summary>
        int? _productGroupId;
        /// <summary>
        /// Makes the child teardown in Dispose run at most once, however often Dispose is called.
        /// </summary>
        bool disposedValue;

        #endregion

        #region Commands

        public DelegateCommand OpenChargesCommand
        {
            get
            {
                // Built on first read with only an execute delegate, so the command has no
                // can-execute check of its own.
                if (_openChargesCommand == null) _openChargesCommand = new DelegateCommand(param => OpenCharges());

                return _openChargesCommand;
            }
        }

        public DelegateCommand CreateSalesCatalogCommand
        {
            get
            {
                // The can-execute check is run again on every validation tick, because
                // OnValidationTickElapsed raises CanExecuteChanged.
                if (_createSalesCatalogCommand == null)
                    _createSalesCatalogCommand = new DelegateCommand(param => CreateSalesCatalog(), param => CanCreateSalesCatalog());

                return _createSalesCatalogCommand;
            }
        }

        #endregion

        #region ViewModels

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Built once, with the row's current ProductId passed in as the starting
                    // product.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);

                    var innerEditableListViewModel = SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel;
                    // Keeps only products that have a non-deleted customer reference for the
                    // parent quote's customer. The expression captures the source list, so the
                    // customer id is read each time the query runs.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductCustomerReferences.Any(x => x.CustomerId == innerEditableListViewModel.FatherEntity.CustomerId && !x.IsDeleted));

                    // Captures this view model, so each query uses the current ProductGroupId.
                    // That is the product's own group whenever the row has a product.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == ProductGroupId);

                    // Keeps products that are not a component of any non-deleted BOM. It also
                    // keeps products that are in at least one non-deleted component whose BOM
                    // status allows quote creation.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !DbContext.BomComponents.Any(y => !y.IsDeleted && y.ProductId == (int?)x.Id) ||

                                                                                                        DbContext.BomComponents.Any(y => !y.IsDeleted && y.ProductId == (int?)x.Id && y.Bom.BomDetail.BomStatus.CanCreateQuote));
                }

                return _productsSearchListViewModel;
            }
            set
            {
                // Dispose uses this setter to clear the cached instance.
                _productsSearchListViewModel = value;
            }
        }
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    CustomerDestination destination = null;
                    // When the row has a destination, a short-lived context looks up the matching
                    // customer-destination record to get its Id. First throws if no record
                    // matches.
                    if (!Model.Entity.DestinationId.IsNullOrZero())
                        using (var DB = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            destination = DB.CustomersDestinations.Where(x => x.DestinationId == Model.Entity.DestinationId.Value).First();

                    // When the row has no destination, 0 is passed as the starting id.
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(destination?.Id ?? 0, Window);
                    var innerEditableListViewModel = SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel;
                    // Lists only destinations that belong to the parent quote's customer.
                    _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == innerEditableListViewModel.FatherEntity.CustomerId);
                }

                return _customersDestinationsSearchListViewModel;
            }
        }

        /// <summary>
        /// Prodict group combo bowx items handler
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    // Loaded once from non-deleted groups, keyed by group Id and shown as "Code -
                    // Description".
                    using (var productGroupModel = new ProductGroupModel())
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                }

                return _productGroupComboItems;
            }
        }

        /// <summary>
        /// Closing code combo bowx items handler
        /// </summary>
        public Dictionary<int, string> ClosingCodeComboItems
        {
            get
            {
                if (_closingCodeComboItems == null)
                {
                    // Loaded once from non-deleted closing codes, in the same key and text format
                    // as the product groups.
                    using (var productGroupModel = new ClosingCodeModel())
                        _closingCodeComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                }

                return _closingCodeComboItems;
            }
        }

        public ChargesInnerEditableListViewModel ChargesInnerEditableListViewModel
        {
            get
            {
                // Gets the parent quote, this row with its Charges collection, and the source
                // list's DbContext. Charge edits therefore go through the same context as the
                // quote rows.
                if (_chargesInnerEditableListViewModel == null)
                    _chargesInnerEditableListViewModel = new ChargesInnerEditableListViewModel((SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel).FatherEntity, Model.Entity, Model.Entity.Charges, SourceInnerEditableListViewModel.DbContext);

                return _chargesInnerEditableListViewModel;
            }
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    var innerEditableListViewModel = SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel;
                    // The commas make Contains match a whole id in a comma-bounded CustomerIds
                    // list. For customer 12, ",12," matches ",3,12," but not ",112,".
                    var customerId = "," + innerEditableListViewModel.FatherEntity.CustomerId.ToString() + ",";

                    // The picker reads and writes this view model's ProductGroupId and ProductId
                    // through delegates, so picking a product runs the ProductId setter. A null
                    // group is stored as 0.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(y => ProductGroupId = y ?? 0, () => ProductGroupId ?? 0, null, null, y => ProductId = y, () => ProductId ?? 0);

                    // ShowAllProducts is captured rather than copied, so toggling it lifts the
                    // customer filter on the next query.
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => ShowAllProducts || x.CustomerIds.Contains(customerId));

                    // Keeps products with no BOM components and products whose BOM allows quote
                    // creation.
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => !x.HasBomComponents || x.CanCreateQuote);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        #endregion

        #region Access Properties

        public bool ShowAllProducts
        {
            get
            {
                return _showAllProducts;
            }
            set
            {
                _showAllProducts = value;
                // Only raises the change notification; the product list picks up the new value the
                // next time it queries.
                NotifyPropertyChanged("ShowAllProducts");
            }
        }

        public int? ProductGroupId
        {
            get
            {
                // A set product always wins: its group replaces whatever group was stored, so the
                // group cannot differ from the product's group. The cast lets the int id use the
                // nullable IsNullOrZero check.
                if (!((int?)Model.Entity.ProductId).IsNullOrZero())
                    _productGroupId = Model.Product.ProductGroupId;

                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                // Picking a non-empty group clears the product search selection. This reads the
                // ProductsSearchListViewModel property, so that list is created if it does not
                // exist yet.
                if (!value.IsNullOrZero())
                    ProductsSearchListViewModel.SelectedModel = null;

                NotifyPropertyChanged("ProductGroupId");
            }
        }

        public int? ProductId
        {
            get
            {
                return Model.Entity.ProductId;
            }
            set
            {
                // A null value is stored as 0, which the checks below and CanCreateSalesCatalog
                // treat as no product.
                Model.Entity.ProductId = value.GetValueOrDefault();

                if (!((int?)Model.Entity.ProductId).IsNullOrZero())
                {
                    Model.Entity.Description1 = Model.Product.Description1;
                    Model.Entity.Description2 = Model.Product.Description2;
                    Model.Entity.Description3 = Model.Product.Description3;
                    // Goes through the ProductGroupId setter. A non-zero group there clears
                    // ProductsSearchListViewModel.SelectedModel as a side effect.
                    ProductGroupId = Model.Product.ProductGroupId;

                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Id of the product's first non-deleted BOM, or 0 when there is none; 0
                        // skips the status check below.
                        var bomId = context.Boms.Where(x => x.ProductId == Model.Entity.ProductId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                        // Passes ShouldWarnSystemStatus a callback that shows any message it
                        // produces as a warning notification in "WindowArea", with an empty title.
                        if (!((int?)bomId).IsNullOrZero())
                            SystemStatusHelper.ShouldWarnSystemStatus(context, bomId, message => NotificationAlertManager.Send(string.Empty, message, Notification.Wpf.NotificationType.Warning, "WindowArea"));
                    }
                }
                else
                {
                    // Removing the product also clears the copied descriptions, so none of the old
                    // product's text stays on the row.
                    Model.Entity.Description1 = null;
                    Model.Entity.Description2 = null;
                    Model.Entity.Description3 = null;
                }

                // Product and ParsedPriceDecimalsNumber depend on ProductId, so bindings to them
                // are refreshed along with ProductId.
                Model.NotifyPropertyChanged("Product");
                Model.NotifyPropertyChanged("ParsedPriceDecimalsNumber");
                NotifyPropertyChanged("ProductId");
            }
        }

        #endregion

        #region Init Methods

        public QuoteRowAddViewModel(IEditableListViewModel<QuoteRowModel, QuoteRow> editableListViewModel, QuoteRowModel entityModel) : base(editableListViewModel, entityModel) { }

        public QuoteRowAddViewModel(BaseInnerEditableListViewModel<QuoteRowModel, QuoteRow> innerEditableListViewModel, QuoteRowModel entityModel) : base(innerEditableListViewModel, entityModel) { }
        #endregion

        #region Event Methods
        /// <summary>
        /// Runs on each validation tick; it refreshes the sales catalog command's enabled state
        /// before the base validation.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            CreateSalesCatalogCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        public override async Task<bool> SaveAsync()
        {
            // Only rows not yet in the parent collection are appended, numbered one past the
            // current count. With 3 rows, a new row becomes number 4; an edited row keeps its
            // number.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                Model.Entity.RowNumber = SourceInnerEditableListViewModel.FatherCollection.Count + 1;
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            // A non-empty message means the row is linked to production quotes, and the user is
            // asked whether to manage them.
            var productionQuoteMessage = await QuoteRowModel.CheckLinkedProductionQuotes(DbContext, new List<QuoteRow>() { Model.Entity });
            if (!string.IsNullOrEmpty(productionQuoteMessage))
            {
                var settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                };
                var result = await Window.ShowMessageAsync(Resources.Entities_Bom_Properties_Addons_Label, productionQuoteMessage, MessageDialogStyle.AffirmativeAndNegative, settings);

                if (result == MessageDialogResult.Affirmative)
                {
                    // Shows an indeterminate progress dialog that the user cannot cancel, and
                    // closes it after the linked rows are added.
                    var loader = await Window.ShowProgressAsync(string.Empty, string.Empty, false);
                    loader.SetIndeterminate();

                    var productionQuotes = await QuoteRowModel.ManageLinkedProductionQuotes(DbContext, new List<QuoteRow>() { Model.Entity });
                    foreach (var productionQuote in productionQuotes)
                    {
                        // The count grows with each row added, so the returned rows follow on in
                        // order. After row 4, they become 5, 6 and so on.
                        productionQuote.RowNumber = SourceInnerEditableListViewModel.FatherCollection.Count + 1;
                        SourceInnerEditableListViewModel.FatherCollection.Add(productionQuote);
                    }

                    await loader.CloseAsync();
                }
            }

            // Refreshes the parent list and resets its QuoteRowCollectionItemsViewModel to null;
            // SaveAsync then returns true on every path.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            (SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel).QuoteRowCollectionItemsViewModel = null;
            return true;
        }

        void OpenCharges()
        {
            // The charges control's DataContext is this view model, so its bindings reach
            // ChargesInnerEditableListViewModel through it.
            var charges = new UserControls.QuoteRows.Charges() { DataContext = this };

            var chargesWindow = new Child(charges);
            // The charges list gets the child window as its Window before the dialog opens.
            ChargesInnerEditableListViewModel.Window = chargesWindow;

            chargesWindow.ShowMaxRestoreButton = false;
            chargesWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            chargesWindow.WindowState = WindowState.Normal;

            WindowsManager.OpenWindowDialogNoDispose(chargesWindow, Resources.Views_MainWindow_Menu_Items_Charges_Text);
        }

        public override void OpenNotes()
        {
            // Notes are read through the NoteUsages and Notes sets of the source list's DbContext,
            // for this row's model.
            var notes = new NotesViewModel<QuoteRow, QuoteRowModel>(SourceInnerEditableListViewModel.DbContext.NoteUsages, SourceInnerEditableListViewModel.DbContext.Notes, Model);
            var notesWindow = new NotesWindow(notes);
            WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        bool CanCreateSalesCatalog()
        {
            // Needs a product and a non-zero quantity and price. A product id of 0 counts as no
            // product.
            if (SourceInnerEditableListViewModel is QuoteRowsInnerEditableListViewModel)
                if (!ProductId.IsNullOrZero() && !((decimal?)Model.Entity.Quantity).IsNullOrZero() && !((decimal?)Model.Entity.Price).IsNullOrZero())
                    return true;

            // Also reached when the source list is not a quote rows list, so the command stays
            // disabled outside a quote.
            return false;
        }

        void CreateSalesCatalog()
        {
            // Sends the parent quote's customer, or 0 when it has none, the default currency, the
            // product, the row's quantity and price, today's date, and the row itself.
            SalesCatalogRowModel.CreateOrUpdateSalesCatalogRow((SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel).FatherEntity.CustomerId.GetValueOrDefault(), CurrencyModel.GetDefaultCurrency().Id, Window, ProductId.GetValueOrDefault(), Model.Entity.Quantity, Model.Entity.Price, DateTime.Today, Model.Entity);
        }

        #endregion

        #region Dispose
        /// <summary>
        /// The base class is disposed first; the child view models are released afterwards, only on
        /// the first call with disposing true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // These calls go through the property getters, so a child view model that was
                    // never opened is created just to be disposed. The product search is cleared
                    // through its setter, the others through their fields.
                    ProductsSearchListViewModel.Dispose();
                    ProductsSearchListViewModel = null;

                    CustomersDestinationsSearchListViewModel.Dispose();
                    _customersDestinationsSearchListViewModel = null;

                    ChargesInnerEditableListViewModel.Dispose();
                    _chargesInnerEditableListViewModel = null;

                    ProductGroupsProductCategoriesViewModel.Dispose();
                    _productGroupsProductCategoriesViewModel = null;
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
