/*
 * Reads, writes, deletes and validates pre-assembly catalog rows of the stereo definition, with an
 * area value checked per square metre. Reads use their own short-lived context and return
 * untracked entities. Save commits through the context it receives, and the id-based Delete
 * commits through the context it receives or creates. Table caches its metadata row once, while
 * Type looks up the type's display text on every read.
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
    public class StereoDefinitionPreAssemblyCatalogModel : BaseModel<StereoDefinitionPreAssemblyCatalog, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Holds the metadata row after the first Table read; null until then.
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
                        // Lazy loading is off so the cached row never tries to load navigation
                        // properties after its context is disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no Tables row has this entity's name.
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(StereoDefinitionPreAssemblyCatalog)).First();
                    }
                }

                return _table;
            }
        }

        public string Type
        {
            get
            {
                // The lookup runs only when IsNullOrZero reports false for TypeId; otherwise the
                // empty string is returned with no query.
                if (!((int?)Entity.TypeId).IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        ComboBoxItem comboBoxItem = dbContext.ComboBoxItems.Where(x => x.Id == Entity.TypeId).FirstOrDefault();
                        // A found item's resource key becomes display text; no match falls through
                        // to the empty string.
                        if (comboBoxItem != null) return App.Resources.GetByKey(comboBoxItem.NameResourceKey);
                    }
                }

                return string.Empty;
            }
        }

        public StereoDefinitionPreAssemblyCatalogModel() : base()
        {
        }

        public StereoDefinitionPreAssemblyCatalogModel(int StereoDefinitionPreAssemblyCatalogId, ErpDatabaseContainer dbContext) : base(StereoDefinitionPreAssemblyCatalogId, dbContext)
        {
        }

        public StereoDefinitionPreAssemblyCatalogModel(int StereoDefinitionPreAssemblyCatalogId, ErpDatabaseContainer dbContext, List<string> includes) : base(StereoDefinitionPreAssemblyCatalogId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null or omitted argument wraps a newly constructed entity, so Entity is never null
        /// from this constructor.
        /// </summary>
        public StereoDefinitionPreAssemblyCatalogModel(StereoDefinitionPreAssemblyCatalog entity = null) : base(entity ?? new StereoDefinitionPreAssemblyCatalog())
        {
        }

        public override StereoDefinitionPreAssemblyCatalog GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<StereoDefinitionPreAssemblyCatalog> queryable = dbContext.StereoDefinitionPreAssemblyCatalogs;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        queryable = queryable.Include(include);
                    }
                }

                // FirstOrDefault yields null when no row has this id, and AsNoTracking leaves the
                // result attached to no context.
                return queryable.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<StereoDefinitionPreAssemblyCatalog> GetEntities(Expression<Func<StereoDefinitionPreAssemblyCatalog, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<StereoDefinitionPreAssemblyCatalog> queryable = dbContext.StereoDefinitionPreAssemblyCatalogs;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        queryable = queryable.Include(include);
                    }
                }

                // ToList materializes the rows while the context is still open; enumerating a bare
                // queryable after disposal would fail.
                return queryable.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override StereoDefinitionPreAssemblyCatalog Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached Entity is added here; an entity the context already tracks is saved
            // in whatever state it holds.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.StereoDefinitionPreAssemblyCatalogs.Add(Entity);
            }

            int affected = dbContext.SaveChanges();
            // Entity is returned only when SaveChanges wrote exactly one entry; 0 (nothing
            // changed) or 2 (a related row saved too) gives null.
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
            // The flag marks a context created here, which this method disposes; a context passed
            // in stays open for the caller.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                dbContextIsNotNull = true;
            }

            // First throws when no row has this id, so a missing record raises instead of
            // returning false.
            StereoDefinitionPreAssemblyCatalog stereoDefinitionPreAssemblyCatalogToRemove = dbContext.StereoDefinitionPreAssemblyCatalogs.Where(x => x.Id == id).First();

            dbContext.StereoDefinitionPreAssemblyCatalogs.Remove(stereoDefinitionPreAssemblyCatalogToRemove);
            int affected = dbContext.SaveChanges();
            if (dbContextIsNotNull) dbContext.Dispose();

            // True only when exactly one row was removed.
            if (affected == 1) return true; else return false;
        }

        public override bool Validate()
        {
            // The validator is built on the first call only, keeping any one set earlier.
            if (Validator == null)
                Validator = new StereoDefinitionPreAssemblyCatalogValidator();
            return base.Validate();
        }
    }

    public class StereoDefinitionPreAssemblyCatalogValidator : AbstractValidator<BaseModel<StereoDefinitionPreAssemblyCatalog, IGenericTable<ITableField>>>
    {
        public StereoDefinitionPreAssemblyCatalogValidator() : base()
        {
            // TypeId must be present and not 0; the localized label names the field in messages.
            RuleFor(model => model.Entity.TypeId)
                .NotNull()
                    .NotEqual(0)
                        .WithName(Properties.Resources.StereoDefinition_StereoDefinitionPreAssemblyType_Label);

            // ScalePrecision(7, 17) permits 7 decimal places within 17 digits, so 10 digits before
            // the point: 9999999999.9999999 passes, 1.00000001 fails on scale.
            RuleFor(model => model.Entity.ValuePerM2)
                .NotNull()
                    .ScalePrecision(7, 17)
                        .WithName(Properties.Resources.Entities_FluteTransportCost_Properties_CostPerM2_Label);
        }
    }
}
