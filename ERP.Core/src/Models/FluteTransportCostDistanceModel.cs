/*
 * Wraps a FluteTransportCostDistance entity with loading, saving, deleting and validation against
 * the ERP database. Reads open a short-lived context from the selected connection string and
 * return detached entities, so a loaded entity is later written by attaching it to the caller's
 * context in Save. Save and Delete report success only when exactly one row changed. Validation
 * checks that distance and cost fit 15 digits with at most 4 after the decimal point.
 */
#nullable disable
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class FluteTransportCostDistanceModel : BaseModel<FluteTransportCostDistance, IGenericTable<ITableField>>
    {
        public FluteTransportCostDistanceModel() { }

        public FluteTransportCostDistanceModel(int FluteTransportCostDistanceId, ErpDatabaseContainer dbContext)
            : base(FluteTransportCostDistanceId, dbContext) { }

        /// <summary>
        /// A null argument is replaced by a new entity, which Save inserts as long as its Id stays
        /// 0.
        /// </summary>
        public FluteTransportCostDistanceModel(FluteTransportCostDistance entity = null)
            : base(entity ?? new FluteTransportCostDistance()) { }

        public override FluteTransportCostDistance GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var queryable = dbContext.FluteTransportCostDistances.AsQueryable();
                // Each name is passed to Include so those related rows load before the context is
                // disposed; a null list loads none.
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        queryable = queryable.Include(include);

                // AsNoTracking means the returned entity is detached; Save attaches it to the
                // caller's context as modified to update it.
                return queryable.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<FluteTransportCostDistance> GetEntities(System.Linq.Expressions.Expression<Func<FluteTransportCostDistance, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var queryable = dbContext.FluteTransportCostDistances.AsQueryable();
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        queryable = queryable.Include(include);

                // ToList runs the query while the context is still open; a deferred query would
                // fail once the using block disposes the context.
                return queryable.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override FluteTransportCostDistance Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added when new and attached as modified when it already has an
            // id; one already tracked by this context is saved in its current state.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                if (Entity.Id == 0)
                    dbContext.FluteTransportCostDistances.Add(Entity);
                else
                    dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
            }

            // SaveChanges returns the number of rows written.
            var changes = dbContext.SaveChanges();
            // Anything other than exactly one row, including zero when nothing changed, gives null
            // instead of the entity.
            if (changes == 1)
                return Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the entity's Id, reloading the row in the given context rather than
            // removing Entity itself.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool disposeContext = false;

            // Without a caller context a temporary one is opened here and disposed after saving; a
            // supplied context is left open for its owner.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when no row has this id, so a missing record ends in an exception
            // rather than false.
            var entity = dbContext.FluteTransportCostDistances.Where(x => x.Id == id).First();
            dbContext.FluteTransportCostDistances.Remove(entity);

            var changes = dbContext.SaveChanges();

            if (disposeContext)
                dbContext.Dispose();

            if (changes == 1)
                return true;

            return false;
        }

        public override FluteTransportCostDistance Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override FluteTransportCostDistance Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override FluteTransportCostDistance Duplicate(FluteTransportCostDistance entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override bool Validate()
        {
            // The validator is created only on first use; one already assigned is kept.
            Validator ??= new FluteTransportCostDistanceValidator();

            return base.Validate();
        }

        public class FluteTransportCostDistanceValidator : AbstractValidator<BaseModel<FluteTransportCostDistance, IGenericTable<ITableField>>>
        {
            public FluteTransportCostDistanceValidator()
            {
                // ScalePrecision(4, 15) allows at most 15 digits with at most 4 after the point,
                // so 12345678901.2345 passes and 1.23456 fails; the resource label names the field
                // in error messages.
                RuleFor(FluteTransportCostDistanceModel => FluteTransportCostDistanceModel.Entity.Distance).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Distance.Label"));
                RuleFor(FluteTransportCostDistanceModel => FluteTransportCostDistanceModel.Entity.Cost).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.TransportCost.Properties.Cost.Label"));
            }
        }
    }
}
