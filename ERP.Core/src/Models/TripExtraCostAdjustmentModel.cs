/*
 * Loads, saves, soft-deletes and validates trip extra cost adjustments through Entity Framework.
 * Reads open and dispose their own context, apply the caller's include paths and return detached
 * entities. Save uses the caller's context, and Delete uses the caller's context or one it creates
 * and disposes itself. Both succeed only when exactly one row is written. Delete sets IsDeleted
 * instead of removing the row, and neither read method filters on that flag. On first use Validate
 * installs a validator that requires a value and an adjustment id.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using FluentValidation;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class TripExtraCostAdjustmentModel : BaseModel<TripExtraCostAdjustment, IGenericTable<ITableField>>
    {

        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The table row is cached per instance after the first query. First throws if no
                // metadata row has this entity name.
                if (_table == null)
                {
                    using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off so the returned row does not reach for navigation
                        // properties after the context is disposed.
                        erpDatabaseContainer.Configuration.LazyLoadingEnabled = false;

                        _table = erpDatabaseContainer.Tables.Where(x => x.EntityName == "TripExtraCostAdjustment").First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                return new TableModel(Table as Table);
            }
        }

        public TripExtraCostAdjustmentModel()
        {
        }

        public TripExtraCostAdjustmentModel(int TripExtraCostAdjustmentId, ErpDatabaseContainer dbContext) : base(TripExtraCostAdjustmentId, dbContext)
        {
        }

        public TripExtraCostAdjustmentModel(int TripExtraCostAdjustmentId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(TripExtraCostAdjustmentId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        /// Only an explicit null argument reaches this constructor, because a no-argument call
        /// binds to the parameterless one, and that null is replaced by a new entity.
        /// </summary>
        public TripExtraCostAdjustmentModel(TripExtraCostAdjustment entity = null) : base(entity ?? new TripExtraCostAdjustment())
        {
        }

        public override TripExtraCostAdjustment GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TripExtraCostAdjustment> query = dbContext.TripExtraCostAdjustments;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // No tracking detaches the result, and FirstOrDefault gives null for an unknown
                // id. Rows flagged IsDeleted are still returned.
                return query
                        .Where(x => x.Id == id)
                        .AsNoTracking()
                        .FirstOrDefault();
            }
        }

        public override IEnumerable<TripExtraCostAdjustment> GetEntities(System.Linq.Expressions.Expression<Func<TripExtraCostAdjustment, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TripExtraCostAdjustment> query = dbContext.TripExtraCostAdjustments;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // ToList runs the query before disposal. The predicate alone decides whether rows
                // flagged IsDeleted are excluded.
                return query
                        .Where(predicate)
                        .AsNoTracking()
                        .ToList()
                        .AsEnumerable();
            }
        }

        /// <summary>
        /// Same rule as the other models: a new entity is added, and any save count other than one
        /// gives null.
        /// </summary>
        public override TripExtraCostAdjustment Save(ErpDatabaseContainer dbContext)
        {
            // Precondition: an existing entity is saved only if dbContext already tracks it,
            // because entities from GetEntity are loaded without tracking and Entry does not
            // attach them.
            if (dbContext.Entry(Entity).State == EntityState.Added || Entity.IsNew)
                dbContext.TripExtraCostAdjustments.Add(Entity);

            int savedEntities = dbContext.SaveChanges();
            return (savedEntities == 1) ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by id, so the row is fetched again in dbContext instead of Entity being used
            // directly.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool isCalledLocally = false;

            // When no context is supplied, one is created here and disposed after saving. A
            // supplied context is left open for the caller.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isCalledLocally = true;
            }

            // First throws when no row has the id.
            var entityToDelete = dbContext.TripExtraCostAdjustments.Where(x => x.Id == id).First();
            // This is a soft delete: the row stays, and only the flag update is saved.
            entityToDelete.IsDeleted = true;
            int savedEntities = dbContext.SaveChanges();

            if (isCalledLocally)
                dbContext.Dispose();

            return (savedEntities == 1) ? true : false;
        }

        public override bool Validate()
        {
            if (Validator == null)
                Validator = new TripExtraCostAdjustmentValidator();

            return base.Validate();
        }
        public override TripExtraCostAdjustment Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override TripExtraCostAdjustment Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override TripExtraCostAdjustment Duplicate(TripExtraCostAdjustment entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }
    }


    public class TripExtraCostAdjustmentValidator : AbstractValidator<BaseModel<TripExtraCostAdjustment, IGenericTable<ITableField>>>
    {
        public TripExtraCostAdjustmentValidator()
        {
            // NotEmpty rejects null and the type's default value, so a zero Value fails when Value
            // is numeric.
            RuleFor(model => model.Entity.Value).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Value.Label"));
            // AdjustmentId likewise fails at its default value. Its label is read from resources
            // for messages.
            RuleFor(model => model.Entity.AdjustmentId).NotEmpty().WithName(App.Resources.GetByKey("Entities.SalesAgentCommissionAdjustment.Properties.Adjustments.Label"));
        }
    }
}
