/*
 * Loads, saves, deletes and validates component catalog rows of the stereo definition through
 * Entity Framework, each wrapped in the shared base model. The read methods open and dispose their
 * own context and return untracked entities. Save and the context-taking Delete work in a context
 * the caller passes, so the caller decides what else is committed with them. Table caches its
 * metadata row in _table, while Type queries on every read, and Validate attaches the validator
 * declared at the end before deferring to the base class.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    public class StereoDefinitionComponentCatalogModel : BaseModel<StereoDefinitionComponentCatalog, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row for this entity type; it stays null until Table is first read, then
        /// is kept for the model's lifetime.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off so the row handed out after the context is disposed
                        // never tries to load navigation properties through that dead context.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no Tables row carries this entity's name, so that
                        // metadata row must exist before Table is read.
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(StereoDefinitionComponentCatalog)).First();
                    }
                }

                return _table;
            }
        }

        public string Type
        {
            get
            {
                // The database is queried only when IsNullOrZero reports false for TypeId, so an
                // unset type yields an empty string with no query.
                if (!((int?)Entity.TypeId).IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        ComboBoxItem comboBoxItem = dbContext.ComboBoxItems.Where(x => x.Id == Entity.TypeId).FirstOrDefault();
                        // The item's resource key is turned into display text; a missing item
                        // falls through to the empty string.
                        if (comboBoxItem != null) return App.Resources.GetByKey(comboBoxItem.NameResourceKey);
                    }
                }

                return string.Empty;
            }
        }

        public StereoDefinitionComponentCatalogModel() : base()
        {
        }

        public StereoDefinitionComponentCatalogModel(int StereoDefinitionComponentCatalogId, ErpDatabaseContainer dbContext) : base(StereoDefinitionComponentCatalogId, dbContext)
        {
        }

        public StereoDefinitionComponentCatalogModel(int StereoDefinitionComponentCatalogId, ErpDatabaseContainer dbContext, List<string> includes) : base(StereoDefinitionComponentCatalogId, dbContext, includes)
        {
        }

        /// <summary>
        /// Passing null, or nothing, wraps a newly constructed entity, so this constructor never
        /// leaves Entity null.
        /// </summary>
        public StereoDefinitionComponentCatalogModel(StereoDefinitionComponentCatalog entity = null) : base(entity ?? new StereoDefinitionComponentCatalog())
        {
        }

        public override StereoDefinitionComponentCatalog GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<StereoDefinitionComponentCatalog> queryable = dbContext.StereoDefinitionComponentCatalogs;

                // Each include is a navigation path string applied in turn; null means no eager
                // loading.
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        queryable = queryable.Include(include);
                    }
                }

                // The result is untracked, so saving it relies on Save attaching detached entities
                // that already have an id.
                return queryable.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<StereoDefinitionComponentCatalog> GetEntities(Expression<Func<StereoDefinitionComponentCatalog, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<StereoDefinitionComponentCatalog> queryable = dbContext.StereoDefinitionComponentCatalogs;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        queryable = queryable.Include(include);
                    }
                }

                // ToList runs the query before the using block disposes the context; a bare
                // queryable would fail when enumerated afterwards.
                return queryable.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override StereoDefinitionComponentCatalog Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity without an id is added and inserted; a detached one with an id is
            // attached as modified; tracked entities are only updated.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                if (Entity.Id == 0)
                    dbContext.StereoDefinitionComponentCatalogs.Add(Entity);
                else
                    dbContext.Entry(Entity).State = EntityState.Modified;
            }

            int affected = dbContext.SaveChanges();
            // SaveChanges returns the count of written entries, so only a count of exactly 1 gives
            // back Entity: saving with related rows (say 2 entries) or with nothing changed (0)
            // returns null.
            if (affected == 1)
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
            bool dbContextIsNotNull = false;
            // When no context is passed, one is created here and the flag records that this method
            // must dispose it; a caller's context is left open.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                dbContextIsNotNull = true;
            }

            // First throws when no row has this id, so deleting a missing record raises an
            // exception instead of returning false.
            StereoDefinitionComponentCatalog stereoDefinitionComponentCatalogToRemove = dbContext.StereoDefinitionComponentCatalogs.Where(x => x.Id == id).First();

            dbContext.StereoDefinitionComponentCatalogs.Remove(stereoDefinitionComponentCatalogToRemove);
            int affected = dbContext.SaveChanges();
            if (dbContextIsNotNull) dbContext.Dispose();

            // True only when exactly one row was removed.
            if (affected == 1) return true; else return false;
        }

        public override bool Validate()
        {
            // The validator is created on the first call only; one assigned beforehand is kept.
            if (Validator == null)
                Validator = new StereoDefinitionComponentCatalogValidator();
            return base.Validate();
        }
    }

    /// <summary>
    /// Rules are written against the base model type and reach the data through model.Entity.
    /// </summary>
    public class StereoDefinitionComponentCatalogValidator : AbstractValidator<BaseModel<StereoDefinitionComponentCatalog, IGenericTable<ITableField>>>
    {
        public StereoDefinitionComponentCatalogValidator() : base()
        {
            // TypeId must be present and not 0; WithName puts the localized label into the failure
            // message.
            RuleFor(model => model.Entity.TypeId)
                .NotNull()
                    .NotEqual(0)
                        .WithName(Properties.Resources.StereoDefinition_StereoDefinitionComponentType_Label);

            // ScalePrecision(7, 17) allows at most 7 decimal places and 17 digits in all, leaving
            // 10 before the point: 1234567890.1234567 passes, 0.12345678 fails on scale.
            RuleFor(model => model.Entity.ValuePerCm2)
                .NotNull()
                    .ScalePrecision(7, 17)
                        .WithName(Properties.Resources.Entities_FluteTransportCost_Properties_CostPerCm2_Label);
        }
    }
}
