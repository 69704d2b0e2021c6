/*
 * Wraps one customer-to-destination link entity for display and editing. Most computed properties
 * open a new ErpDatabaseContainer on the selected connection string, run one query and dispose it,
 * so each read sees current database rows. Table, CustomersNames and DestinationModel instead
 * cache their first result in fields for the life of the instance. The transport area comes from
 * the destination and falls back to the customer's when the destination has none. SetCode needs
 * Entity.Destination loaded, and Validate installs CustomerDestinationValidator before handing off
 * to the base validation.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.DynaSync;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using FluentValidation.Results;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    /// <summary>
    /// The view model of the <see cref="CustomerDestination"/> class.
    /// </summary>
    /// <seealso cref="BaseModel{CustomerDestination, IGenericTable{ITableField}}" />
    public class CustomerDestinationModel : BaseModel<CustomerDestination, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Filled on the first read of Table and never reset, so later reads reuse the same table
        /// metadata.
        /// </summary>
        private IGenericTable<ITableField> _table;
        private bool _isChecked;
        /// <summary>
        /// Filled on the first read of CustomersNames and never refreshed, even if
        /// Entity.DestinationId changes afterwards.
        /// </summary>
        private List<string> _customersNames;
        /// <summary>
        /// Built from Entity.Destination on first read; if Entity.Destination is later replaced,
        /// this still wraps the earlier object.
        /// </summary>
        private DestinationModel _destinationModel;
        public TransportArea TransportArea
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Selecting the navigation returns only the area; FirstOrDefault gives null
                    // when the destination row is missing or has no area.
                    return dbContext.Destinations.Where(x => x.Id == Entity.DestinationId).Include("TransportArea").Select(x => x.TransportArea).FirstOrDefault();
                }
            }
        }
        public TransportArea CustomerTransportArea
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Same lookup keyed on Entity.CustomerId, giving the customer's own area or
                    // null.
                    return dbContext.Customers.Where(x => x.Id == Entity.CustomerId).Include("TransportArea").Select(x => x.TransportArea).FirstOrDefault();
                }
            }
        }
        public TransportArea ParsedTransportArea
        {
            get
            {
                // Each use of TransportArea runs its query again, so a destination with an area
                // costs two queries and one without costs a destination query plus a customer
                // query.
                if (TransportArea == null)
                {
                    return CustomerTransportArea;
                }
                else
                {
                    return TransportArea;
                }
            }
        }
        /// <summary>
        /// Entity.Destination must be non-null, since both checks below dereference it.
        /// </summary>
        public void SetCode()
        {
            // An empty code and the literal placeholder are both treated as "no code yet"; any
            // other existing code is kept unchanged.
            if (string.IsNullOrEmpty(Entity.Destination.Code) || Entity.Destination.Code == "######")
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Resolves the id of the table named "Destinations"; when no such row exists
                    // the projected int defaults to 0 and that id is passed to the counter lookup.
                    var tableId = dbContext.Tables.Include(x => x.TableFields)
                                                  .Where(x => x.Name == "Destinations")
                                                  .Select(x => x.Id)
                                                  .FirstOrDefault();
                    CounterModel counter = CountersViewModel.GetCounter(tableId, dbContext);

                    var code = counter.GetNextAvailableCode();
                    Entity.Destination.Code = code;
                    // Saves the changes tracked by this context, the same one handed to
                    // GetCounter, before the counter is synced, so the sync reads the saved state.
                    dbContext.SaveChanges();
                    DynaSyncUtils.SyncCounter(counter.CounterTable, counter.Entity.Id);
                }
            }

            // Runs after the code step, so a newly generated code is also copied into
            // ExternalCode; an existing ExternalCode is never overwritten.
            if (string.IsNullOrEmpty(Entity.Destination.ExternalCode))
            {
                Entity.Destination.ExternalCode = Entity.Destination.Code;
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
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws InvalidOperationException when no table has EntityName
                        // "CustomerDestination"; lazy loading is off because the result outlives
                        // the disposed context.
                        _table = dbContext.Tables.Where(x => x.EntityName == "CustomerDestination").First();
                    }
                }

                return _table;
            }
        }
        /// <summary>
        /// Creates a new TableModel on every read; the as-cast passes null when Table is not a
        /// Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                // Raises the change notification on every assignment, even when the value is
                // unchanged.
                NotifyPropertyChanged();
            }
        }
        public List<string> CustomersNames
        {
            get
            {
                if (_customersNames == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lists every non-deleted link to the same destination, including this one
                        // once saved. The anonymous projection runs in SQL and the string is built
                        // in memory, e.g. code "C001" and name "Alpha" give "C001 - Alpha".
                        _customersNames = dbContext.CustomersDestinations.Where(x => x.DestinationId == Entity.DestinationId).Where(x => !x.IsDeleted)
                                                       .Select(x => new { x.Id, x.Customer.Code, x.Customer.Name1 }).ToList()
                                                       .Select(x => $"{x.Code} - {x.Name1}").ToList();
                        if (Entity.IsNew)
                        {
                            // An unsaved link is not yet in the database, so a blank entry stands
                            // in for its own customer.
                            _customersNames.Add("");
                        }
                    }
                }

                return _customersNames;
            }
        }
        public string FullName
        {
            get
            {
                if (!MathExtensions.IsNullOrZero(Entity.DestinationId))
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Loads the destination with its city and province untracked so the
                        // navigations stay usable after the context is disposed.
                        var destination = dbContext.Destinations.Include("City")
                                                   .Include("City.Province")
                                                   .AsNoTracking().Where(x => x.Id == Entity.DestinationId).FirstOrDefault();
                        if (destination != null)
                        {
                            // Name1 comes from the database but the address from the in-memory
                            // Entity.Destination, so unsaved address edits appear; e.g. "Depot -
                            // Main St 1, Springfield (SP)", or "Springfield ()" when the province
                            // is missing.
                            var fullname = destination.Name1 + " - " + Entity.Destination.Address;
                            if (destination.City != null)
                            {
                                fullname += $", {destination.City.Name} ({ destination.City.Province?.Code})";
                            }
                            return fullname;
                        }
                    }
                }

                // Returned when DestinationId is null or zero, or when no destination row matches
                // it.
                return string.Empty;
            }
        }
        public string City
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Uses the in-memory CityId, so a city chosen but not yet saved is looked up;
                    // null when no city matches.
                    var city = dbContext.Cities.Where(x => x.Id == Entity.Destination.CityId).FirstOrDefault();
                    return city?.Name;
                }
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerDestinationModel"/> class.
        /// </summary>
        public CustomerDestinationModel() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerDestinationModel"/> class.
        /// </summary>
        public CustomerDestinationModel(CustomerDestination entity = null) : base(entity ?? new CustomerDestination())
        {
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Reads only already-loaded navigations and runs no query; an empty string results
            // when the destination or its city is not loaded.
            if (Entity.Destination != null && Entity.Destination.City != null)
            {
                return Entity.Destination.City.Name + ": " + Entity.Destination.Address;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets an entity by id.
        /// </summary>
        /// <param name="id">The entity identifier.</param>
        /// <param name="defaultIncludes">The default includes by default will check for IsDeleted also if you want also other includes you have to declare the dbSet.Include() for this inheritance</param>
        /// <returns>
        /// The entity
        /// </returns>
        public override CustomerDestination GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Each include path is applied in the given order before filtering; with no
                // includes only the link row itself is loaded.
                var entities = dbContext.CustomersDestinations as IQueryable<CustomerDestination>;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }

                // Untracked, so edits to the returned entity are not saved by this context; null
                // when no row has the id.
                return entities.Where(x => x.Id == id)
                               .AsNoTracking()
                               .FirstOrDefault();
            }
        }

        /// <summary>
        /// Get all entities that match with the predicate.
        /// </summary>
        /// <param name="predicate">The predicate for the entities.</param>
        /// <param name="defaultIncludes">The default includes by default will check for IsDeleted also if you want also other includes you have to declare the dbSet.Include() for this inheritance</param>
        /// <returns>
        /// A IEnumerable CustomerDestination
        /// </returns>
        public override IEnumerable<CustomerDestination> GetEntities(Expression<System.Func<CustomerDestination, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entities = dbContext.CustomersDestinations as IQueryable<CustomerDestination>;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }

                // ToList materializes inside the using block, because a deferred query would fail
                // once the context is disposed.
                return entities.Where(predicate)
                               .AsNoTracking()
                               .ToList()
                               .AsEnumerable();
            }
        }
        public DestinationModel DestinationModel
        {
            get
            {
                if (_destinationModel == null)
                {
                    _destinationModel = new DestinationModel(Entity.Destination);
                }

                return _destinationModel;
            }
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the element is valid; otherwise, <c>false</c>.
        /// </returns>
        public override bool Validate()
        {
            // The validator is created once and reused by later calls.
            if (Validator == null)
            {
                Validator = new CustomerDestinationValidator();
            }
            return base.Validate();
        }
    }
}
