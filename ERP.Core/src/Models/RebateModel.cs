/*
 * Loads, saves, deletes and copies customer rebates through Entity Framework contexts. GetEntity,
 * GetEntities and Table open their own short-lived context on the selected connection string and
 * return data detached from it. Save and Duplicate work in a context the caller supplies, and
 * Delete uses the caller's context or opens and disposes its own. Duplicate returns a copy of the
 * rebate and its children with ids reset; if that copy is placed in Entity, Save adds it because
 * it is detached. Validate attaches RebateValidator when no validator is set, and its rules check
 * that the customer and both dates are present.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Properties;

namespace ERP.Core.Models
{
    /// <summary>
    /// Customer rebate with rows, transaction types, product groups and categories as children.
    /// </summary>
    public class RebateModel : BaseModel<Rebate, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata for rebates, loaded on the first read of Table and then kept for
        /// this model instance.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // First throws when no table row has EntityName "Rebate". Once a row is found,
                // later reads return the cached value without querying.
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, navigation properties of the cached table are not
                        // loaded through this context, which is disposed when the using block
                        // ends.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "Rebate").First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// A fresh list on each access, so callers may change it without affecting others.
        /// </summary>
        public static List<string> DefaultIncludes => new List<string>()
        {
            "RebateRows",
            "RebateTransactionTypes",
            "RebateProductGroups",
            "RebateProductCategories"
        };

        public RebateModel() : base() { }
        public RebateModel(int rebateId, ErpDatabaseContainer dbContext) : base(rebateId, dbContext) { }
        public RebateModel(int rebateId, ErpDatabaseContainer dbContext, List<string> includes) : base(rebateId, dbContext, includes) { }
        /// <summary>
        /// A null argument is replaced by a new Rebate, so this constructor never leaves Entity
        /// null.
        /// </summary>
        public RebateModel(Rebate entity = null) : base(entity ?? new Rebate()) { }

        /// <summary>
        /// Each name in defaultIncludes is applied as an Include path. Null loads the rebate
        /// without children. The result is null when no rebate has the id.
        /// </summary>
        public override Rebate GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entity = dbContext.Rebates.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entity = entity.Include(include);
                    }
                }

                return (entity.Where(x => x.Id == id).AsNoTracking().FirstOrDefault());
            }
        }

        public override IEnumerable<Rebate> GetEntities(Expression<Func<Rebate, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entities = dbContext.Rebates.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }

                // ToList runs the query while the context is still open. An unenumerated query
                // returned from here would fail once the using block disposes the context.
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Only a detached Entity is added. An entity the context already tracks is saved with
        /// whatever changes the context has recorded. Returns Entity when at least one row was
        /// written and null otherwise; for example, a tracked rebate with no changes returns null.
        /// </summary>
        public override Rebate Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry<Rebate>(Entity).State == EntityState.Detached)
            {
                dbContext.Rebates.Add(Entity);
            }

            // SaveChanges also writes any other pending changes in dbContext, so the count can
            // include rows unrelated to this rebate.
            var numberOfImpactedLines = dbContext.SaveChanges();

            if (numberOfImpactedLines > 0)
                return Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Passes only the id, so the rebate is reloaded through dbContext rather than Entity
            // being removed directly.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Removes every child collection before the rebate itself so the parent is not deleted
        /// while children still reference it.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method created the context, so a context passed in by the
            // caller is left open.
            var disposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when no rebate has the id. The four child collections are included so
            // that the loops below can remove them.
            var entity = dbContext.Rebates.Include("RebateRows").Include("RebateTransactionTypes").Include("RebateProductGroups").Include("RebateProductCategories")
                .Where(x => x.Id == id).First();

            // ToList takes a snapshot because removing from the context also changes the
            // navigation collection being looped.
            foreach (var rebateRow in entity.RebateRows.ToList())
            {
                dbContext.RebateRows.Remove(rebateRow);
            }

            foreach (var rebateTransactionType in entity.RebateTransactionTypes.ToList())
            {
                dbContext.RebateTransactionTypes.Remove(rebateTransactionType);
            }

            foreach (var rebateProductGroup in entity.RebateProductGroups.ToList())
            {
                dbContext.RebateProductGroups.Remove(rebateProductGroup);
            }

            foreach (var rebateProductCategory in entity.RebateProductCategories.ToList())
            {
                dbContext.RebateProductCategories.Remove(rebateProductCategory);
            }

            dbContext.Rebates.Remove(entity);

            var numberOfImpactedLines = dbContext.SaveChanges();

            if (disposeContext)
                dbContext.Dispose();

            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (numberOfImpactedLines > 0)
                return true;

            return false;
        }

        public override Rebate Duplicate(ErpDatabaseContainer dbContext)
        {
            // Only the id is used, so the copy reflects the stored rebate, not unsaved changes in
            // Entity.
            return this.Duplicate(Entity.Id, dbContext);
        }

        public override Rebate Duplicate(Rebate entity, ErpDatabaseContainer dbContext)
        {
            // The rest of the passed entity is ignored, and the copy is read from the database by
            // its id.
            return this.Duplicate(entity.Id, dbContext);
        }

        /// <summary>
        /// Builds an unsaved copy: loaded untracked, with every id reset to 0 so saving inserts new
        /// rows instead of updating the source.
        /// </summary>
        public override Rebate Duplicate(int id, ErpDatabaseContainer dbContext)
        {
            // FirstOrDefault gives null for an unknown id, and the next line then throws.
            var _entity = dbContext.Rebates.Include("RebateTransactionTypes").Include("RebateProductGroups").Include("RebateRows").Include("RebateProductCategories")
                .Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            // The parent id is cleared before the child loops, so each child's RebateId is set to
            // this 0.
            _entity.Id = 0;
            foreach (var rebateTransactionType in _entity.RebateTransactionTypes)
            {
                rebateTransactionType.Id = 0;
                // RebateId becomes 0 here; the real parent key is set on save through the
                // navigation relationship.
                rebateTransactionType.RebateId = _entity.Id;
            }
            // Product groups, rows and categories get the same reset as the transaction types.
            foreach (var rebateProductGroup in _entity.RebateProductGroups)
            {
                rebateProductGroup.Id = 0;
                rebateProductGroup.RebateId = _entity.Id;
            }
            foreach (var rebateRow in _entity.RebateRows)
            {
                rebateRow.Id = 0;
                rebateRow.RebateId = _entity.Id;
            }
            foreach (var rebateProductCategory in _entity.RebateProductCategories)
            {
                rebateProductCategory.Id = 0;
                rebateProductCategory.RebateId = _entity.Id;
            }

            // Not saved here; the caller must add it and save it.
            return _entity;
        }

        /// <summary>
        /// A validator assigned earlier is kept. RebateValidator is created only when none is set,
        /// and base.Validate then runs the validator.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new RebateValidator();
            }

            return base.Validate();
        }
    }

    public class RebateValidator : AbstractValidator<BaseModel<Rebate, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// WithName replaces each property name in error messages with its resource label.
        /// </summary>
        public RebateValidator()
        {
            // Only presence is checked; an expiration date before the effective date passes.
            RuleFor(model => model.Entity.CustomerId).NotNull().WithName(Resources.Entities_Default_Properties_Customer_Label);
            RuleFor(model => model.Entity.EffectiveDate).NotNull().WithName(Resources.Entities_SalesCatalog_Properties_EffectiveDate_Label);
            RuleFor(Rebate => Rebate.Entity.ExpirationDate).NotNull().WithName(Resources.Entities_SalesCatalog_Properties_ExpirationDate_Label);
        }
    }
}
