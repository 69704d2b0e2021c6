/*
 * Reads, deletes and validates distance records that link a supplier, a customer and a destination
 * in the selected ERP database. Each query opens its own context and returns untracked entities,
 * and GetDistance is a static lookup that works without an instance. Delete can join a caller's
 * context or create and dispose its own. The Supplier and Destination properties query afresh on
 * every read, and validation only requires a supplier.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using FluentValidation;

namespace ERP.Core.Models
{
    public class DistanceModel : BaseModel<Distance, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Navigation paths to pass as includes; a new list is built on each access, so a caller
        /// can change it without affecting others.
        /// </summary>
        public static List<string> DefaultIncludes { get { return new List<string>() { nameof(Supplier), nameof(Customer), nameof(Destination) }; } }

        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row has the Distance entity name, and the
                        // result is cached for later reads.
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(Distance)).First();
                    }

                return _table;
            }
        }
        public TableModel TableModel { get { return new TableModel(Table as Table); } }

        public override IEnumerable<Distance> GetEntities(System.Linq.Expressions.Expression<System.Func<Distance, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The 120-second timeout applies to the list query only.
                context.Database.CommandTimeout = 120;

                IQueryable<Distance> query = context.Distances;

                if (defaultIncludes != null)
                    foreach (string defaultInclude in defaultIncludes)
                        query = query.Include(defaultInclude);

                // The list is built before the context is disposed and is not tracked.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
        public override Distance GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Distance> query = context.Distances;

                if (defaultIncludes != null)
                    foreach (string defaultInclude in defaultIncludes)
                        query = query.Include(defaultInclude);

                // Null when no distance has the id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        #region Constructors
        public DistanceModel() : base() { }
        public DistanceModel(int distanceId, ErpDatabaseContainer dbContext) : base(distanceId, dbContext) { }
        /// <summary>
        /// Same as the previous constructor, but it passes the include list to the base load.
        /// </summary>
        public DistanceModel(int distanceId, ErpDatabaseContainer dbContext, List<string> includes) : base(distanceId, dbContext, includes) { }
        public DistanceModel(Distance entity) : base(entity) { }

        #endregion

        #region Methods
        /// <summary>
        /// Returns the distance in km for the customer and supplier pair, or 0 when no row matches.
        /// A null destinationId drops the destination filter, so for customer 5, supplier 3 and no
        /// destination, any row with those two ids counts. The query has no ordering, so it does
        /// not fix which of several matching rows supplies the value.
        /// </summary>
        public static decimal GetDistance(int customerId, int? destinationId, int supplierId)
        {
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return context.Distances.Where(x => x.CustomerId == customerId
                                                && ((destinationId == null) ? true : x.DestinationId == destinationId)
                                                && x.SupplierId == supplierId).Select(x => x.DistanceKm).FirstOrDefault();
            }
        }

        public override bool Delete(ErpDatabaseContainer dbContext) { return Delete(Entity.Id, dbContext); }
        /// <summary>
        /// Uses the caller's context when one is given, so the delete is saved with it; otherwise
        /// it creates a new context here and disposes it. First throws when the id is absent.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool flagDispose = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                flagDispose = true;
            }

            var entity = dbContext.Distances.Where(x => x.Id == id).First();
            dbContext.Distances.Remove(entity);
            int result = dbContext.SaveChanges();

            if (flagDispose)
                dbContext.Dispose();

            // True only when SaveChanges reports exactly one affected row.
            return result == 1 ? true : false;
        }

        public Supplier Supplier
        {
            get
            {
                // Queried on each read with a non-zero id; a soft-deleted supplier gives null.
                if (!MathExtensions.IsNullOrZero(Entity.SupplierId))
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _supplier = context.Suppliers.Where(x => !x.IsDeleted && x.Id == Entity.SupplierId).FirstOrDefault();

                return _supplier;
            }
        }
        private Supplier _supplier;

        public Destination Destination
        {
            get
            {
                // Same lookup as Supplier, written with the extension-method form of the
                // null-or-zero check.
                if (!Entity.DestinationId.IsNullOrZero())
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _destination = context.Destinations.Where(x => !x.IsDeleted && x.Id == Entity.DestinationId).FirstOrDefault();

                return _destination;
            }
        }
        private Destination _destination;
        #endregion

        #region Validation

        public override bool Validate()
        {
            if (Validator == null)
                Validator = new DistanceValidator();

            return base.Validate();
        }

        #endregion
    }

    class DistanceValidator : AbstractValidator<BaseModel<Distance, IGenericTable<ITableField>>>
    {
        public DistanceValidator()
        {
            // Rejects a missing supplier and the values 0 and -1; customer and destination are not
            // checked.
            RuleFor(distanceModel => distanceModel.Entity.SupplierId).NotNull().NotEqual(0).NotEqual(-1).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));
        }
    }
}
