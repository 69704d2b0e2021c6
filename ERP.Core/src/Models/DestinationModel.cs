/*
 * Wraps a Destination entity for adding, editing and deleting destinations. Every query opens its
 * own database context from the selected connection string and disposes it before returning, so
 * loaded entities are detached, no-tracking copies. The linked customer is looked up through the
 * CustomersDestinations link table each time it is asked for. Validation assigns a
 * DestinationValidator on first use and then defers to the base model.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model relativo all'entity <see cref="Destination"/> per la gestione dell'aggiunta, la modifica e la cancellaizone delle destinazioni
    /// </summary>
    public class DestinationModel : BaseModel<ERP.Database.Destination, IGenericTable<ITableField>>
    {
        #region Properties

        /// <summary>
        /// Each part is trimmed, and parts that are null or empty after trimming are dropped: Code
        /// " D01 " with Name1 "Porto" gives "D01 - Porto", and with Name1 null gives just "D01".
        /// </summary>
        public string FullName => string.Join(" - ", new[] { Entity.Code?.Trim(), Entity.Name1?.Trim() }.Where(component => component != null && component != ""));

        public ERP.Database.Customer Customer
        {
            get
            {
                // Each read of this property opens and disposes a new context, so reading it
                // repeatedly queries the database every time.
                using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Deleted links are skipped, and the result is null when no live link exists.
                    // With several live links, the first row returned wins, because the query sets
                    // no ordering.
                    return dbContext.CustomersDestinations.Where(x => x.DestinationId == Entity.Id && !x.IsDeleted).Select(x => x.Customer).FirstOrDefault();
                }
            }
        }

        #endregion

        #region Constructor

        public DestinationModel() { }

        /// <summary>
        /// Recupera l'oggetto a partire dall'id
        /// </summary>
        /// <param name="destinationId">Id destinazione</param>
        public DestinationModel(int destinationId, ERP.Database.ErpDatabaseContainer dbContext) : base(destinationId, dbContext) { }

        public DestinationModel(int destinationId, ERP.Database.ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(destinationId, dbContext, defaultIncludes) { }

        /// <summary>
        /// A null argument is replaced by a new Destination, so this constructor never leaves
        /// Entity null.
        /// </summary>
        public DestinationModel(ERP.Database.Destination entity = null) : base(entity is null ? new Destination() : entity) { }

        #endregion

        #region Methods

        public override ERP.Database.Destination GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ERP.Database.Destination> destinations = dbContext.Destinations;

                // A null include list means no navigation properties are loaded. Each path is
                // added before the filter is applied.
                if (defaultIncludes is object)
                {
                    foreach (string item in defaultIncludes)
                        destinations = destinations.Include(item);
                }

                // Returns null when no destination has this id.
                return destinations.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<ERP.Database.Destination> GetEntities(System.Linq.Expressions.Expression<Func<ERP.Database.Destination, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ERP.Database.Destination> destinations = dbContext.Destinations;

                if (defaultIncludes is object)
                {
                    foreach (string item in defaultIncludes)
                        destinations = destinations.Include(item);
                }

                // ToList runs the query before the using block disposes the context. A deferred
                // query would fail once it was enumerated after that point.
                return destinations.Where(predicate).AsNoTracking().ToList();
            }
        }

        public static int GetCustomerId(int? destinationId)
        {
            // A null id returns 0 without touching the database, and 0 is also the result when no
            // link is found.
            if (destinationId == null)
                return 0;

            using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Unlike the Customer property, this query does not filter on IsDeleted, so a
                // deleted link can still supply the id.
                return dbContext.CustomersDestinations.Where(x => x.DestinationId == destinationId).AsNoTracking()?.FirstOrDefault()?.CustomerId ?? 0;
            }
        }

        /// <summary>
        /// Inizializza il validatore per questa classe
        /// </summary>
        public override bool Validate()
        {
            // The validator is created only when none is already set, so one assigned beforehand
            // is kept.
            Validator ??= new DestinationValidator();

            return base.Validate();
        }

        #endregion
    }
}
