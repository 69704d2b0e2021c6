/*
 * Wraps one transport-area cost header so it can be loaded, saved, deleted and validated through
 * Entity Framework, each header carrying its own volume brackets. The reads open their own
 * short-lived context and return detached entities. These always include the supplier, the area
 * and the brackets. Save and Delete work on a context the caller passes in, and Delete can also
 * open one itself. AreaTransportCostQuantityModels wraps the header's live brackets, which
 * AreaTransportCostQuantityModel then prices.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class AreaTransportCostModel : BaseModel<AreaTransportCost, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Per-instance cache for Table, so the metadata query runs at most once for each model
        /// object.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #region Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The first read opens a context with lazy loading off and takes the first Tables
                // row whose EntityName is "AreaTransportCost". First throws if no such row exists.
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString) { Configuration = { LazyLoadingEnabled = false } })
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(AreaTransportCost)).First();
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every access. The "as" cast hands it null when Table is not a
        /// Table instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// Read from application settings on every access, so a changed setting is seen without
        /// rebuilding the model.
        /// </summary>
        public int PriceDecimalsNumber => AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");

        /// <summary>
        /// Returns a fresh list on each call, so callers may change it without touching later
        /// reads.
        /// </summary>
        public static List<string> DefaultIncludes => new List<string> { nameof(AreaTransportCost.Supplier),
            nameof(AreaTransportCost.TransportArea), nameof(AreaTransportCost.AreaTransportCostQuantities)};

        /// <summary>
        /// Skips soft-deleted brackets and wraps each remaining one.
        /// Entity.AreaTransportCostQuantities must be loaded; GetEntity always includes it.
        /// </summary>
        public List<AreaTransportCostQuantityModel> AreaTransportCostQuantityModels => base.Entity.AreaTransportCostQuantities.Where(x => !x.IsDeleted).ToList().Select(x => new AreaTransportCostQuantityModel(x)).ToList();


        #endregion Properties

        #region Constructors

        public AreaTransportCostModel() : base()
        {
        }

        public AreaTransportCostModel(int areaTransportCostId, ErpDatabaseContainer dbContext) : base(areaTransportCostId, dbContext)
        {
        }

        public AreaTransportCostModel(int areaTransportCostId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(areaTransportCostId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        /// A null argument becomes a new empty AreaTransportCost, so Entity is never null after
        /// this constructor.
        /// </summary>
        public AreaTransportCostModel(AreaTransportCost entity = null) : base(entity ?? new AreaTransportCost())
        {
        }

        #endregion Constructors

        #region Methods

        #region Get

        /// <summary>
        /// Applies the caller's include paths first and then DefaultIncludes. A caller's list can
        /// therefore only add navigations, never remove the default ones.
        /// </summary>
        public override AreaTransportCost GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.AreaTransportCosts.AsQueryable();

                if (defaultIncludes != null)
                    foreach (var defaultInclude in defaultIncludes)
                        query = query.Include(defaultInclude);

                // DefaultIncludes builds a new list on each call, so this check always passes.
                if (DefaultIncludes != null)
                    foreach (var defaultInclude in DefaultIncludes)
                        query = query.Include(defaultInclude);

                // AsNoTracking returns the entity detached from this context, which is disposed on
                // return. A missing id gives null, not an exception.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<AreaTransportCost> GetEntities(Expression<System.Func<AreaTransportCost, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.AreaTransportCosts.AsQueryable();

                if (defaultIncludes != null)
                    foreach (var defaultInclude in defaultIncludes)
                        query = query.Include(defaultInclude);

                if (DefaultIncludes != null)
                    foreach (var defaultInclude in DefaultIncludes)
                        query = query.Include(defaultInclude);

                // ToList runs the query while the context is still open, so enumerating the result
                // later does not touch a disposed context.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        #endregion Get

        public override AreaTransportCost Save(ErpDatabaseContainer dbContext)
        {
            // An entity this context is not tracking is added and so inserted as a new row. A
            // tracked one is written with its tracked changes.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.AreaTransportCosts.Add(Entity);

            // Success means at least one row changed. Saving a header together with new brackets
            // writes several rows.
            if (dbContext.SaveChanges() > 0)
                return Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext) => Delete(Entity.Id, dbContext);

        /// <summary>
        /// Opens and later disposes its own context only when none is passed. A caller's context is
        /// left open for the caller.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var useNewContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                useNewContext = true;
            }

            // Loads the brackets with the header so the context tracks them when the header is
            // removed. First throws if no header has this id.
            var areaTransportCost = dbContext.AreaTransportCosts.Where(x => x.Id == id).Include(nameof(AreaTransportCost.AreaTransportCostQuantities)).First();

            dbContext.AreaTransportCosts.Remove(areaTransportCost);
            // Removing a header together with loaded brackets usually changes more than one row,
            // so any positive count means success.
            var contCode = dbContext.SaveChanges();

            if (useNewContext)
                dbContext.Dispose();

            if (contCode > 0)
                return true;
            else
                return false;
        }

        public override AreaTransportCost Duplicate(ErpDatabaseContainer dbContext) => throw new System.NotImplementedException();

        public override AreaTransportCost Duplicate(int id, ErpDatabaseContainer dbContext = null) => throw new System.NotImplementedException();

        public override AreaTransportCost Duplicate(AreaTransportCost entity, ErpDatabaseContainer dbContext = null) => throw new System.NotImplementedException();

        #region Validate

        /// <summary>
        /// Rules run against the base model type, so any model holding an AreaTransportCost entity
        /// can be checked.
        /// </summary>
        public class AreaTransportCostValidator : AbstractValidator<BaseModel<AreaTransportCost, IGenericTable<ITableField>>>
        {
            public AreaTransportCostValidator()
            {
                // Zero counts as "not chosen", so a new header must name a transport area before
                // it passes.
                RuleFor(areaTransportCostModel => areaTransportCostModel.Entity.TransportAreaId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"));
                RuleFor(areaTransportCostModel => areaTransportCostModel.Entity.SupplierId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"));
            }
        }

        /// <summary>
        /// Creates the validator only on the first call, then uses the base validation with it.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
                Validator = new AreaTransportCostValidator();

            return base.Validate();
        }

        #endregion Validate

        #endregion Methods
    }
}
