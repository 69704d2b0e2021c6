/*
 * Wraps one SubcontractorWork record with read, save, delete and validation operations over the
 * ERP database, following the same pattern as the other models: reads use their own context and
 * return detached entities, and the metadata Table row is cached per instance. It differs in
 * counting any positive number of changed rows as success, and in loading
 * SubcontractorWorkMachines before deleting, so child rows can be part of both operations.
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
    public class SubcontractorWorkModel : BaseModel<SubcontractorWork, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Returns an empty string when Supplier was not loaded, for example when no "Supplier"
        /// include was used in a no-tracking read.
        /// </summary>
        public string SupplierName => Entity.Supplier != null ? Entity.Supplier.Name1 : "";

        #region Table

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no Tables row is named "SubcontractorWork".
                        _table = dbContext.Tables.Where(x => (x.EntityName == "SubcontractorWork")).First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel => new TableModel(Table as Table);

        #endregion

        public SubcontractorWorkModel() : base() { }
        public SubcontractorWorkModel(int subcontractorWorkId, ErpDatabaseContainer dbContext) : base(subcontractorWorkId, dbContext) { }
        /// <summary>
        /// The includes list is passed to the base loader so that related data comes with the
        /// entity.
        /// </summary>
        public SubcontractorWorkModel(int subcontractorWorkId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(subcontractorWorkId, dbContext, includes) { }
        public SubcontractorWorkModel(SubcontractorWork entity = null) : base(entity ?? new SubcontractorWork()) { }

        public override SubcontractorWork GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entity = dbContext.SubcontractorWorks.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entity = entity.Include(include);
                    }
                }

                // Detached result; null when the id is absent.
                return (entity.Where(x => x.Id == id).AsNoTracking().FirstOrDefault());
            }
        }

        public override IEnumerable<SubcontractorWork> GetEntities(Expression<Func<SubcontractorWork, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entities = dbContext.SubcontractorWorks.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }

                // Materialised with ToList while the context is still open.
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override SubcontractorWork Save(ErpDatabaseContainer dbContext)
        {
            // Detached entities are added, so they are inserted; tracked ones save their recorded
            // changes.
            if (dbContext.Entry<SubcontractorWork>(Entity).State == EntityState.Detached)
            {
                dbContext.SubcontractorWorks.Add(Entity);
            }

            var numberOfImpactedLines = dbContext.SaveChanges();

            // Any positive count means success: child rows saved with it count too.
            if (numberOfImpactedLines > 0)
                return Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // Loading SubcontractorWorkMachines into the same context keeps those children tracked
            // alongside the parent when it is removed, so the saved count can exceed one; a work
            // with two machine rows that are also deleted gives 3.
            var entity = dbContext.SubcontractorWorks.Include("SubcontractorWorkMachines").Where(x => x.Id == id).First();

            dbContext.SubcontractorWorks.Remove(entity);

            var numberOfImpactedLines = dbContext.SaveChanges();

            // The context is disposed only when this method created it.
            if (disposeContext)
                dbContext.Dispose();

            // Any positive count is success, for the same reason as in Save.
            if (numberOfImpactedLines > 0)
                return true;

            return false;
        }

        public override bool Validate()
        {
            // The validator is built once, on first call, and reused after that.
            if (Validator == null)
            {
                Validator = new SubcontractorWorkValidator();
            }

            return base.Validate();
        }
    }
}
