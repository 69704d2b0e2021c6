/*
 * Wraps a CarrierLocation entity so it can be loaded, saved, deleted and validated through the
 * shared BaseModel contract. The table metadata, single-entity and list reads each open their own
 * short-lived ErpDatabaseContainer on the selected connection string and dispose it before
 * returning. Save and the entity-based Delete instead work on a context the caller supplies.
 * Validate installs the nested validator on first use and then defers to the base class, which
 * checks that code, description and sequence are filled in.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class CarrierLocationModel : BaseModel<CarrierLocation, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row for this entity type, filled on the first read of Table and kept for
        /// the life of this model instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read queries the database; later reads return the cached row, so
                // metadata changes made afterwards are not seen by this instance.
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed right after the
                        // query, so navigation properties on the row could not be loaded later
                        // anyway.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws when no metadata row has this entity name, so Table
                        // requires that row to exist.
                        _table = dbContext.Tables.Where(x => x.EntityName == "CarrierLocation").First();
                    }
                }
                return _table;
            }
        }

        public CarrierLocationModel() : base() { }
        public CarrierLocationModel(int carrierLocationId, ErpDatabaseContainer dbContext) : base(carrierLocationId, dbContext) { }
        public CarrierLocationModel(int carrierLocationId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(carrierLocationId, dbContext, defaultIncludes) { }
        public CarrierLocationModel(CarrierLocation entity = null) : base(entity ?? new CarrierLocation()) { }

        public override CarrierLocation Save(ErpDatabaseContainer dbContext)
        {
            // A Detached entity is one this context does not know yet, so it is added as new; an
            // entity the context already tracks is written through its change tracking instead.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.CarrierLocations.Add(Entity);
            }

            var nChanges = dbContext.SaveChanges();
            // The entity is returned only when exactly one row was written; 0 changes (nothing
            // modified) or 2 (a related row also changed) both yield null.
            if (nChanges == 1)
            {
                return Entity;
            }
            return null;
        }
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the wrapped entity's Id, reusing the caller's context.
            return Delete(Entity.Id, dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether the context was created here, so that only a context this method
            // owns gets disposed and a caller's context stays open.
            bool createdContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                createdContext = true;
            }

            // First throws InvalidOperationException when no row has this id, so deleting an id
            // that does not exist fails instead of returning false.
            var carrierLocation = dbContext.CarrierLocations.Where(x => x.Id == id).First();

            dbContext.CarrierLocations.Remove(carrierLocation);
            var nChanges = dbContext.SaveChanges();

            if (createdContext)
            {
                dbContext.Dispose();
            }

            // True only when exactly one row was removed.
            if (nChanges == 1)
            {
                return true;
            }
            return false;
        }

        public override CarrierLocation GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Include paths are applied as strings one by one; a null list loads the entity
                // without related data.
                IQueryable<CarrierLocation> list = dbContext.CarrierLocations;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        list = list.Include(include);
                    }
                }
                // AsNoTracking returns a detached copy, and FirstOrDefault gives null when no row
                // has this id.
                return list.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        public override IEnumerable<CarrierLocation> GetEntities(Expression<Func<CarrierLocation, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CarrierLocation> list = dbContext.CarrierLocations;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        list = list.Include(include);
                    }
                }
                // ToList runs the query before the using block disposes the context, so the caller
                // can enumerate the result afterwards.
                return list.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // The validator is created once per model and then reused by every later call.
            if (Validator == null)
            {
                Validator = new CarrierLocationValidator();
            }
            return base.Validate();
        }
        /// <summary>
        /// Typed against the base model so it can be assigned to the Validator property the base
        /// class runs.
        /// </summary>
        public class CarrierLocationValidator : AbstractValidator<BaseModel<CarrierLocation, IGenericTable<ITableField>>>
        {
            public CarrierLocationValidator()
            {
                // NotEmpty rejects null, empty or whitespace-only strings and the type's default
                // value; the display name comes from the localized resources.
                RuleFor(carrierLocationModel => carrierLocationModel.Entity.Code)
                    .NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
                RuleFor(carrierLocationModel => carrierLocationModel.Entity.Description)
                    .NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
                RuleFor(carrierLocationModel => carrierLocationModel.Entity.Sequence)
                    .NotEmpty().WithName(App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatus.Properties.Sequence.Label"));
            }
        }
    }
}
