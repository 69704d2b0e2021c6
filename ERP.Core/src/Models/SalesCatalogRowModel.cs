/*
 * Wraps one sales catalog row for binding and persistence: a per-customer price entry for a
 * product in a currency, with a validity window and lots that set prices by quantity band. Display
 * properties open a short-lived context and query customers, products, bills of materials and lots
 * on each read, while update history, lot lists and table metadata are cached in fields after the
 * first load. A row stores null descriptions when it should follow the product's texts, and the
 * lock flag, Save and the static builders all keep that convention. The static methods create or
 * reprice rows and lots from sales orders and quotes. They pick a lot by quantity band, and an
 * application setting decides whether a lot's quantity is an upper or a lower band limit.
 */
using ERP.Core.Components;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.SalesCatalogRowLots;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.Models
{
    public class SalesCatalogRowModel : BaseModel<SalesCatalogRow, IGenericTable<ITableField>>
    {
        // -----------------------------------------------------------------------------------
        #region < Constructors >
        #region < SalesCatalogRowModel >
        public SalesCatalogRowModel() { }

        /// <summary>
        /// Loads through the base class by id only; unlike the other loading constructors it leaves
        /// the description lock flag at its default of false.
        /// </summary>
        public SalesCatalogRowModel(int salesCatalogRowId, ErpDatabaseContainer dbContext) : base(salesCatalogRowId, dbContext) { }

        public SalesCatalogRowModel(int salesCatalogRowId, ErpDatabaseContainer dbContext, List<string> includes) : base(salesCatalogRowId, dbContext, includes)
        {
            // The lock flag comes from storage: a row whose three descriptions are all null counts
            // as locked, meaning it keeps no texts of its own and shows the product's. The
            // notification lets bindings pick up a flag that was set here rather than through the
            // property setter.
            _areDescriptionsLocked = Entity.Description1 == null && Entity.Description2 == null && Entity.Description3 == null;
            NotifyPropertyChanged("AreDescriptionsLocked");
        }

        /// <summary>
        /// A null argument gives a fresh empty row, whose null descriptions make it start locked;
        /// CreateSalesCatalogRowFromQuotes relies on this so that assigning ProductId through the
        /// property does not copy product texts.
        /// </summary>
        public SalesCatalogRowModel(SalesCatalogRow entity = null) : base(entity ?? new SalesCatalogRow())
        {
            _areDescriptionsLocked = Entity.Description1 == null && Entity.Description2 == null && Entity.Description3 == null;
            NotifyPropertyChanged("AreDescriptionsLocked");
        }

        #endregion
        #endregion
        // -----------------------------------------------------------------------------------
        #region < Fields >
        private bool _areDescriptionsLocked;
        private bool _isInternal;
        /// <summary>
        /// These are lazy caches filled on the first read of the matching property and never
        /// cleared in this class, so one model instance keeps showing what it loaded first.
        /// </summary>
        private List<SalesCatalogRowModel> _updatedSalesCatalogRowModel;
        private SalesCatalogRowUpdate _salesCatalogRowUpdate;
        private SalesCatalogRowLotsInnerEditableListViewModel _salesCatalogRowLotsInnerEditableListViewModel;
        private ObservableCollection<SalesCatalogRowLotModel> _salesCatalogRowLotModels;
        private IGenericTable<ITableField> _table;
        #endregion
        // -----------------------------------------------------------------------------------
        #region < Properties >
        #region < Dependency Properties (Foreign Keys) >
        public string CustomerName
        {
            get
            {
                // A zero or null customer id yields an empty string without a query; otherwise
                // each read opens its own context and runs a no-tracking lookup, so a bound column
                // costs one query per refresh.
                if (MathExtensions.IsNullOrZero(Entity.CustomerId)) { return string.Empty; }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var customer = QueryableExtensions.AsNoTracking(dbContext.Customers.Where(x => x.Id == Entity.CustomerId)).FirstOrDefault();
                    return customer.Name1;
                }
            }
        }

        public string CustomerFullName
        {
            get
            {
                if (MathExtensions.IsNullOrZero(Entity.CustomerId)) { return string.Empty; }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var customer = QueryableExtensions.AsNoTracking(dbContext.Customers.Where(x => x.Id == Entity.CustomerId)).FirstOrDefault();
                    // Joins code and first name with a spaced dash, so code 100 and name North
                    // give "100 - North".
                    return customer.Code + " - " + customer.Name1;
                }
            }
        }

        public string DestinationName
        {
            get
            {
                // Uses the same per-read lookup pattern as the customer names, keyed on the
                // destination id; a zero id gives an empty string.
                if (MathExtensions.IsNullOrZero(Entity.DestinationId)) { return string.Empty; }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var destination = QueryableExtensions.AsNoTracking(dbContext.Destinations.Where(x => x.Id == Entity.DestinationId)).FirstOrDefault();
                    return destination.Name1;
                }
            }
        }

        public string ProductFullName
        {
            get
            {
                if (MathExtensions.IsNullOrZero(Entity.ProductId)) { return string.Empty; }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var product = QueryableExtensions.AsNoTracking(dbContext.Products.Where(x => x.Id == Entity.ProductId)).FirstOrDefault();
                    // Joins product code and first description, so code P7 with description Sheet
                    // gives "P7 - Sheet".
                    return product.Code + " - " + product.Description1;
                }
            }
        }
        #endregion
        // -----------------------------------------------------------------------------------
        #region < Properties >
        public int CustomerId
        {
            get => Entity.CustomerId;
            set
            {
                Entity.CustomerId = value;

                if (!MathExtensions.IsNullOrZero(Entity.CustomerId))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var customer = QueryableExtensions.AsNoTracking(dbContext.Customers.Where(x => x.Id == Entity.CustomerId)).FirstOrDefault();
                        // Each assignment of a nonzero customer replaces the row's currency with
                        // that customer's currency; a zero id stores the value and leaves the
                        // currency as it was.
                        Entity.CurrencyId = customer.CurrencyId;
                    }
                }

                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public CustomerModel CustomerModel
        {
            get
            {
                // Returns null for a zero customer id and also for an id with no matching customer
                // row; otherwise it wraps a freshly queried customer on every read.
                if (!MathExtensions.IsNullOrZero(Entity.CustomerId))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var customer = dbContext.Customers.Where(x => x.Id == Entity.CustomerId).FirstOrDefault();
                        if (customer != null)
                        {
                            return new CustomerModel(customer);
                        }
                    }
                }

                return null;
            }
        }

        public int ProductId
        {
            get => Entity.ProductId;
            set
            {
                Entity.ProductId = value;

                if (!MathExtensions.IsNullOrZero(Entity.ProductId))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var product = QueryableExtensions.AsNoTracking(dbContext.Products.Where(x => x.Id == Entity.ProductId)).FirstOrDefault();

                        // Only an unlocked row receives the product's three descriptions; a locked
                        // row keeps nulls so it goes on following the product. On an unlocked row,
                        // switching product overwrites whatever texts the row held.
                        if (!AreDescriptionsLocked)
                        {
                            Entity.Description1 = product.Description1;
                            Entity.Description2 = product.Description2;
                            Entity.Description3 = product.Description3;
                        }
                    }
                }

                NotifyPropertyChanged(nameof(ProductId));
                // Price decimals are computed from both currency and product, so a product change
                // must refresh them as well.
                NotifyPropertyChanged(nameof(ParsedPriceDecimalsNumber));
            }
        }

        public bool AreDescriptionsLocked
        {
            get => _areDescriptionsLocked;
            set
            {
                _areDescriptionsLocked = value;

                // Unlocking copies the current product's texts as a starting point for editing,
                // and locking discards the row's own texts by nulling them. Unlocking reads
                // Product, so it expects a nonzero ProductId.
                if (!_areDescriptionsLocked)
                {
                    Entity.Description1 = Product.Description1;
                    Entity.Description2 = Product.Description2;
                    Entity.Description3 = Product.Description3;
                }
                else
                {
                    Entity.Description1 = null;
                    Entity.Description2 = null;
                    Entity.Description3 = null;
                }

                NotifyPropertyChanged(nameof(AreDescriptionsLocked));
            }
        }

        public Product Product
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A zero id gives null, and a nonzero id with no product makes First throw.
                    // Group, group material and main measure unit are eager loaded, so they stay
                    // readable after this getter disposes its context. Each read runs a new query.
                    if (ProductId != 0)
                    {
                        return dbContext.Products.Include(nameof(Product.ProductGroup)).Include($"{nameof(Product.ProductGroup)}.{nameof(Product.ProductGroup.Material)}").Include(nameof(Product.MainMeasureUnit)).Where(x => x.Id == Entity.ProductId).First();
                    }

                    return null;
                }
            }
        }

        public string ProductCustomerReference
        {
            get
            {
                if (!MathExtensions.IsNullOrZero(Entity.ProductId))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Matches a non-deleted reference for both the row's product and its
                        // customer. No match returns null, while a zero product id returns an
                        // empty string, so callers can see two different empty values.
                        var productCustomerReference = QueryableExtensions.AsNoTracking(dbContext.ProductCustomerReferences.Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted && x.CustomerId == Entity.CustomerId)).FirstOrDefault();
                        return productCustomerReference?.Reference;
                    }
                }

                return string.Empty;
            }
        }

        public BomModel BomModel
        {
            get
            {
                if (!MathExtensions.IsNullOrZero(Entity.ProductId))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Takes the first bill of materials for the product, with its detail eager
                        // loaded for MinimumProductionOrderQuantity. Every property below that
                        // goes through BomModel repeats this query on each read.
                        var bom = dbContext.Boms.Include(nameof(Bom.BomDetail)).Where(x => x.ProductId == Entity.ProductId).FirstOrDefault();

                        if (bom != null)
                        {
                            return new BomModel(bom);
                        }
                    }
                }

                return null;
            }
        }

        public decimal? MinimumProductionOrderQuantity => BomModel?.Entity.BomDetail.MinimumProductionOrderQuantity;

        public string PrintableBoxDimensions => BomModel?.PrintableBoxDimensions ?? string.Empty;

        public string PrintableBoxInternalDimensions => BomModel?.PrintableBoxInternalDimensions ?? string.Empty;


        public string SheetDimensions => BomModel?.SheetDimensions ?? string.Empty;

        public bool IsInternal
        {
            get => _isInternal;
            set
            {
                _isInternal = value;
            }
        }

        public string BomCode => BomModel?.Entity.Code ?? string.Empty;

        public int IntegerBomCode => BomModel?.IntegerBomCode ?? 0;

        public int IntegerProductCode
        {
            get
            {
                if (Product != null)
                {
                    // TryParse leaves its out value at 0 when parsing fails, so code "0042" gives
                    // 42 and code "A42" gives 0. Product is read twice in this getter, which costs
                    // two queries.
                    int.TryParse(Product.Code, out int integerCode);
                    return integerCode;
                }

                return 0;
            }
        }

        public string ProductionQuality => BomModel?.ProductionQuality.Description ?? string.Empty;

        public string RequestQuality => BomModel?.RequestQuality.Description ?? string.Empty;

        /// <summary>
        /// Delegates to the currency model with both ids, which is why the ProductId and CurrencyId
        /// setters both raise this property's change.
        /// </summary>
        public int ParsedPriceDecimalsNumber => CurrencyModel.GetCurrencyDecimals(Entity.CurrencyId, Entity.ProductId);

        public string CustomerPeoplesNames
        {
            get
            {
                if (Entity.CustomerId.IsNullOrZero()) { return string.Empty; }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The customer is loaded with its address books and their details in one
                    // query, and the helper picks names from them using the
                    // CustomerSalesCatalogRowId constant.
                    var customer = dbContext.Customers.Include("AddressBooks.AddressBookDetails").Where(x => x.Id == Entity.CustomerId).FirstOrDefault();
                    if (customer != null)
                    {
                        return AddressBookModel.GetCustomerPeopleNames(customer, AddressBookModel.CustomerSalesCatalogRowId);
                    }
                }

                return string.Empty;
            }
        }

        public List<SalesCatalogRowModel> UpdatedSalesCatalogRowModel
        {
            get
            {
                // Follows update records that name this row as the original, sorted newest first
                // by date and then by id for records on the same date, and wraps each record's
                // final row. An empty result is an empty list rather than null, so it is cached
                // too, and later updates are not seen by this instance.
                if (_updatedSalesCatalogRowModel == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _updatedSalesCatalogRowModel = QueryableExtensions.AsNoTracking(dbContext.SalesCatalogRowUpdates.Where(x => !x.IsDeleted && x.OriginalSalesCatalogRowId == Entity.Id).OrderByDescending(x => x.Date).ThenByDescending(x => x.Id).Select(x => x.FinalSalesCatalogRow)).ToList().
                            Select(x => new SalesCatalogRowModel(x)).ToList();
                    }
                }

                return _updatedSalesCatalogRowModel;
            }
        }

        /// <summary>
        /// Takes the first element of the newest-first list, which is the most recent replacement
        /// row, or null when the row has no updates.
        /// </summary>
        public SalesCatalogRowModel LastUpdatedSalesCatalogRowModel => UpdatedSalesCatalogRowModel.Any() ? UpdatedSalesCatalogRowModel.FirstOrDefault() : null;

        public SalesCatalogRowUpdate SalesCatalogRowUpdate
        {
            get
            {
                // Caches the newest update record that points at this row. When there is none the
                // field stays null, so unlike the list above, every read queries again.
                if (_salesCatalogRowUpdate == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _salesCatalogRowUpdate = QueryableExtensions.AsNoTracking(dbContext.SalesCatalogRowUpdates.Where(x => !x.IsDeleted && x.OriginalSalesCatalogRowId == Entity.Id)).OrderByDescending(x => x.Date).ThenByDescending(x => x.Id).FirstOrDefault();
                    }
                }

                return _salesCatalogRowUpdate;
            }
        }

        public SalesCatalogRowLotsInnerEditableListViewModel SalesCatalogRowLotsInnerEditableListViewModel
        {
            get
            {
                if (_salesCatalogRowLotsInnerEditableListViewModel == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lots are ordered by ascending quantity, the same band order the pricing
                        // lookups use, and the list view model receives this model as its parent.
                        var salesCatalogRowLots = new ObservableCollection<SalesCatalogRowLot>(dbContext.SalesCatalogRowLots.Where(x => !x.IsDeleted && x.SalesCatalogRowId == Entity.Id).OrderBy(x => x.Quantity));

                        _salesCatalogRowLotsInnerEditableListViewModel = new SalesCatalogRowLotsInnerEditableListViewModel(salesCatalogRowLots, dbContext, this);
                    }
                }

                return _salesCatalogRowLotsInnerEditableListViewModel;
            }
        }

        public ObservableCollection<SalesCatalogRowLotModel> SalesCatalogRowLotModels
        {
            get
            {
                if (_salesCatalogRowLotModels == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Skips deleted lots and sorts by quantity in memory after wrapping. These
                        // entities come from their own query, so they are separate instances from
                        // the lots held by the editable list view model.
                        _salesCatalogRowLotModels = new ObservableCollection<SalesCatalogRowLotModel>(dbContext.SalesCatalogRowLots.Where(x => !x.IsDeleted && x.SalesCatalogRowId == Entity.Id).ToList().
                            Select(x => new SalesCatalogRowLotModel(x)).OrderBy(x => x.Entity.Quantity).ToList());
                    }
                }

                return _salesCatalogRowLotModels;
            }
        }

        /// <summary>
        /// Recomputed on every read; SalesCatalogRowLotM2Price reads it twice.
        /// </summary>
        public decimal M2Unit => BomModel.GetM2UnitFromProduct(Entity.ProductId);

        public decimal? SalesCatalogRowLotQuantity
        {
            get
            {
                // A row with exactly one lot exposes that lot's quantity, and the price property
                // below does the same for its price; with zero or several lots both return null
                // because no single value applies.
                if (SalesCatalogRowLotModels.Count == 1)
                {
                    return SalesCatalogRowLotModels.FirstOrDefault().Entity.Quantity;
                }

                return null;
            }
        }

        public decimal? SalesCatalogRowLotPrice
        {
            get
            {
                if (SalesCatalogRowLotModels.Count == 1)
                {
                    return SalesCatalogRowLotModels.FirstOrDefault().Entity.Price;
                }

                return null;
            }
        }

        public decimal? SalesCatalogRowLotM2Price
        {
            get
            {
                // Uses the first lot in ascending order, the smallest quantity band, even when
                // there are several. Example: a lowest band priced 12.50 with an M2Unit of 2.5
                // gives 5. A zero or null M2Unit returns null instead of dividing.
                if (SalesCatalogRowLotModels.Count > 0 && !MathExtensions.IsNullOrZero(M2Unit))
                {
                    return SalesCatalogRowLotModels.FirstOrDefault().Entity.Price / M2Unit;
                }

                return null;
            }
        }

        public int CurrencyId
        {
            // A null currency reads as 0; the setter raises both its own change and the price
            // decimals change, since decimals depend on the currency.
            get => Entity.CurrencyId.GetValueOrDefault();
            set
            {
                Entity.CurrencyId = value;

                NotifyPropertyChanged(nameof(CurrencyId));
                NotifyPropertyChanged(nameof(ParsedPriceDecimalsNumber));
            }
        }

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Caches the table metadata row whose EntityName is SalesCatalogRow. Lazy
                        // loading is switched off so that only the row itself is fetched before
                        // the context closes, and First throws if the row does not exist.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "SalesCatalogRow").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new wrapper on every read; the as cast passes null when the cached table is not
        /// a Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// A far-future expiry used as the default by the builders below; which date applies
        /// depends on a customization check.
        /// </summary>
        public static DateTime DefaultExpirationDate => CustomizedCode.IsMilalor() ? new DateTime(2040, 12, 31) : new DateTime(2099, 12, 31);

        #endregion
        #endregion
        // -----------------------------------------------------------------------------------
        #region < Methods >
        #region < Methods (Overwrite) >

        /// <summary>
        /// Keep and calls the most concrete validator (not a generalization)
        /// </summary>
        public override bool Validate()
        {
            // Validators are created only when missing, so ones assigned earlier by a caller are
            // kept, and then base validation runs.
            if (Validator == null) { Validator = new SalesCatalogRowValidator(); }
            if (WarningValidator == null) { WarningValidator = new SalesCatalogRowWarningValidator(); }

            return base.Validate();
        }

        /// <summary>
        /// Gets a single entity by id and loads it with its relationships
        /// </summary>        
        /// <param name="id">Aggregate's Root identifier</param>
        /// <param name="defaultIncludes">Eager loading statements to include entities of interest</param>
        public override SalesCatalogRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SalesCatalogRow> entities = dbContext.SalesCatalogRows;
                // Includes are applied one at a time before the id filter. The result is untracked
                // and its context is disposed, so only the included navigations should be relied
                // on. An unknown id returns null.
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes) { entities = entities.Include(include); }
                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets an enumeration of entities filtered by a predicate and loads them with their relationships
        /// </summary>        
        /// <param name="predicate">Expression to filter the entities</param>
        /// <param name="defaultIncludes">Eager loading statements to include entities of interest</param>
        public override IEnumerable<SalesCatalogRow> GetEntities(System.Linq.Expressions.Expression<Func<SalesCatalogRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SalesCatalogRow> entities = dbContext.SalesCatalogRows;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes) { entities = entities.Include(include); }
                // ToList runs the query while the context is still open; enumerating the query
                // after the using block would fail on the disposed context.
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Performs data operation depending on entity state
        /// </summary>
        /// <param name="dbContext">Database Context to handle entity persistence</param>   
        public override SalesCatalogRow Save(ErpDatabaseContainer dbContext)
        {
            // Before persisting, texts equal to the product's are dropped so the row goes back to
            // following the product. Description1 is compared with the product's value as stored,
            // so a product whose Description1 is null never matches; the other two treat null as
            // empty. Example: row texts Box, null, null against product texts Box, empty, null are
            // all cleared. This reads Product, so ProductId must be nonzero.
            if ((Entity.Description1 ?? string.Empty) == Product.Description1)
                if ((Entity.Description2 ?? string.Empty) == (Product.Description2 ?? string.Empty))
                    if ((Entity.Description3 ?? string.Empty) == (Product.Description3 ?? string.Empty))
                    {
                        Entity.Description1 = null;
                        Entity.Description2 = null;
                        Entity.Description3 = null;
                    }

            // Only a detached entity is added, so a row this context already tracks is updated by
            // SaveChanges instead of inserted. SaveChanges also writes any other pending changes
            // in the context, which CreateSalesCatalogRowFromQuotes relies on. When no rows are
            // written the method returns null.
            if (dbContext.Entry(Entity).State == EntityState.Detached) dbContext.SalesCatalogRows.Add(Entity);
            var savedRows = dbContext.SaveChanges();
            return savedRows > 0 ? Entity : null;
        }

        /// <summary>
        /// Deletes an entity from database
        /// </summary>
        /// <param name="dbContext"> Database Context to handle entity persistence</param>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the current entity's id; the row is reloaded from the database rather
            // than taken from this instance.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes an entity from database
        /// </summary>
        /// <param name="dbContext"> Database Context to handle entity persistence</param>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var hasContextBeenDisposed = false;
            // hasContextBeenDisposed marks a context created here, which is disposed after saving;
            // a context passed in stays open for the caller.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                hasContextBeenDisposed = true;
            }

            // The row is loaded with its lots so that they are in the context when the row is
            // removed. First throws for an unknown id. The result is true when SaveChanges reports
            // any written rows.
            var salesCatalogRow = dbContext.SalesCatalogRows.Include("SalesCatalogRowLots").Where(x => x.Id == id).First();

            dbContext.SalesCatalogRows.Remove(salesCatalogRow);

            var savedRows = dbContext.SaveChanges();
            if (hasContextBeenDisposed)
                dbContext.Dispose();

            if (savedRows > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Duplicates an entity
        /// </summary>
        /// <param name="dbContext">Database Context to handle entity persistence</param>
        public override SalesCatalogRow Duplicate(ErpDatabaseContainer dbContext)
        {
            // Copies from the database by the entity's id, so unsaved edits on this instance are
            // not carried into the copy.
            return Duplicate(Entity, dbContext);
        }

        /// <summary>
        /// Duplicates an entity
        /// </summary>
        /// <param name="dbContext">Database Context to handle entity persistence</param>
        public override SalesCatalogRow Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            // This returns an untracked copy with zeroed row and lot ids, so adding it inserts new
            // rows. Nothing is saved here; without a context a private one is opened for this read only.
            if (dbContext == null)
                using (var ownContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return Duplicate(id, ownContext);

            // The row is read without tracking because the context would reject a change to the
            // key of a tracked entity. Example: row 42 with lots 7 and 8 comes back with a row id
            // of 0, and both lots have an id of 0 and a parent id of 0.
            var entity = dbContext.SalesCatalogRows.AsNoTracking().Include( "SalesCatalogRowLots").Where(x => x.Id == id).First();
            entity.Id = 0;

            foreach (var salesCatalogRowLot in entity.SalesCatalogRowLots)
            {
                salesCatalogRowLot.Id = 0;
                salesCatalogRowLot.SalesCatalogRowId = 0;
            }

            return entity;
        }

        /// <summary>
        /// Duplicates an entity
        /// </summary>
        /// <param name="dbContext">Database Context to handle entity persistence</param>
        public override SalesCatalogRow Duplicate(SalesCatalogRow entity, ErpDatabaseContainer dbContext = null)
        {
            // Only the entity's id is used, so its in-memory values are ignored and the stored row
            // is copied.
            return Duplicate(entity.Id, dbContext);
        }
        #endregion

        #region < Static Methods >

        public static SalesCatalogRowModel BuildSalesCatalogRowFromOrder(SalesOrderRow salesOrderRow, ErpDatabaseContainer dbContext)
        {
            // The order model is loaded through the caller's context and disposed when the method
            // ends. The order supplies the customer and effective date, and the order row supplies
            // currency, product and price.
            using (var orderModel = new OrderModel(salesOrderRow.SalesOrderId, dbContext))
            {
                // Both customer and product must exist: First throws for a missing customer, and
                // the product's Id is read right after FirstOrDefault.
                var customer = dbContext.Customers.Where(x => x.Id == orderModel.Entity.CustomerId).AsNoTracking().First();
                var product = dbContext.Products.Where(x => x.Id == salesOrderRow.ProductId).AsNoTracking().FirstOrDefault();
                // The setting selects the band convention. False means a lot's quantity is its
                // upper limit and true means it is its lower limit, which decides the quantity
                // given to the single lot below.
                var shouldHandleSalesCatalogRowLotsQuantityFromTo = AppSettings.GetValue<bool>("SalesCatalogs.ShouldHandleSalesCatalogRowLotsQuantityFromTo");

                var newClientSalesCatalogRow = new SalesCatalogRow()
                {
                    EffectiveDate = orderModel.Entity.Date,
                    CustomerId = customer.Id,
                    CurrencyId = salesOrderRow.CurrencyId,
                    ProductId = product.Id,
                    ExpirationDate = DefaultExpirationDate
                };

                // With a quote row, its texts are copied only when any of the three differ from
                // the product's; otherwise they stay null and the row follows the product. Without
                // a quote row they are nulled outright. Example: quote texts Box, Red, null
                // against product texts Box, Blue, null copy all three quote texts.
                if (!salesOrderRow.QuoteRowId.IsNullOrZero())
                {
                    var quoteRow = dbContext.QuoteRows.Where(x => x.Id == salesOrderRow.QuoteRowId).FirstOrDefault();
                    var areDescriptionsModified = quoteRow.Description1 != product.Description1 || quoteRow.Description2 != product.Description2 || quoteRow.Description3 != product.Description3;
                    if (areDescriptionsModified)
                    {
                        newClientSalesCatalogRow.Description1 = quoteRow.Description1;
                        newClientSalesCatalogRow.Description2 = quoteRow.Description2;
                        newClientSalesCatalogRow.Description3 = quoteRow.Description3;
                    }
                }
                else
                {
                    newClientSalesCatalogRow.Description1 = null;
                    newClientSalesCatalogRow.Description2 = null;
                    newClientSalesCatalogRow.Description3 = null;
                }

                // The row keeps the order row's exchange rate only under two customizations.
                if (CustomizedCode.IsPapelera() || CustomizedCode.IsEmpacar())
                    newClientSalesCatalogRow.ExchangeRateValue = salesOrderRow.ExchangeRateValue;

                var salesCatalogRowLot = new SalesCatalogRowLot()
                {
                    SalesCatalogRow = newClientSalesCatalogRow,
                    Price = salesOrderRow.Price
                };

                // One lot carries the order price. In upper-limit mode it gets 999999999, so any
                // order quantity up to that value falls into it; in lower-limit mode it gets 1, so
                // every quantity from 1 upward does.
                if (!shouldHandleSalesCatalogRowLotsQuantityFromTo)
                    salesCatalogRowLot.Quantity = 999999999;
                else
                    salesCatalogRowLot.Quantity = 1;

                newClientSalesCatalogRow.SalesCatalogRowLots.Add(salesCatalogRowLot);

                // The row and its lot are inserted and saved at once through the caller's context,
                // together with any other changes pending there.
                dbContext.SalesCatalogRows.Add(newClientSalesCatalogRow);
                dbContext.SaveChanges();

                // Wrapping through the entity constructor derives the lock flag from the
                // descriptions just stored.
                return new SalesCatalogRowModel(newClientSalesCatalogRow);
            }
        }

        public static SalesCatalogRowModel BuildSalesCatalogRowFromOrder(OrderModel orderModel, SalesOrderRow salesOrderRow, ErpDatabaseContainer dbContext)
        {
            // Builds the row the same way as the overload above, but reuses an order model the
            // caller already holds and does not dispose it.
            var customer = dbContext.Customers.Where(x => x.Id == orderModel.Entity.CustomerId).AsNoTracking().First();
            var product = dbContext.Products.Where(x => x.Id == salesOrderRow.ProductId).AsNoTracking().FirstOrDefault();
            var shouldHandleSalesCatalogRowLotsQuantityFromTo = AppSettings.GetValue<bool>("SalesCatalogs.ShouldHandleSalesCatalogRowLotsQuantityFromTo");

            var newClientSalesCatalogRow = new SalesCatalogRow()
            {
                EffectiveDate = orderModel.Entity.Date,
                CustomerId = customer.Id,
                CurrencyId = salesOrderRow.CurrencyId,
                ProductId = product.Id,
                ExpirationDate = DefaultExpirationDate
            };

            if (!salesOrderRow.QuoteRowId.IsNullOrZero())
            {
                var quoteRow = dbContext.QuoteRows.Where(x => x.Id == salesOrderRow.QuoteRowId).FirstOrDefault();
                var areDescriptionsModified = quoteRow.Description1 != product.Description1 || quoteRow.Description2 != product.Description2 || quoteRow.Description3 != product.Description3;
                if (areDescriptionsModified)
                {
                    newClientSalesCatalogRow.Description1 = quoteRow.Description1;
                    newClientSalesCatalogRow.Description2 = quoteRow.Description2;
                    newClientSalesCatalogRow.Description3 = quoteRow.Description3;
                }
            }
            else
            {
                newClientSalesCatalogRow.Description1 = null;
                newClientSalesCatalogRow.Description2 = null;
                newClientSalesCatalogRow.Description3 = null;
            }

            if (CustomizedCode.IsPapelera() || CustomizedCode.IsEmpacar())
                newClientSalesCatalogRow.ExchangeRateValue = salesOrderRow.ExchangeRateValue;

            var salesCatalogRowLot = new SalesCatalogRowLot()
            {
                SalesCatalogRow = newClientSalesCatalogRow,
                Price = salesOrderRow.Price
            };

            if (!shouldHandleSalesCatalogRowLotsQuantityFromTo)
                salesCatalogRowLot.Quantity = 999999999;
            else
                salesCatalogRowLot.Quantity = 1;

            newClientSalesCatalogRow.SalesCatalogRowLots.Add(salesCatalogRowLot);

            dbContext.SalesCatalogRows.Add(newClientSalesCatalogRow);
            dbContext.SaveChanges();

            return new SalesCatalogRowModel(newClientSalesCatalogRow);
        }

        public static SalesCatalogRowModel BuildOrUpdateSalesCatalogRowFromOrder(SalesOrderRow salesOrderRow, ErpDatabaseContainer dbContext)
        {
            using (var orderModel = new OrderModel(salesOrderRow.SalesOrderId, dbContext))
            {
                var customer = dbContext.Customers.Where(x => x.Id == orderModel.Entity.CustomerId).AsNoTracking().First();
                var product = dbContext.Products.Where(x => x.Id == salesOrderRow.ProductId).AsNoTracking().FirstOrDefault();
                var shouldHandleSalesCatalogRowLotsQuantityFromTo = AppSettings.GetValue<bool>("SalesCatalogs.ShouldHandleSalesCatalogRowLotsQuantityFromTo");
                // Finds the newest row by id for this customer, currency and product that is not
                // deleted and is valid today. Only dates are compared, so a row that starts later
                // today or expires today still counts. Its lots are included for the band search
                // below.
                var salesCatalogRow = dbContext.SalesCatalogRows.Include("SalesCatalogRowLots").Where(x => x.CustomerId == orderModel.Entity.CustomerId && x.CurrencyId == salesOrderRow.CurrencyId && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(DateTime.Now) && DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(DateTime.Now) && !x.IsDeleted && x.ProductId == salesOrderRow.ProductId).OrderByDescending(x => x.Id).FirstOrDefault();

                if (salesCatalogRow == null)
                {
                    // When no row is valid today, the new row starts at the current time rather
                    // than at the order date used by the build methods above.
                    salesCatalogRow = new SalesCatalogRow()
                    {
                        EffectiveDate = DateTime.Now,
                        CustomerId = customer.Id,
                        CurrencyId = salesOrderRow.CurrencyId,
                        ProductId = product.Id,
                        ExpirationDate = DefaultExpirationDate
                    };

                    if (!salesOrderRow.QuoteRowId.IsNullOrZero())
                    {
                        var quoteRow = dbContext.QuoteRows.Where(x => x.Id == salesOrderRow.QuoteRowId).FirstOrDefault();
                        var areDescriptionsModified = quoteRow.Description1 != product.Description1 || quoteRow.Description2 != product.Description2 || quoteRow.Description3 != product.Description3;

                        if (areDescriptionsModified)
                        {
                            salesCatalogRow.Description1 = quoteRow.Description1;
                            salesCatalogRow.Description2 = quoteRow.Description2;
                            salesCatalogRow.Description3 = quoteRow.Description3;
                        }
                    }
                    else
                    {
                        salesCatalogRow.Description1 = null;
                        salesCatalogRow.Description2 = null;
                        salesCatalogRow.Description3 = null;
                    }

                    if (CustomizedCode.IsPapelera() || CustomizedCode.IsEmpacar())
                        salesCatalogRow.ExchangeRateValue = salesOrderRow.ExchangeRateValue;

                    // The new lot gets no price here. It receives the order price through the
                    // comparison below, which runs the same way when an existing row was found.
                    var salesCatalogRowLot = new SalesCatalogRowLot()
                    {
                        SalesCatalogRow = salesCatalogRow,
                    };

                    salesCatalogRow.SalesCatalogRowLots.Add(salesCatalogRowLot);

                    if (!shouldHandleSalesCatalogRowLotsQuantityFromTo)
                        salesCatalogRowLot.Quantity = 999999999;
                    else
                        salesCatalogRowLot.Quantity = 1;

                    dbContext.SalesCatalogRows.Add(salesCatalogRow);
                }

                // The lot searched for here is the one with a sentinel quantity, 999999999, 999999
                // or 99999 in "up to" mode and 1 otherwise, that rows are built with. First throws if an
                // existing row has no such lot, for example when its bands were entered by hand
                // with other quantities.
                var salesCatalogRowLotFound = new SalesCatalogRowLot();

                if (!shouldHandleSalesCatalogRowLotsQuantityFromTo)
                    salesCatalogRowLotFound = salesCatalogRow.SalesCatalogRowLots.First(x => x.Quantity == 999999999 || x.Quantity == 999999 || x.Quantity == 99999);
                else
                    salesCatalogRowLotFound = salesCatalogRow.SalesCatalogRowLots.First(x => x.Quantity == 1);

                // A different price rewrites the lot and moves the row's effective date to now; an
                // equal price changes nothing. Example: a lot at 10 and an order at 12 set the lot
                // to 12 and restamp the date.
                if (salesCatalogRowLotFound.Price != salesOrderRow.Price)
                {
                    salesCatalogRowLotFound.Price = salesOrderRow.Price;
                    salesCatalogRow.EffectiveDate = DateTime.Now;
                }

                // Saves the new row, or the repriced lot of an existing row, through the caller's
                // context.
                dbContext.SaveChanges();

                return new SalesCatalogRowModel(salesCatalogRow);
            }
        }

        public static SalesCatalogRowLotModel AddOrUpdateSalesCatalogRowLot(SalesOrderRow salesOrderRow, SalesCatalogRow savedSalesCatalogRow, ErpDatabaseContainer dbContext)
        {
            var shouldHandleSalesCatalogRowLotsQuantityFromTo = AppSettings.GetValue<bool>("SalesCatalogs.ShouldHandleSalesCatalogRowLotsQuantityFromTo");
            var clientSalesCatalogRowLot = new SalesCatalogRowLot();

            // In upper-limit mode, non-deleted lots are sorted ascending and the first whose
            // quantity is at least the order quantity wins. Example: lots 100, 500 and 999999999
            // with an order of 250 pick 500.
            if (!shouldHandleSalesCatalogRowLotsQuantityFromTo)
            {
                var salesCatalogRowLots = savedSalesCatalogRow.SalesCatalogRowLots.Where(x => !x.IsDeleted).ToList().OrderBy(x => x.Quantity);
                clientSalesCatalogRowLot = salesCatalogRowLots.FirstOrDefault(x => x.Quantity >= salesOrderRow.Quantity);
            }
            else
            {
                // In lower-limit mode, lots are sorted descending and the first whose quantity
                // does not exceed the order quantity wins. Example: lots 1, 100 and 500 with an
                // order of 250 pick 100.
                var salesCatalogRowLots = savedSalesCatalogRow.SalesCatalogRowLots.Where(x => !x.IsDeleted).ToList().OrderByDescending(x => x.Quantity);
                clientSalesCatalogRowLot = salesCatalogRowLots.FirstOrDefault(x => x.Quantity <= salesOrderRow.Quantity);
            }

            // A matched lot is repriced in place. When none matches, for example an order above
            // every upper limit or below every lower limit, an open-ended lot is added to the
            // context. Nothing is saved here, so the caller must call SaveChanges.
            if (clientSalesCatalogRowLot != null)
            {
                clientSalesCatalogRowLot.Price = salesOrderRow.Price;
            }
            else
            {
                clientSalesCatalogRowLot = new SalesCatalogRowLot()
                {
                    SalesCatalogRow = savedSalesCatalogRow,
                    Price = salesOrderRow.Price
                };

                if (!shouldHandleSalesCatalogRowLotsQuantityFromTo)
                    clientSalesCatalogRowLot.Quantity = 999999999;
                else
                    clientSalesCatalogRowLot.Quantity = 1;


                dbContext.SalesCatalogRowLots.Add(clientSalesCatalogRowLot);
            }

            // Under two customizations the row's exchange rate is refreshed from the order row,
            // whichever lot was chosen.
            if (CustomizedCode.IsPapelera() || CustomizedCode.IsEmpacar())
                savedSalesCatalogRow.ExchangeRateValue = salesOrderRow.ExchangeRateValue;

            return new SalesCatalogRowLotModel(clientSalesCatalogRowLot);
        }

        public static void CreateOrUpdateSalesCatalogRow(int customerId, int currencyId, DynaWindow window, int productId, decimal quantity, decimal price, DateTime effectiveDate, QuoteRow quoteRow = null)
        {
            // Any zero id or amount, or a missing window, makes the whole call do nothing: no row
            // is touched and no message is shown.
            if (!customerId.IsNullOrZero() && !currencyId.IsNullOrZero() && window != null && !productId.IsNullOrZero() && !quantity.IsNullOrZero() && !price.IsNullOrZero())
            {
                var shouldHandleSalesCatalogRowLotsQuantityFromTo = AppSettings.GetValue<bool>("SalesCatalogs.ShouldHandleSalesCatalogRowLotsQuantityFromTo");

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Only the first id is taken from rows that are valid on effectiveDate for the
                    // product, customer and currency.
                    var salesCatalogRowIds = dbContext.SalesCatalogRows.Where(x => !x.IsDeleted && x.ProductId == productId && x.CustomerId == customerId && x.CurrencyId == currencyId && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate) && DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(effectiveDate)).Select(x => x.Id).FirstOrDefault();

                    // salesCatalogRowIds holds a single id, and it is zero when no row matches.
                    if (!salesCatalogRowIds.IsNullOrZero())
                    {
                        var includes = new List<string>()
                        {
                           nameof(SalesCatalogRow.SalesCatalogRowLots),
                        };
                        // The existing row is loaded with its lots through the base constructor so
                        // that the band search below can see them.
                        using (var salesCatalogRowModel = new SalesCatalogRowModel(salesCatalogRowIds, dbContext, includes))
                        {
                            var rowLot = new SalesCatalogRowLot();

                            if (!shouldHandleSalesCatalogRowLotsQuantityFromTo)
                            {
                                // The band search follows the same rules as
                                // AddOrUpdateSalesCatalogRowLot and skips deleted lots.
                                var salesCatalogRowLots = salesCatalogRowModel.Entity.SalesCatalogRowLots.Where(x => !x.IsDeleted).ToList().OrderBy(x => x.Quantity);
                                rowLot = salesCatalogRowLots.FirstOrDefault(x => x.Quantity >= quantity);
                            }

                            else
                            {
                                var salesCatalogRowLots = salesCatalogRowModel.Entity.SalesCatalogRowLots.Where(x => !x.IsDeleted).ToList().OrderByDescending(x => x.Quantity);
                                rowLot = salesCatalogRowLots.FirstOrDefault(x => x.Quantity <= quantity);
                            }

                            if (rowLot != null)
                            {
                                // The matching lot is found again by id in the row's own
                                // collection and given the new price.
                                salesCatalogRowModel.Entity.SalesCatalogRowLots.Where(x => x.Id == rowLot.Id).FirstOrDefault().Price = price;
                            }
                            else
                            {
                                // This open-ended quantity matches the 999999999 used by the order
                                // builders; new rows below use 999999.
                                if (!shouldHandleSalesCatalogRowLotsQuantityFromTo)
                                    salesCatalogRowModel.Entity.SalesCatalogRowLots.Add(new SalesCatalogRowLot { Price = price, Quantity = 999999999, Estimate = null });
                                else
                                    salesCatalogRowModel.Entity.SalesCatalogRowLots.Add(new SalesCatalogRowLot { Price = price, Quantity = 1, Estimate = null });
                            }

                            if (salesCatalogRowModel.Save(dbContext) != null)
                            {
                                // Dispatcher.Invoke runs the enqueue on the window's UI thread and
                                // blocks until it finishes, so the message can be shown from any
                                // calling thread.
                                window.Dispatcher.Invoke(delegate
                                {
                                    window.Enqueue(App.Resources.GetByKey("Entities.SalesCatalogRow.Properties.SalesCatalogUpdated.Label"));
                                });
                            }
                            else
                            {
                                window.Dispatcher.Invoke(delegate
                                {
                                    window.Enqueue(App.Resources.GetByKey("Entities.SalesCatalogRow.Properties.SalesCatalogNotCreated.Label"));
                                });
                            }
                        }
                    }
                    else
                    {
                        using (var salesCatalogRowModel = new SalesCatalogRowModel(new SalesCatalogRow()))
                        {
                            decimal lotQuantity;
                            // A new row gets one open-ended lot at the given price: 999999 in
                            // upper-limit mode, or 1 in lower-limit mode.
                            if (!shouldHandleSalesCatalogRowLotsQuantityFromTo)
                                lotQuantity = 999999;
                            else
                                lotQuantity = 1;

                            var salesCatalogRowLot = new SalesCatalogRowLot()
                            {
                                Price = price,
                                Quantity = lotQuantity,
                                Estimate = null
                            };

                            var product = dbContext.Products.Where(x => x.Id == productId).FirstOrDefault();
                            salesCatalogRowModel.Entity.ProductId = productId;

                            // If a quote row's texts differ from the product's, they are copied.
                            // With no quote row, a product that has its own Description1 leaves
                            // the row following it through nulls, and a product with an empty
                            // Description1 has its code stored as the first text along with its
                            // other two texts. Entity is written directly here, so the property
                            // setters and their lookups do not run.
                            if (quoteRow != null)
                            {
                                var areDescriptionsModified = quoteRow.Description1 != product.Description1 || quoteRow.Description2 != product.Description2 || quoteRow.Description3 != product.Description3;
                                if (areDescriptionsModified)
                                {
                                    salesCatalogRowModel.Entity.Description1 = quoteRow.Description1;
                                    salesCatalogRowModel.Entity.Description2 = quoteRow.Description2;
                                    salesCatalogRowModel.Entity.Description3 = quoteRow.Description3;
                                }
                            }
                            else if (!string.IsNullOrEmpty(product.Description1))
                            {
                                salesCatalogRowModel.Entity.Description1 = null;
                                salesCatalogRowModel.Entity.Description2 = null;
                                salesCatalogRowModel.Entity.Description3 = null;
                            }
                            else
                            {
                                salesCatalogRowModel.Entity.Description1 = product.Code;
                                salesCatalogRowModel.Entity.Description2 = product.Description2;
                                salesCatalogRowModel.Entity.Description3 = product.Description3;
                            }

                            salesCatalogRowModel.Entity.CurrencyId = currencyId;
                            salesCatalogRowModel.Entity.CustomerId = customerId;
                            // The new row starts today even when effectiveDate is earlier or
                            // later; effectiveDate is used only to find an existing row.
                            salesCatalogRowModel.Entity.EffectiveDate = DateTime.Today;
                            salesCatalogRowModel.Entity.ExpirationDate = DefaultExpirationDate;
                            salesCatalogRowModel.Entity.SalesCatalogRowLots.Add(salesCatalogRowLot);

                            // Save inserts the row with its lot, and its own description check can
                            // still null texts that equal the product's.
                            if (salesCatalogRowModel.Save(dbContext) != null)
                            {
                                window.Dispatcher.Invoke(delegate
                                {
                                    window.Enqueue(App.Resources.GetByKey("Entities.SalesCatalogRow.Properties.SalesCatalogCreated.Label"));
                                });
                            }
                            else
                            {
                                window.Dispatcher.Invoke(delegate
                                {
                                    window.Enqueue(App.Resources.GetByKey("Entities.SalesCatalogRow.Properties.SalesCatalogNotCreated.Label"));
                                });
                            }
                        }
                    }
                }
            }
        }

        public static void CreateSalesCatalogRowFromQuotes(List<ViewModels.QuoteRowCollectionItemViewModel> quoteRowCollectionItemViewModels, DynaWindow window, int currencyId, DateTime effectiveDate, DateTime expirationDate, QuoteRow quoteRow = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The list must not be empty. Product and customer come from its first item and
                // apply to every lot built below.
                var productId = quoteRowCollectionItemViewModels.First().Model.Entity.ProductId;
                var customerId = quoteRowCollectionItemViewModels.First().Model.Quote.CustomerId.GetValueOrDefault();

                // Only the first row valid today for this product and customer, in any currency,
                // is closed by setting its expiry to yesterday. This context tracks that change,
                // and it is written only by the SaveChanges inside Save below.
                var oldSalesCatalogRow = dbContext.SalesCatalogRows.Where(x => x.ProductId == productId && x.CustomerId == customerId && !x.IsDeleted && DbFunctions.TruncateTime(x.EffectiveDate) <= DateTime.Today && DbFunctions.TruncateTime(x.ExpirationDate) >= DateTime.Today).FirstOrDefault();
                if (oldSalesCatalogRow != null) { oldSalesCatalogRow.ExpirationDate = DateTime.Today.AddDays(-1); }

                using (var salesCatalogRowModel = new SalesCatalogRowModel(new SalesCatalogRow()))
                {
                    // The new row is locked because its descriptions are null, so this setter
                    // looks up the product without copying its texts.
                    salesCatalogRowModel.ProductId = productId;
                    var product = dbContext.Products.Where(x => x.Id == productId).FirstOrDefault();

                    if (quoteRow != null)
                    {
                        var areDescriptionsModified = quoteRow.Description1 != product.Description1 || quoteRow.Description2 != product.Description2 || quoteRow.Description3 != product.Description3;
                        if (areDescriptionsModified)
                        {
                            salesCatalogRowModel.Entity.Description1 = quoteRow.Description1;
                            salesCatalogRowModel.Entity.Description2 = quoteRow.Description2;
                            salesCatalogRowModel.Entity.Description3 = quoteRow.Description3;
                        }
                    }
                    else if (!string.IsNullOrEmpty(product.Description1))
                    {
                        salesCatalogRowModel.Entity.Description1 = null;
                        salesCatalogRowModel.Entity.Description2 = null;
                        salesCatalogRowModel.Entity.Description3 = null;
                    }
                    else
                    {
                        salesCatalogRowModel.Entity.Description1 = product.Code;
                        salesCatalogRowModel.Entity.Description2 = product.Description2;
                        salesCatalogRowModel.Entity.Description3 = product.Description3;
                    }

                    // Setting CustomerId through the property reloads the customer's currency, so
                    // currencyId is set after it and the chosen currency wins.
                    salesCatalogRowModel.CustomerId = customerId;
                    salesCatalogRowModel.CurrencyId = currencyId;
                    salesCatalogRowModel.Entity.EffectiveDate = effectiveDate;
                    salesCatalogRowModel.Entity.ExpirationDate = expirationDate;

                    // The quote rows, sorted by ascending quantity, become the bands in order.
                    var orderedQuoteRowCollectionItemViewModels = quoteRowCollectionItemViewModels.OrderBy(x => x.Model.Entity.Quantity).ToList();

                    var shouldHandleSalesCatalogRowLotsQuantityFromTo = AppSettings.GetValue<bool>("SalesCatalogs.ShouldHandleSalesCatalogRowLotsQuantityFromTo");

                    if (orderedQuoteRowCollectionItemViewModels.Count() > 1)
                    {
                        foreach (var quoteRowCollectionItemViewModel in orderedQuoteRowCollectionItemViewModels)
                        {
                            var salesCatalogRowLot = new SalesCatalogRowLot();
                            var collectionItemIndex = orderedQuoteRowCollectionItemViewModels.IndexOf(quoteRowCollectionItemViewModel);

                            // In upper-limit mode each band ends one below the next quote's
                            // quantity, and the last band is open-ended. Example: quantities 100,
                            // 500 and 1000 priced a, b and c give lots 499 at a, 999 at b and
                            // 999999 at c.
                            if (!shouldHandleSalesCatalogRowLotsQuantityFromTo && collectionItemIndex == orderedQuoteRowCollectionItemViewModels.Count() - 1)
                                salesCatalogRowLot = new SalesCatalogRowLot { Quantity = 999999, Price = quoteRowCollectionItemViewModel.Model.Entity.Price, Estimate = null };

                            if (!shouldHandleSalesCatalogRowLotsQuantityFromTo && collectionItemIndex != orderedQuoteRowCollectionItemViewModels.Count() - 1)
                                salesCatalogRowLot = new SalesCatalogRowLot { Quantity = orderedQuoteRowCollectionItemViewModels.ElementAt(collectionItemIndex + 1).Model.Entity.Quantity - 1, Price = quoteRowCollectionItemViewModel.Model.Entity.Price, Estimate = null };

                            // In lower-limit mode the first band starts at 1 and each other band
                            // starts at its own quote quantity, so the same quotes give 1 at a,
                            // 500 at b and 1000 at c.
                            if (shouldHandleSalesCatalogRowLotsQuantityFromTo && collectionItemIndex == 0)
                                salesCatalogRowLot = new SalesCatalogRowLot { Quantity = 1, Price = quoteRowCollectionItemViewModel.Model.Entity.Price, Estimate = null };

                            if (shouldHandleSalesCatalogRowLotsQuantityFromTo && collectionItemIndex != 0)
                                salesCatalogRowLot = new SalesCatalogRowLot { Quantity = quoteRowCollectionItemViewModel.Model.Entity.Quantity, Price = quoteRowCollectionItemViewModel.Model.Entity.Price, Estimate = null };

                            salesCatalogRowModel.Entity.SalesCatalogRowLots.Add(salesCatalogRowLot);
                        }
                    }
                    else
                    {
                        // A single quote gives one open-ended lot at its price.
                        var salesCatalogRowLot = new SalesCatalogRowLot();

                        if (!shouldHandleSalesCatalogRowLotsQuantityFromTo)
                            salesCatalogRowLot = new SalesCatalogRowLot { Quantity = 999999, Price = orderedQuoteRowCollectionItemViewModels.First().Model.Entity.Price, Estimate = null };

                        if (shouldHandleSalesCatalogRowLotsQuantityFromTo)
                            salesCatalogRowLot = new SalesCatalogRowLot { Quantity = 1, Price = orderedQuoteRowCollectionItemViewModels.First().Model.Entity.Price, Estimate = null };

                        salesCatalogRowModel.Entity.SalesCatalogRowLots.Add(salesCatalogRowLot);
                    }

                    // Save inserts the row and its lots and also writes the expiry of the closed
                    // row; the result is reported through the notification manager rather than the
                    // window.
                    if (salesCatalogRowModel.Save(dbContext) != null)
                    {
                        NotificationAlertManager.Send("", App.Resources.GetByKey("Entities.SalesCatalogRow.Properties.SalesCatalogCreated.Label"), NotificationType.Success, "");
                    }
                    else
                    {
                        NotificationAlertManager.Send("", App.Resources.GetByKey("Entities.SalesCatalogRow.Properties.SalesCatalogNotCreated.Label"), NotificationType.Error, "");
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
