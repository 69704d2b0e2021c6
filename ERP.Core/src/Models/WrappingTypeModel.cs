/*
 * Wraps a WrappingType entity so it can be loaded, saved, deleted and validated, and defines the
 * validator that checks its code fields and description. The read methods open and dispose their
 * own context and return untracked entities. Save works in a caller's context, and Delete uses the
 * caller's context or one it creates and disposes. The table metadata row is fetched once and
 * cached. Validate attaches WrappingTypeValidator on its first call.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class WrappingTypeModel : BaseModel<WrappingType, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row; it stays null until Table first runs.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table != null) return _table;
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading is off so the cached row does not try to load related data once
                    // this context is disposed. First throws if no row has this entity name.
                    context.Configuration.LazyLoadingEnabled = false;
                    _table = context.Tables.Where(x => x.EntityName == nameof(WrappingType)).First();
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            // A new TableModel is built on each read; null is passed when the row is not a Table.
            get { return new TableModel(Table as Table); }
        }
        public WrappingTypeModel() : base() { }
        public WrappingTypeModel(int wrappingTypeId, ErpDatabaseContainer dbContext) : base(wrappingTypeId, dbContext) { }
        public WrappingTypeModel(int wrappingTypeId, ErpDatabaseContainer dbContext, List<string> includes) : base(wrappingTypeId, dbContext, includes) { }
        /// <summary>
        /// Null is replaced with a new WrappingType, so this constructor never hands the base a
        /// null entity.
        /// </summary>
        public WrappingTypeModel(WrappingType entity = null) : base(entity ?? new WrappingType()) { }

        public override WrappingType GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<WrappingType> wrappingtype = context.WrappingTypes;
                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        // Each path is added in turn, so several navigation properties can load in
                        // one query.
                        wrappingtype = wrappingtype.Include(defaultInclude);
                    }
                }
                // Returns an untracked result, or null when no row has the id.
                return wrappingtype.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<WrappingType> GetEntities(System.Linq.Expressions.Expression<Func<WrappingType, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<WrappingType> wrappingtype = context.WrappingTypes;
                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        wrappingtype = wrappingtype.Include(defaultInclude);
                    }
                }
                // ToList materialises the rows while the context is still open.
                return wrappingtype.Where(predicate).AsNoTracking().ToList();
            }
        }

        public override WrappingType Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override WrappingType Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override WrappingType Duplicate(WrappingType entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override WrappingType Save(ErpDatabaseContainer dbContext)
        {
            // Untracked entities are added as new rows; tracked ones are saved with their pending
            // changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.WrappingTypes.Add(Entity);
            }
            // Success means exactly one affected row; for example, saving with no changes gives 0
            // and returns null.
            int resultInt = dbContext.SaveChanges();
            if (resultInt == 1)
            {
                return Entity;
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Set only when the context is created here, so a caller's context is never disposed.
            bool ownDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                ownDbContext = true;
            }
            // First throws if no row has this id.
            var delWrappingType = dbContext.WrappingTypes.Where(x => x.Id == id).First();
            dbContext.WrappingTypes.Remove(delWrappingType);
            int resultInt = dbContext.SaveChanges();
            if (ownDbContext)
            {
                dbContext.Dispose();
            }
            // True only when exactly one row was removed.
            if (resultInt == 1)
            {
                return true;
            }
            return false;
        }

        public override bool Validate()
        {
            if (Validator == null)
            {

                // Created on the first call and reused afterwards.
                Validator = new WrappingTypeValidator();

            }
            return base.Validate();

        }
    }

    /// <summary>
    /// Rules run against the model, so each one reads through its Entity.
    /// </summary>
    internal class WrappingTypeValidator : AbstractValidator<BaseModel<WrappingType, IGenericTable<ITableField>>>
    {
        public WrappingTypeValidator()
        {
            // Code and external code must be non-empty and at most 20 characters, and the
            // description non-empty and at most 40. WithName puts a localised label in the failure
            // messages.
            RuleFor(model => model.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(model => model.Entity.ExternalCode).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(model => model.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
        }
    }
}
