/*
 * A WPF view model that edits, in one window, a group of sales catalog rows sharing one customer,
 * destination, currency and validity period, with each row holding its price lots. The constructor
 * copies these header values from a model and loads the matching rows from DbContext into
 * SalesCatalogRowMassiveItems. The user then adds one row per product and adds or removes lots;
 * removing a tracked row or lot marks it for deletion on the shared DbContext. The date setters
 * push each new date into every loaded row and rerun its existing-catalog check. Save copies the
 * header into every row, validates rows and lots, writes them, and closes the window only when no
 * error was recorded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using static ERP.Core.ViewModels.Base.BaseViewModel;
using Resources = ERP.Core.Properties.Resources;
using MessageBoxResult = System.Windows.MessageBoxResult;
using FluentValidation.Results;
using static ERP.Domain.Components.NotificationAlert.NotificationAlertManager;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager.ConnectionStringsManager;
using static ERP.Domain.Components.AppSettings;
using ERP.Domain.Services;
using static ERP.Domain.Utilities.MathExtensions.MathExtensions;
using ERP.Domain.ComboBoxItems;
using ERP.Core.ViewModels.CustomersView;
using ErpDatabase = ERP.Database.ErpDatabaseContainer;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.CustomersDestinations;

namespace ERP.Core.ViewModels.SalesCatalogRows
{
    public class SalesCatalogRowMassiveEditViewModel : ViewModels.Base.BaseViewModel
    {
        #region Private atributes

        /// <summary>
        /// Command fields are created on first access by their getters and reused afterwards.
        /// </summary>
        private DelegateCommand _addSalesCatalogRowCommand;
        private DelegateCommand _addSalesCatalogRowLotCommand;
        private DelegateCommand _removeSalesCatalogRowCommand;
        private DelegateCommand _removeSalesCatalogRowLotCommand;
        private DelegateCommand _saveCommand;
        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        private CustomersDestinationsDynaSearchListViewModel _customersDestinationsDynaSearchListViewModel;
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;

        /// <summary>
        /// Cache for ProductTypes, built once on first read.
        /// </summary>
        private List<int> _productTypes;
        /// <summary>
        /// Cache for CurrencyComboItems, filled from the database once for the life of this view
        /// model.
        /// </summary>
        private Dictionary<int, string> _currencyComboItems;

        /// <summary>
        /// Backing field for SalesCatalogRowMassiveItems, created empty on first read unless the
        /// setter assigns a collection.
        /// </summary>
        private ObservableCollection<SalesCatalogRowMassiveItem> _salesCatalogRowModels;
        /// <summary>
        /// The product picked for the next AddSalesCatalogRow; it is reset to null after each add.
        /// </summary>
        private int? _productId;
        private int? _customerId;
        private int? _destinationId;
        private int? _currencyId;
        /// <summary>
        /// The two dates are kept ordered by their setters: a value that would put the effective
        /// date after the expiration date is ignored.
        /// </summary>
        private DateTime? _effectiveDate;
        private DateTime? _expirationDate;

        /// <summary>
        /// The list view that is refreshed after a successful save; it may be null, and Save checks
        /// for that.
        /// </summary>
        private SalesCatalogRowsEditableListViewModel SourceList;

        #endregion Private atributes

        #region Commands

        /// <summary>
        /// Add SalesCatalogRow element
        /// </summary>
        public DelegateCommand AddSalesCatalogRowCommand
        {
            get
            {
                if (_addSalesCatalogRowCommand == null)
                {
                    // CanExecute depends on fields that raise no CanExecuteChanged, so
                    // OnValidationTickElapsed re-queries it on each tick.
                    _addSalesCatalogRowCommand = new DelegateCommand((param) => AddSalesCatalogRow(), (param) => CanAddSalesCatalogRow());
                }

                return _addSalesCatalogRowCommand;
            }
        }

        /// <summary>
        /// Add the corresponding item collection 
        /// </summary>
        public DelegateCommand AddSalesCatalogRowLotCommand
        {
            get
            {
                if (_addSalesCatalogRowLotCommand == null)
                {
                    // The command parameter must be a SalesCatalogRowMassiveItem, or the cast
                    // throws InvalidCastException; there is no CanExecute, so the command is
                    // always enabled.
                    _addSalesCatalogRowLotCommand = new DelegateCommand((param) => AddSalesCatalogRowLot((SalesCatalogRowMassiveItem)param));
                }

                return _addSalesCatalogRowLotCommand;
            }
        }

        /// <summary>
        /// Remove SalesCatalogRow element
        /// </summary>
        public DelegateCommand RemoveSalesCatalogRowCommand
        {
            get
            {
                if (_removeSalesCatalogRowCommand == null)
                {
                    // The parameter must be a SalesCatalogRowMassiveItem; RemoveSalesCatalogRow
                    // decides whether the row is only dropped from the screen or also deleted in
                    // DbContext.
                    _removeSalesCatalogRowCommand = new DelegateCommand((param) => RemoveSalesCatalogRow((SalesCatalogRowMassiveItem)param));
                }

                return _removeSalesCatalogRowCommand;
            }
        }

        /// <summary>
        /// Remove the corresponding item collection 
        /// </summary>
        public DelegateCommand RemoveSalesCatalogRowLotCommand
        {
            get
            {
                if (_removeSalesCatalogRowLotCommand == null)
                {
                    // The parameter must be the SalesCatalogRowLot itself, not its owning item;
                    // the owner is looked up inside RemoveSalesCatalogRowLot.
                    _removeSalesCatalogRowLotCommand = new DelegateCommand((param) => RemoveSalesCatalogRowLot((SalesCatalogRowLot)param));
                }

                return _removeSalesCatalogRowLotCommand;
            }
        }

        /// <summary>
        /// Save command
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    // Enabled only when CanSave holds, and re-queried on each validation tick.
                    _saveCommand = new DelegateCommand((param) => Save(), (param) => CanSave());
                }

                return _saveCommand;
            }
        }

        /// <summary>
        /// DynaSearch for customers
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if (_customersDynaSearchListViewModel == null)
                {
                    // Seeded with the CustomerId at first access (0 when none). The instance is
                    // created once, so later CustomerId changes do not re-seed it.
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(CustomerId.GetValueOrDefault(), Window);
                    _customersDynaSearchListViewModel.CanAddPermission = false;
                }

                return _customersDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// DynaSearch for customers destinations
        /// </summary>
        public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsDynaSearchListViewModel
        {
            get
            {
                if (_customersDestinationsDynaSearchListViewModel == null)
                {
                    _customersDestinationsDynaSearchListViewModel =
                        new CustomersDestinationsDynaSearchListViewModel(DestinationId.GetValueOrDefault(), Window);
                    // The filter captures this view model and not a copy of CustomerId, so it uses
                    // the CustomerId in effect when the expression is evaluated. A null or 0
                    // customer lets every destination through.
                    _customersDestinationsDynaSearchListViewModel.DefaultWhereExpressions
                        .Add((x) => CustomerId == null || CustomerId == 0 || x.CustomerId == CustomerId);
                }

                return _customersDestinationsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// DynaSearch for products
        /// </summary>
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    _productsDynaSearchListViewModel.CanAddPermission = false;
                    // A product is offered if its BOM is generic, if its comma-delimited
                    // CustomerIds list holds the current customer (for customer 12 the pattern
                    // ",12," matches but ",112," does not), or if its type is in ProductTypes.
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x =>
                        (x.BomIsGeneric != null && x.BomIsGeneric.Value) || x.CustomerIds.Contains($",{_customerId},") || ProductTypes.Contains(x.ProductTypeId));
                }

                return _productsDynaSearchListViewModel;
            }
        }

        #endregion Commands

        #region Properties for view

        /// <summary>
        /// Product types valids for materials
        /// </summary>
        public List<int> ProductTypes
        {
            get
            {
                if (_productTypes == null)
                {
                    // Six material product types, used only by the products search filter.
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
        /// Combo items currency
        /// </summary>
        public Dictionary<int, string> CurrencyComboItems
        {
            get
            {
                if (_currencyComboItems == null)
                {
                    using (var currencyModel = new CurrencyModel())
                    {
                        // Only non-deleted currencies are included, keyed by Id and shown as "Code
                        // - Description"; the model is disposed once the dictionary is built.
                        _currencyComboItems = currencyModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Id = x.Id, Description = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _currencyComboItems;
            }
        }

        /// <summary>
        /// Collection of salesCatalogRows
        /// </summary>
        public ObservableCollection<SalesCatalogRowMassiveItem> SalesCatalogRowMassiveItems
        {
            get
            {
                if (_salesCatalogRowModels == null)
                {
                    _salesCatalogRowModels = new ObservableCollection<SalesCatalogRowMassiveItem>();
                }

                return _salesCatalogRowModels;
            }

            set
            {
                // Replacing the collection raises the change notification; later date changes loop
                // over whichever collection is current.
                _salesCatalogRowModels = value;
                NotifyPropertyChanged("SalesCatalogRowMassiveItems");
            }
        }

        /// <summary>
        /// Product of SalesCatalogRow
        /// </summary>
        public int? ProductId
        {
            get
            {
                return _productId;
            }

            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        /// <summary>
        /// CustomerId of SalesCatalogRow
        /// </summary>
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }

            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        /// <summary>
        /// Shortcut for destinationId referring to customerdestination table
        /// </summary>
        public int? DestinationId
        {
            get
            {
                return _destinationId;
            }

            set
            {
                _destinationId = value;
                NotifyPropertyChanged(nameof(DestinationId));
            }
        }

        /// <summary>
        /// Shortcut for customerdestination pivot id field
        /// </summary>
        public int? CustomerDestinationId
        {
            // Derived on every read with a database query; nothing is stored. The setter writes
            // only DestinationId.
            get
            {
                //If no destinationId specified, return null
                if (DestinationId.IsNullOrZero())
                {
                    return null;
                }

                // A fresh context is opened for each read, separate from DbContext, and
                // AsNoTracking keeps the lookups out of any change tracking.
                using (var context = new ErpDatabase(SelectedConnectionString))
                {
                    //Look for the cd assigned to the customer in current items
                    if (!CustomerId.IsNullOrZero())
                    {
                        // The first choice is the link for this exact customer and destination
                        // that is not deleted.
                        var customerDestination = context.CustomersDestinations
                            .Where(x => x.CustomerId == CustomerId && x.DestinationId == DestinationId && !x.IsDeleted)
                            .AsNoTracking()
                            .FirstOrDefault();

                        //If found, return cd
                        if (customerDestination != null)
                        {
                            return customerDestination.Id;
                        }

                        //If not found, search for potential destination for other customers
                        customerDestination = context.CustomersDestinations
                            .Where(x => x.DestinationId == DestinationId && !x.IsDeleted)
                            .AsNoTracking()
                            .FirstOrDefault();

                        //If found, return cd
                        if (customerDestination != null)
                        {
                            return customerDestination.Id;
                        }
                        else
                        {
                            //Case not found any cd, return null
                            return null;
                        }
                    }
                }

                // Reached only when no customer is set; then no link is resolved even if a
                // destination is present.
                return null;
            }

            set
            {
                // A non-empty value must be an existing CustomersDestinations Id, because First
                // throws when nothing matches. The link's DestinationId is stored and CustomerId
                // is left unchanged.
                if (!value.IsNullOrZero())
                {
                    using (var context = new ErpDatabase(SelectedConnectionString))
                    {
                        DestinationId = context.CustomersDestinations.Where(x => x.Id == value).AsNoTracking().First().DestinationId;
                    }
                }
                else
                {
                    // Clearing the link clears DestinationId, which raises its own change
                    // notification before this one.
                    DestinationId = null;
                }

                NotifyPropertyChanged(nameof(CustomerDestinationId));
            }
        }

        /// <summary>
        /// Currency of SalesCatalogRow
        /// </summary>
        public int? CurrencyId
        {
            get
            {
                return _currencyId;
            }

            set
            {
                _currencyId = value;
                NotifyPropertyChanged(nameof(CurrencyId));
            }
        }

        /// <summary>
        /// EffectiveDate of SalesCatalogRow
        /// </summary>
        public DateTime? EffectiveDate
        {
            get
            {
                return _effectiveDate;
            }

            set
            {
                // Lifted comparison: if either side is null the result is false, so a null value
                // or a missing expiration date is always accepted. A value later than the
                // expiration date is dropped silently and raises no notification.
                if (value > ExpirationDate)
                {
                    return;
                }

                _effectiveDate = value;

                // Setting null clears only the header; the rows keep their last date.
                if (_effectiveDate != null)
                {
                    foreach (var item in SalesCatalogRowMassiveItems)
                    {
                        item.SalesCatalogRow.EffectiveDate = _effectiveDate.Value;
                        // Each row's existing-catalog check is rerun with the new date, so
                        // WarningString matches the new range before Save reads it.
                        item.CheckExistingSalesCatalog(item.SalesCatalogRow);
                        item.NotifyPropertyChanged(nameof(SalesCatalogRow));
                        item.NotifyPropertyChanged(nameof(item.WarningString));
                    }
                }

                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        /// <summary>
        /// ExpirationDate of SalesCatalogRow
        /// </summary>
        public DateTime? ExpirationDate
        {
            get
            {
                return _expirationDate;
            }

            set
            {
                // Mirror of the EffectiveDate guard: a value earlier than the effective date is
                // ignored, and a null on either side passes.
                if (value < EffectiveDate)
                {
                    return;
                }

                _expirationDate = value;

                if (_expirationDate != null)
                {
                    foreach (var item in SalesCatalogRowMassiveItems)
                    {
                        item.SalesCatalogRow.ExpirationDate = _expirationDate.Value;
                        // As with EffectiveDate, the rows are updated and rechecked so their
                        // warnings stay current.
                        item.CheckExistingSalesCatalog(item.SalesCatalogRow);
                        item.NotifyPropertyChanged(nameof(SalesCatalogRow));
                        item.NotifyPropertyChanged(nameof(item.WarningString));
                    }
                }

                NotifyPropertyChanged("ExpirationDate");
            }
        }

        #endregion Properties for view

        /// <summary>
        /// Constructor
        /// </summary>
        public SalesCatalogRowMassiveEditViewModel(SalesCatalogRowsEditableListViewModel editableListViewModel, SalesCatalogRowModel model) : base(true)
        {
            // Without a model, the window opens with an empty header and no rows.
            if (model != null)
            {
                // EffectiveDate is set while ExpirationDate is still null, so its guard always
                // passes. If the model's expiration is earlier, the ExpirationDate guard then
                // rejects it and leaves it null. The item loops do nothing here because the
                // collection is still empty.
                EffectiveDate = model.Entity.EffectiveDate;
                ExpirationDate = model.Entity.ExpirationDate;
                CustomerId = model.Entity.CustomerId;
                DestinationId = model.Entity.DestinationId;
                CurrencyId = model.Entity.CurrencyId;

                // The call is not awaited, so the constructor returns before the rows arrive. They
                // appear in the collection once the query completes.
                getSalesCatalogRowitems();
            }

            SourceList = editableListViewModel;
        }

        /// <summary>
        /// Create SalesCatalogItmRow collection for view
        /// </summary>
        public async Task getSalesCatalogRowitems()
        {
            // The query runs on a worker thread, while the items are added after the await on the
            // caller's context. EffectiveDate, ExpirationDate, CustomerId and CurrencyId must have
            // values, or .Value throws.
            var salesCatalogRowMassiveItemsTask = await Task.Run(() =>
            {
                // TruncateTime on both sides matches rows by calendar day, so differing times of
                // day still match. Product and lots are eagerly included because each item reads
                // them.
                return DbContext.SalesCatalogRows.Include("Product").Include("SalesCatalogRowLots")
                   .Where(x => !x.IsDeleted && DbFunctions.TruncateTime(x.EffectiveDate) == DbFunctions.TruncateTime(EffectiveDate.Value) && DbFunctions.TruncateTime(x.ExpirationDate) == DbFunctions.TruncateTime(ExpirationDate.Value))
                   .Where(x => x.CustomerId == CustomerId.Value && x.CurrencyId == CurrencyId.Value && x.DestinationId == DestinationId).ToList().Select(x => new SalesCatalogRowMassiveItem(x, x.SalesCatalogRowLots.Where(y => !y.IsDeleted).ToList())).ToList();
            });

            var salesCatalogRowMassiveItems = salesCatalogRowMassiveItemsTask.ToList();

            foreach (var salesCatalogRowMassiveItem in salesCatalogRowMassiveItems)
            {
                SalesCatalogRowMassiveItems.Add(salesCatalogRowMassiveItem);
            }
        }

        /// <summary>
        /// Method for remove the corresponding item
        /// </summary>
        public void RemoveSalesCatalogRow(SalesCatalogRowMassiveItem salesCatalogRowMassiveItem)
        {
            // A Detached row was never added to DbContext (for example, one built by
            // AddSalesCatalogRow and not yet saved), so dropping it from the screen is enough.
            if (DbContext.Entry(salesCatalogRowMassiveItem.SalesCatalogRow).State == EntityState.Detached)
            {
                SalesCatalogRowMassiveItems.Remove(salesCatalogRowMassiveItem);
            }
            else
            {
                // ToList takes a snapshot, because removing lots from the context can change the
                // row's lot collection while it is being iterated. The deletions are written at
                // the next SaveChanges.
                foreach (var item in salesCatalogRowMassiveItem.SalesCatalogRowLots.ToList())
                    DbContext.SalesCatalogRowLots.Remove(item);

                DbContext.SalesCatalogRows.Remove(salesCatalogRowMassiveItem.SalesCatalogRow);
                SalesCatalogRowMassiveItems.Remove(salesCatalogRowMassiveItem);
            }
        }

        /// <summary>
        /// Method that calculates if a SalesCatalogRow can be added
        /// </summary>
        public bool CanAddSalesCatalogRow()
        {
            // Adding needs a customer, currency and product, none null or 0, plus both dates. The
            // destination is optional.
            if (!CustomerId.IsNullOrZero() && !CurrencyId.IsNullOrZero() && !ProductId.IsNullOrZero())
            {
                if (EffectiveDate != null)
                {
                    if (ExpirationDate != null)
                    {
                        // One row per product: a product already in the list disables the command.
                        return !SalesCatalogRowMassiveItems.Where(x => x.SalesCatalogRow.ProductId == ProductId).Any();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Add a new SalesCatalogRow element to the internal list
        /// </summary>
        public void AddSalesCatalogRow()
        {
            // The product is read through DbContext, so the new row references a tracked Product
            // entity.
            var product = DbContext.Products.Where(x => x.Id == ProductId.Value).FirstOrDefault();

            // Neither the row nor its lot is added to DbContext here. Both remain detached until
            // Save persists them, so RemoveSalesCatalogRow only drops them from the list.
            var newSalesCatalogRow = new SalesCatalogRow()
            {
                Id = 0,
                Product = product,
                ProductId = product.Id,
                Description1 = product.Description1,
                Description2 = product.Description2,
                Description3 = product.Description3,
                CustomerId = CustomerId.Value,
                CurrencyId = CurrencyId.Value,
                EffectiveDate = EffectiveDate.Value,
                ExpirationDate = ExpirationDate.Value,
                DestinationId = DestinationId
            };

            // SalesCatalogRowId is still 0 at this point; the lot is tied to the row through the
            // row's lot collection. The setting only chooses a starting quantity of 1 (true) or
            // 999999999 (false).
            var newSalesCatalogRowLot = new SalesCatalogRowLot()
            {
                SalesCatalogRowId = newSalesCatalogRow.Id,
                Quantity = AppSettings.GetValue<bool>("SalesCatalogs.ShouldHandleSalesCatalogRowLotsQuantityFromTo") ? 1 : 999999999,
                Price = 0,
            };

            newSalesCatalogRow.SalesCatalogRowLots.Add(newSalesCatalogRowLot);

            SalesCatalogRowMassiveItems.Add(new SalesCatalogRowMassiveItem(newSalesCatalogRow, newSalesCatalogRow.SalesCatalogRowLots.Where(x => !x.IsDeleted).ToList()));

            // Clearing ProductId disables AddSalesCatalogRowCommand until another product is
            // picked.
            ProductId = null;
        }

        /// <summary>
        /// Add a new SalesCatalogRowLot element to the corresponding collection
        /// </summary>
        public void AddSalesCatalogRowLot(SalesCatalogRowMassiveItem salesCatalogRowMassiveItem)
        {
            // The lot is linked to its row by the navigation property and uses the same starting
            // quantity rule as AddSalesCatalogRow. It reaches DbContext only when Save finds it
            // IsNew.
            var newSalesCatalogRowLot = new SalesCatalogRowLot()
            {
                SalesCatalogRow = salesCatalogRowMassiveItem.SalesCatalogRow,
                Quantity = AppSettings.GetValue<bool>("SalesCatalogs.ShouldHandleSalesCatalogRowLotsQuantityFromTo") ? 1 : 999999999,
                Price = 0
            };

            salesCatalogRowMassiveItem.SalesCatalogRowLots.Add(newSalesCatalogRowLot);
            // Raised so that bindings on the item's lot list refresh after the add.
            salesCatalogRowMassiveItem.NotifyPropertyChanged(nameof(salesCatalogRowMassiveItem.SalesCatalogRowLots));
        }

        /// <summary>
        /// Remove the lot of the corresponding item
        /// </summary>
        public void RemoveSalesCatalogRowLot(SalesCatalogRowLot salesCatalogRowLot)
        {
            // The owner is found by reference first; the Id match is a fallback for when the view
            // passes a different instance of a stored lot. If neither matches, itemSourceItem is
            // null and the next line throws.
            var itemSourceItem = SalesCatalogRowMassiveItems.FirstOrDefault(x => x.SalesCatalogRowLots.Contains(salesCatalogRowLot))
                ?? SalesCatalogRowMassiveItems.FirstOrDefault(x => x.SalesCatalogRowLots.Any(y => y.Id == salesCatalogRowLot.Id));

            itemSourceItem.SalesCatalogRowLots.Remove(salesCatalogRowLot);

            // New lots exist only in memory, so removing them from the item is enough. Stored lots
            // are reloaded by Id and marked deleted, and the delete is written by the next
            // SaveChanges.
            if (!salesCatalogRowLot.IsNew)
            {
                var salesCatalogRowLotEntity = DbContext.SalesCatalogRowLots.FirstOrDefault(x => x.Id == salesCatalogRowLot.Id);

                DbContext.SalesCatalogRowLots.Remove(salesCatalogRowLotEntity);
            }
        }

        /// <summary>
        /// Save needs both dates, a customer, a currency and at least one row. Unlike
        /// CanAddSalesCatalogRow, it checks only for null, not 0, and it does not require a
        /// product.
        /// </summary>
        public bool CanSave()
        {
            if (EffectiveDate != null)
            {
                if (ExpirationDate != null)
                {
                    if (CustomerId != null)
                    {
                        if (CurrencyId != null)
                        {
                            return SalesCatalogRowMassiveItems.Count() > 0;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Method for save changes into database
        /// </summary>
        public async Task Save()
        {
            // Errors for all rows are gathered here as (label, message) pairs and shown together
            // after the loop; _performExistingSave adds to the same list.
            var errors = new List<KeyValuePair<string, string>>();
            var heldBackEntries = new List<System.Data.Entity.Infrastructure.DbEntityEntry>();

            foreach (var salesCatalogRowMassiveItem in SalesCatalogRowMassiveItems)
            {
                //Assign master data
                salesCatalogRowMassiveItem.SalesCatalogRow.EffectiveDate = EffectiveDate.Value;
                // The header values overwrite each row's own values before validation, so every
                // saved row has the same dates, customer, destination and currency.
                salesCatalogRowMassiveItem.SalesCatalogRow.ExpirationDate = ExpirationDate.Value;
                salesCatalogRowMassiveItem.SalesCatalogRow.CustomerId = CustomerId.Value;
                salesCatalogRowMassiveItem.SalesCatalogRow.DestinationId = DestinationId;
                salesCatalogRowMassiveItem.SalesCatalogRow.CurrencyId = CurrencyId.Value;

                using (var salesCatalogRowModel = new SalesCatalogRowModel(salesCatalogRowMassiveItem.SalesCatalogRow))
                {
                    if (salesCatalogRowModel.Validate())
                    {
                        // A new row that overlaps an existing catalog row asks the user before
                        // saving. If the user answers Yes, the existing row is shortened by
                        // _performExistingSave. If the user answers No, the row is skipped without
                        // recording an error, so the window can still close.
                        if (!string.IsNullOrWhiteSpace(salesCatalogRowMassiveItem.WarningString) && salesCatalogRowModel.Entity.IsNew)
                        {
                            var encodeDialogSettings = new MetroDialogSettings
                            {
                                AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                                NegativeButtonText = Resources.Default_Actions_No_Button_Text
                            };
                            
                            var result = await DialogManager.ShowMessageAsync
                            (
                                Window,
                                Resources.Default_Messages_Warning_Label + "!",
                                Resources.Entities_SalesCatalogRow_Validators_AlreadyExistSalesCatalog_Label + $" ({salesCatalogRowMassiveItem.ExistingSalesCatalogRow.Product.Code} - {salesCatalogRowMassiveItem.ExistingSalesCatalogRow.Product.Description1}, " + 
                                    $"{string.Format("{0} {1:dd/MM/yyyy} ", Resources.Entities_Default_Properties_From_Label, salesCatalogRowMassiveItem.ExistingSalesCatalogRow.EffectiveDate)}" + $"{string.Format("{0} {1:dd/MM/yyyy})", Resources.Entities_Default_Properties_To_Label, salesCatalogRowMassiveItem.ExistingSalesCatalogRow.ExpirationDate)}" + "\n\n" + Resources.SalesCatalogRowAdd_UpdateExistingSalesCatalog_Text,
                                MessageDialogStyle.AffirmativeAndNegative,
                                encodeDialogSettings
                            );

                            if (result == MessageDialogResult.Affirmative)
                            {
                                await _performExistingSave(salesCatalogRowModel, salesCatalogRowMassiveItem, errors);
                            }

                            continue;
                        }

                        // A null response means the row was not saved; the row's lots are then
                        // skipped, and the error keeps the window open.
                        var response = salesCatalogRowModel.Save(DbContext);
                        if (response == null)
                        {
                            errors.Add(new KeyValuePair<string, string>(App.Resources.GetByKey("Views.MainWindow.Menu.Items.SalesCatalogRows.Text", null, null) + $" ({salesCatalogRowMassiveItem.SalesCatalogRow.Product.Code})", App.Resources.GetByKey("Default.Notifications.ErrorSaving.Text", null, null)));

                            continue;
                        }
                    }
                    else
                    {
                        foreach (var error in salesCatalogRowModel.Errors)
                        {
                            errors.Add(new KeyValuePair<string, string>(App.Resources.GetByKey("Views.MainWindow.Menu.Items.SalesCatalogRows.Text", null, null) + $" ({salesCatalogRowMassiveItem.SalesCatalogRow.Product.Code})", error.ErrorMessage));
                        }

                        // The row's edits are kept out of the other rows' saves, but stay on screen.
                        foreach (var entry in new object[] { salesCatalogRowMassiveItem.SalesCatalogRow }.Concat(salesCatalogRowMassiveItem.SalesCatalogRowLots).Select(x => DbContext.Entry(x)).Where(x => x.State == EntityState.Modified).ToList())
                        {
                            // Only entries that are already Modified are held back; Added or
                            // Deleted entries of an invalid row are left as they are.
                            entry.State = EntityState.Unchanged;
                            heldBackEntries.Add(entry);
                        }
                        
                        continue;
                    }
                }

                // Lots are handled only after their row was saved through the normal path. Each
                // valid lot triggers its own SaveChanges, which also writes every other pending
                // change on DbContext, including deletions queued by the Remove methods.
                foreach (var salesCatalogRowLot in salesCatalogRowMassiveItem.SalesCatalogRowLots)
                {
                    using (var salesCatalogRowLotModel = new SalesCatalogRowLotModel(salesCatalogRowLot))
                    {
                        if (salesCatalogRowLotModel.Validate())
                        {
                            if (salesCatalogRowLotModel.Entity.IsNew)
                            {
                                DbContext.SalesCatalogRowLots.Add(salesCatalogRowLot);
                            }

                            DbContext.SaveChanges();
                        }
                        else
                        {
                            foreach (var error in salesCatalogRowLotModel.Errors)
                            {
                                errors.Add(new KeyValuePair<string, string>(App.Resources.GetByKey("Views.MainWindow.Menu.Items.SalesCatalogRows.Text", null, null) + $" ({salesCatalogRowMassiveItem.SalesCatalogRow.Product.Code})", error.ErrorMessage));
                            }

                            // An invalid lot does not stop the row's other lots, and lots saved
                            // before it stay saved.
                            continue;
                        }
                    }
                }
            }

            // Rows that failed validation keep their edits for the next save.
            foreach (var entry in heldBackEntries)
                entry.State = EntityState.Modified;

            //Show errors
            foreach (var error in errors)
            {
                // Each error becomes one notification, titled with the entity label and the
                // product code.
                Send(error.Key, error.Value, NotificationType.Error, "");
            }

            //Close window if no erros and refresh background list
            if (!errors.Any())
            {
                // The window closes only when no row or lot recorded an error. The source list is
                // then filtered again so that it shows the saved rows.
                Window.Close();

                if (SourceList != null)
                {
                    SourceList.Filter();
                }
            }
        }

        /// <summary>
        /// Method for performing saving when there is an existing sales catalog
        /// </summary>
        private async Task _performExistingSave(SalesCatalogRowModel salesCatalogRowModel, SalesCatalogRowMassiveItem salesCatalogRowMassiveItem, List<KeyValuePair<string, string>> errors)
        {
            //Saving lots
            foreach (var salesCatalogRowLot in salesCatalogRowMassiveItem.SalesCatalogRowLots)
            {
                // The lots are validated before the row is saved. New valid lots are added to
                // DbContext, valid existing lots need nothing, and invalid ones record errors.
                using (var salesCatalogRowLotModel = new SalesCatalogRowLotModel(salesCatalogRowLot))
                {
                    if (salesCatalogRowLotModel.Validate())
                    {
                        if (salesCatalogRowLotModel.Entity.IsNew)
                        {
                            DbContext.SalesCatalogRowLots.Add(salesCatalogRowLot);

                            continue;
                        }
                    }
                    else
                    {
                        foreach (var error in salesCatalogRowLotModel.Errors)
                        {
                            errors.Add(new KeyValuePair<string, string>(App.Resources.GetByKey("Views.MainWindow.Menu.Items.SalesCatalogRows.Text", null, null) + $" ({salesCatalogRowMassiveItem.SalesCatalogRow.Product.Code})", error.ErrorMessage));
                        }

                        continue;
                    }
                }
            }

            // errors is the list shared by the whole Save loop, so an error recorded for an
            // earlier row also prevents this row from being saved.
            if (!errors.Any())
            {
                var response = salesCatalogRowModel.Save(DbContext);
                if (response == null)
                {
                    errors.Add(new KeyValuePair<string, string>(App.Resources.GetByKey("Views.MainWindow.Menu.Items.SalesCatalogRows.Text", null, null) + $" ({salesCatalogRowMassiveItem.SalesCatalogRow.Product.Code})", App.Resources.GetByKey("Default.Notifications.ErrorSaving.Text", null, null)));

                    return;
                }

                // The overlapping row is reloaded through DbContext so the change below is tracked
                // and written by SaveChanges.
                var ExistingMassiveSalesCatalogRowMassiveItem = DbContext.SalesCatalogRows.FirstOrDefault(x => x.Id == salesCatalogRowMassiveItem.ExistingSalesCatalogRow.Id);

                // The overlapping row now ends the day before the new row starts. For a new row
                // effective on day D, the existing row expires on D - 1, so the two ranges no
                // longer overlap.
                ExistingMassiveSalesCatalogRowMassiveItem.ExpirationDate = salesCatalogRowMassiveItem.SalesCatalogRow.EffectiveDate.AddDays(-1);

                // The success message is shown only when exactly one entry is written by this
                // SaveChanges; any other count shows the error snackbar.
                if (DbContext.SaveChanges() == 1)
                {
                    // Dispatcher.Invoke runs the snackbar update on the window's UI thread.
                    Window.Dispatcher.Invoke(() =>
                    {
                        Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null));
                    });
                }
                else
                {
                    Window.Dispatcher.Invoke(() =>
                    {
                        Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null));
                    });
                }
            }
        }

        /// <summary>
        /// Method that is called on every tick of the validation timer or when validation is forced.
        /// You can use this to raise CanExecuteChanged for commands and perform any other logic
        /// that should be executed on every timer tick.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            // Only these two commands have CanExecute predicates; the other commands are always
            // enabled, so they need no refresh.
            AddSalesCatalogRowCommand.RaiseCanExecuteChanged();
            SaveCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
    }
}
