/*
 * Loads, saves, deletes and validates StrappingType records through Entity Framework 6 contexts on
 * the selected connection string. Reads open a short-lived context and return untracked entities,
 * with optional named navigation includes. Save and Delete can take a caller's context so they
 * share its unit of work. Table metadata for the entity is fetched once per instance and cached.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class StrappingTypeModel : BaseModel<StrappingType, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Null until Table is first read; after that, every read returns this same instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public IGenericTable<ITableField> Table
        {
            get
            {
                if (_table is null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, the cached table never tries to load navigation
                        // data through this context once it is disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row has this entity name.
                        _table = dbContext.Tables.Where(x => x.EntityName == "StrappingType").First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // A new TableModel is built on every read, though it wraps the same cached table.
                return new TableModel(Table as Table);
            }
        }

        /// <summary>
        /// A null argument becomes a blank StrappingType, so the base always receives an entity.
        /// </summary>
        public StrappingTypeModel(StrappingType entity = null) : base(entity ?? new StrappingType())
        {

        }

        public StrappingTypeModel(int strappingTypeId, ErpDatabaseContainer dbContext) : base(strappingTypeId, dbContext)
        {

        }

        public override StrappingType GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The cast lets each Include result, itself an IQueryable, be assigned back to the
                // same variable.
                var entities = (IQueryable<StrappingType>)dbContext.StrappingTypes;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        entities = entities.Include(include);

                // The result is detached from the context, and it is null when no row has this id.
                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<StrappingType> GetEntities(Expression<Func<StrappingType, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entities = (IQueryable<StrappingType>)dbContext.StrappingTypes;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        entities = entities.Include(include);

                // ToList runs the query before the context is disposed, because a deferred query
                // would fail once the using block ends.
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override StrappingType Save(ErpDatabaseContainer dbContext)
        {
            int saveResult;

            // A detached entity is new to this context, so it is added and inserted; an entity the
            // context already tracks is saved with its pending changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.StrappingTypes.Add(Entity);

            saveResult = dbContext.SaveChanges();

            // Only a write count of exactly one is success; any other count, such as 0 when
            // nothing changed, returns null.
            if (saveResult == 1)
                return Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var localContext = false;
            var deleteResult = 0;

            // Without a caller's context, one is created here and disposed after saving.
            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                localContext = true;
            }

            // First throws when the id is absent, so a missing row raises an exception rather than
            // returning false.
            var entity = dbContext.StrappingTypes.Where(x => x.Id == id).First();
            dbContext.StrappingTypes.Remove(entity);

            deleteResult = dbContext.SaveChanges();

            if (localContext)
                dbContext.Dispose();

            return deleteResult == 1 ? true : false;
        }

        public override bool Validate()
        {
            // The validator is created on the first call and reused on later calls.
            if (Validator is null)
                Validator = new StrappingTypeValidator();

            return base.Validate();
        }

        public override StrappingType Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override StrappingType Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override StrappingType Duplicate(StrappingType entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }
    }

    class StrappingTypeValidator : AbstractValidator<BaseModel<StrappingType, IGenericTable<ITableField>>>
    {
        public StrappingTypeValidator()
        {
            // Labels come from resources, so messages show the localized field name; Code and
            // ExternalCode allow 20 characters, Description 40.
            RuleFor(model => model.Entity.Code).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label")).MaximumLength(20);
            RuleFor(model => model.Entity.ExternalCode).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")).MaximumLength(20);
            RuleFor(model => model.Entity.Description).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label")).MaximumLength(40);
        }
    }
}
