/*
 * Edits one sales catalog row, loaded together with its lots, customer, customer destinations and
 * product through the shared DbContext inherited from the base edit view model. Search lists for
 * customers, customer destinations and products are built on first access. The destinations and
 * products lists filter on the row's current customer. CustomerDestinationId translates between
 * the row's DestinationId and a customer-destination record id for the combo. SaveAsync persists
 * through the model and refreshes the source list, while CancelAsync closes the dialog and reloads
 * an existing entity to drop its edits.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.SalesCatalogRowLots;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.ViewModels.CustomersDestinations;

namespace ERP.Core.ViewModels
{
    public class SalesCatalogRowEditViewModel : BaseEditViewModel<SalesCatalogRowModel, SalesCatalogRow>
    {
        #region Properties

        /// <summary>
        /// ViewModel de busca dos clientes
        /// </summary>
        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel { get; set; }
        /// <summary>
        /// Built once, on first read, and seeded with the entity's CustomerId at that moment; later
        /// customer changes do not reseed it, and adding new customers from the search is disabled.
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if (_customersDynaSearchListViewModel == null)
                {
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(this.Model.Entity.CustomerId, Window)
                    {
                        CanAddPermission = false,

                    };
                }

                return _customersDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// ViewModel de busca dos destinos do cliente
        /// </summary>
        private CustomersDestinationsDynaSearchListViewModel _customersDestinationsDynaSearchListViewModel { get; set; }
        public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsDynaSearchListViewModel
        {
            get
            {
                if (_customersDestinationsDynaSearchListViewModel == null)
                {
                    // Seeding goes through the CustomerDestinationId getter, which queries the
                    // database; a null result is passed as 0.
                    _customersDestinationsDynaSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(CustomerDestinationId ?? 0, Window);
                    // The lambda captures this, so it reads the current Model.CustomerId whenever
                    // the expression is evaluated: with no customer (null or 0) every destination
                    // passes, otherwise only destinations of that customer.
                    _customersDestinationsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => (this.Model.CustomerId == null || this.Model.CustomerId == 0)
                    || x.CustomerId == this.Model.CustomerId);
                }

                return _customersDestinationsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// ViewModel de busca dos produtos
        /// </summary>
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel { get; set; }
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(this.Model.Entity.ProductId, Window, true);
                    _productsDynaSearchListViewModel.CanAddPermission = false;

                    // A product passes if its BOM is generic (null counts as false), if its
                    // CustomerIds text contains the customer id wrapped in commas, or if its type
                    // is one of ProductTypes. With CustomerId 42 the search text is ",42,", so the
                    // commas keep it from matching ",142,".
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => (x.BomIsGeneric ?? false)
                                                                                    || x.CustomerIds.Contains("," + this.Model.Entity.CustomerId + ",")
                                                                                    || ProductTypes.Contains(x.ProductTypeId));
                }
                return _productsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Guarda a coleção de Moeda Cambial para ser utilizada em combos.
        /// </summary>
        private Dictionary<int, string> _currencyComboItems;
        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (_currencyComboItems == null)
                {
                    using (CurrencyModel currencyModel = new CurrencyModel())
                    {
                        // Loaded once and cached; only non-deleted currencies are kept, keyed by
                        // Id with "Code - Description" as the display text, and the CurrencyModel
                        // is disposed right after.
                        _currencyComboItems = currencyModel.GetEntities(x => !x.IsDeleted, null)
                            .Select(x => new { x.Id, Description = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _currencyComboItems;
            }
        }

        private List<int> _productTypes;
        /// <summary>
        /// The six product group types built here on first read let a product pass the product
        /// search filter regardless of customer or generic BOM.
        /// </summary>
        public List<int> ProductTypes
        {
            get
            {
                if (_productTypes == null)
                {
                    _productTypes = new List<int>();
                    _productTypes.Add(ProductGroupProductTypes.Pallet);
                    _productTypes.Add(ProductGroupProductTypes.ConversionMaterial);
                    _productTypes.Add(ProductGroupProductTypes.CorrugatorMaterial);
                    _productTypes.Add(ProductGroupProductTypes.ProtectionSheet);
                    _productTypes.Add(ProductGroupProductTypes.AngularProtection);
                    _productTypes.Add(ProductGroupProductTypes.MaterialBox);
                }

                return _productTypes;
            }
        }

        /// <summary>
        /// ViewModel da lista de lotes da linha do catálogo de vendas
        /// </summary>
        private SalesCatalogRowLotsInnerEditableListViewModel _salesCatalogRowLotsInnerEditableListViewModel { get; set; }
        public SalesCatalogRowLotsInnerEditableListViewModel SalesCatalogRowLotsInnerEditableListViewModel
        {
            get
            {
                if (_salesCatalogRowLotsInnerEditableListViewModel == null)
                {
                    // The lots list works on the entity's own SalesCatalogRowLots collection, this
                    // DbContext and this Model, so lot edits are tracked by the same context that
                    // Model.Save uses.
                    _salesCatalogRowLotsInnerEditableListViewModel = new SalesCatalogRowLotsInnerEditableListViewModel(this.Model.Entity.SalesCatalogRowLots, this.DbContext, this.Model);
                }

                return _salesCatalogRowLotsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Reading this creates the lots list if needed; the customer can be changed only while the
        /// row has no lots.
        /// </summary>
        public bool CanEditCustomer => SalesCatalogRowLotsInnerEditableListViewModel == null
                                            || !SalesCatalogRowLotsInnerEditableListViewModel.ModelsList.Any();

        /// <summary>
        /// CustomerDestinationId
        /// Usaod para aparecer na combo para selecionar o cliente/clienteDestino
        /// </summary>
        public int? CustomerDestinationId
        {
            get
            {
                // A row without a destination (null or 0) returns null without touching the
                // database.
                if (Model.Entity.DestinationId.IsNullOrZero())
                {
                    return null;
                }

                // Each read opens its own context rather than the edit DbContext, and AsNoTracking
                // keeps the results from being attached to it.
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // When the customer is missing the getter returns null even if a destination
                    // is set.
                    if (((int?)Model.Entity.CustomerId).IsNullOrZero() == false)
                    {
                        // The first lookup prefers the non-deleted link between this customer and
                        // the destination. Example: with DestinationId 5 and CustomerId 3, if
                        // customer 3 has link 20 to destination 5, the result is 20.
                        var customerDestination = db.CustomersDestinations.Where(x => x.CustomerId == this.Model.CustomerId
                                                                                    && x.DestinationId == Model.Entity.DestinationId
                                                                                    && x.IsDeleted == false).AsNoTracking().FirstOrDefault();

                        if (customerDestination != null)
                        {
                            return customerDestination.Id;
                        }

                        // If the customer has no such link, the first non-deleted link of any
                        // customer to the same destination is returned instead.
                        customerDestination = db.CustomersDestinations.Where(x => x.DestinationId == Model.Entity.DestinationId
                                                                                    && x.IsDeleted == false).AsNoTracking().FirstOrDefault();

                        if (customerDestination != null)
                        {
                            return customerDestination.Id;
                        }

                        return null;
                    }
                }

                return null;
            }
            set
            {
                // Any non-zero id is translated back to its destination. First throws if no link
                // has that id, and the lookup does not check IsDeleted.
                if (value.IsNullOrZero() == false)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        Model.Entity.DestinationId = db.CustomersDestinations.Where(x => x.Id == value).AsNoTracking().First().DestinationId;
                    }
                }
                else
                {
                    // Null or 0 clears the row's destination.
                    Model.Entity.DestinationId = null;
                }

                // Only CustomerDestinationId is announced, although DestinationId changed
                // underneath.
                NotifyPropertyChanged(nameof(this.CustomerDestinationId));
            }
        }

        #endregion Properties

        #region Constructors

        public SalesCatalogRowEditViewModel(IEditableListViewModel<SalesCatalogRowModel, SalesCatalogRow> editableListViewModel, int salesCatalogRowId)
            : base(editableListViewModel, salesCatalogRowId)
        {
            // These include paths load the lots, the customer with its destinations and their
            // destinations, and the product together with the row.
            Model = new SalesCatalogRowModel(salesCatalogRowId, DbContext, new List<string>
            {
                "SalesCatalogRowLots",
                "Customer",
                "Customer.CustomerDestinations",
                "Customer.CustomerDestinations.Destination",
                "Product",
            });

            InitializeViewModel();
        }

        #endregion Constructors

        #region Methods

        public override async Task<bool> SaveAsync()
        {
            // Model.Save returns the saved entity, or null when saving failed, and that null is
            // what selects the error branch.
            SalesCatalogRow salesCatalogRow = Model.Save(DbContext);

            if (salesCatalogRow != null)
            {
                if (SourceEditableListViewModel != null)
                {
                    // Re-filtering the source list makes it show the saved values.
                    SourceEditableListViewModel.Filter();
                }

                // The snackbar is queued through the window's dispatcher so it runs on the UI
                // thread. The method has no await, so it completes synchronously.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });

            return false;
        }

        public override async Task CancelAsync()
        {
            // The dialog closes first. For a row that already exists, reloading the entity
            // overwrites its unsaved changes in the shared DbContext. A new row is not reloaded.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
        #endregion Methods

        #region IDisposable implementation

        /// <summary>
        /// To detect redundant calls to dispose
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Dispose (dispose of unmanaged resources.)
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The base is disposed on every call, even repeated ones.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // These go through the lazy properties, so a search list that was never opened
                    // is created just to be disposed, and the destinations one queries the
                    // database while being created.
                    this.CustomersDynaSearchListViewModel.Dispose();
                    this.CustomersDestinationsDynaSearchListViewModel.Dispose();
                    this.ProductsDynaSearchListViewModel.Dispose();
                }

                // The flag stops a second Dispose call from disposing the child view models again.
                disposedValue = true;
            }
        }

        #endregion IDisposable implementation
    }
}
