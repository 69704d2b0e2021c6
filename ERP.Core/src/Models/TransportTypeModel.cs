/*
 * Reads, saves, deletes and validates transport type records with the ERP Entity Framework
 * context. GetEntity and GetEntities each open a short-lived context and hand back entities that
 * no context tracks. Save works only inside the context the caller supplies, and Delete either
 * uses the supplied context or creates and disposes one. The Tables metadata row for TransportType
 * is loaded lazily and kept per instance. Validation is lazy too: the nested validator enforces
 * code and description lengths and a single non-deleted default.
 */
using FluentValidation;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class TransportTypeModel : BaseModel<TransportType, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Holds the metadata row after the first Table read; each model instance queries it at
        /// most once while it is found.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The context is disposed before the cached row is used, so lazy loading
                        // is disabled to keep navigation access from reaching a dead context.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        // First throws if the Tables set has no row named "TransportType".
                        _table = (from x in dbContext.Tables
                                  where x.EntityName == nameof(TransportType)
                                  select x).First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            // Builds a new wrapper on each access; when Table is not a Table, the as-cast passes
            // null.
            get { return new TableModel(Table as Table); }
        }

        /// <summary>
        /// With no arguments this overload wins over the optional-parameter one, so Entity keeps
        /// the base class's default.
        /// </summary>
        public TransportTypeModel()
        { }
        public TransportTypeModel(int transportTypeId, ErpDatabaseContainer dbContext) : base(transportTypeId, dbContext)
        { }

        /// <summary>
        /// A null argument becomes a new TransportType, so the model always wraps an entity.
        /// </summary>
        public TransportTypeModel(TransportType entity = null) : base(entity ?? new TransportType())
        { }

        public override TransportType Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added as new; an attached one is just saved, which avoids
            // adding it twice.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.TransportTypes.Add(Entity);

            var modified = dbContext.SaveChanges();
            // Returns the entity only when SaveChanges counts exactly one row; with 0 or several
            // rows the result is null.
            return modified == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Marks whether this method owns the context, so only a context created here is
            // disposed.
            bool disposeContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws InvalidOperationException when the id is not found, so a missing id
            // never yields false.
            var cars = (from x in dbContext.TransportTypes where x.Id == id select x).First();
            dbContext.TransportTypes.Remove(cars);

            var modified = dbContext.SaveChanges();
            if (disposeContext) dbContext.Dispose();

            // True only for exactly one removed row.
            return modified == 1 ? true : false;
        }

        public override TransportType GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TransportType> query = dbContext.TransportTypes;

                if (defaultIncludes != null)
                {
                    foreach (var navigationPropertyPath in defaultIncludes)
                        query = query.Include(navigationPropertyPath);
                }

                // Include paths are applied before the filter; AsNoTracking leaves the result
                // detached, and FirstOrDefault gives null for an unknown id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<TransportType> GetEntities(Expression<Func<TransportType, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TransportType> query = dbContext.TransportTypes;

                if (defaultIncludes != null)
                {
                    foreach (var navigationPropertyPath in defaultIncludes)
                        query = query.Include(navigationPropertyPath);
                }

                // The list is built before the using block disposes the context, so callers get
                // loaded entities rather than a query bound to a closed context.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // Created on the first call only, then kept in Validator.
            if (Validator == null)
                Validator = new TransportTypeValidator();

            return base.Validate();
        }

        public class TransportTypeValidator : AbstractValidator<BaseModel<TransportType, IGenericTable<ITableField>>>
        {
            public TransportTypeValidator()
            {
                // Code is required and limited to 5 characters, and Description to 40; each label
                // comes from resources.
                RuleFor(transportTypeModel => transportTypeModel.Entity.Code).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
                RuleFor(transportTypeModel => transportTypeModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
                RuleFor(transportTypeModel => transportTypeModel).Custom((transportTypeModel, context) =>
                {
                    // Non-default records skip the database lookup.
                    if (transportTypeModel.Entity.IsDefault)
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Searches for another default that is not deleted, excluding this Id.
                            // For example, saving Id 2 as default while Id 5 is a non-deleted
                            // default fails; if Id 5 is deleted it passes.
                            var otherTransportTypeDefaults = (from x in dbContext.TransportTypes where x.IsDeleted == false && x.IsDefault == true && x.Id != transportTypeModel.Entity.Id select x).FirstOrDefault();

                            if (otherTransportTypeDefaults != null)
                                context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.TransportTypes.DefaultTransportTypeAlreadyExists"));
                        }
                    }
                });
            }
        }
    }
}
