/*
 * Manages BomProject rows: it caches the matching Table metadata row, gives new projects a counter
 * code and a request date, and provides untracked reads, saving and deleting. Save commits the
 * caller's context and, when any entry was written, sends a DynaConnectivityHelper request naming
 * the saved project. A save that writes nothing returns null. Delete reuses a given context or
 * creates and disposes its own. Validate installs BomProjectValidator the first time it runs.
 */
using DynaConnect;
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
    public class BomProjectModel : BaseModel<BomProject, IGenericTable<ITableField>>
    {
        #region 1. Properties

        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The Table row is read once per model instance and then cached; First throws if
                // no Table has EntityName "BomProject".
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed right after the
                        // query, so the cached row must not try to load its navigations later.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(BomProject)).First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel => new TableModel(Table as Table);
        #endregion 1. Properties

        #region 2. Constructors and destructors
        public BomProjectModel() : base()
        {

        }

        public BomProjectModel(
            int BomProjectId,
            ErpDatabaseContainer dbContext)
            : base(BomProjectId, dbContext)
        {
        }

        public BomProjectModel(
            int BomProjectId,
            ErpDatabaseContainer dbContext,
            List<string> includes)
            : base(BomProjectId, dbContext, includes)
        {
        }

        public BomProjectModel(BomProject entity = null) : base(entity ?? new BomProject())
        {
            if (Entity == null)
                return;

            // A new project takes its code from the non-deleted counter of the "BomProjects"
            // table. When no such counter exists the code is left unchanged, but the request date
            // is still set.
            if (Entity.IsNew)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Counter counter = dbContext.Counters.Where(x => x.Table.Name == "BomProjects" && x.IsDeleted == false).FirstOrDefault();

                    if (counter != null)
                        using (CounterModel counterModel = new CounterModel(counter))
                        {
                            string nextAvailableKey = counterModel.GetNextAvailableCode(null, null);

                            Entity.Code = nextAvailableKey;
                            dbContext.SaveChanges();
                        }
                }

                Entity.RequestDate = DateTime.Now;
            }
        }

        public override BomProject GetEntity(
            int id,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<BomProject> BomProjects = dbContext.BomProjects;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        BomProjects = BomProjects.Include(include);

                // FirstOrDefault returns null for an unknown Id; the entity comes back untracked.
                return BomProjects
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public override IEnumerable<BomProject> GetEntities(
            Expression<Func<BomProject, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<BomProject> BomProjects = dbContext.BomProjects;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        BomProjects = BomProjects.Include(include);

                // ToList materialises the results before the context is disposed.
                return BomProjects
                   .Where(predicate)
                   .AsNoTracking()
                   .ToList()
                   .AsEnumerable();
            }
        }

        /// <summary>
        /// Unlike the alternative definition model, this save commits at once and returns null
        /// when no row was affected; versions edited in the same context are saved with it.
        /// </summary>
        public override BomProject Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added as new; a tracked one keeps its state, so its pending
            // edits are what SaveChanges writes.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.BomProjects.Add(Entity);

            int affectedRowsCount = dbContext.SaveChanges();

            // The request is sent only after a successful commit, so it carries the saved row's
            // Id. Without a session the user id sent is 0.
            if (affectedRowsCount >= 1)
            {
                DynaConnectivityHelper.Request(
                    dbContext,
                    Domain.Components.SessionHandler.CurrentSession?.UserId ?? 0,
                    "DynapackIO",
                    "BomProjects",
                    Entity.Id);

                return Entity;
            }
            return null;
        }

        /// <summary>
        /// Deletes the row behind the current entity through the id overload.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
            => Delete(Entity.Id, dbContext);

        public override bool Delete(
            int id,
            ErpDatabaseContainer dbContext = null)
        {
            // Only a context created here is disposed here.
            bool disposeContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when no row has this Id.
            BomProject bomProject = dbContext.BomProjects.Where(x => x.Id == id).First();

            dbContext.BomProjects.Remove(bomProject);

            int affectedRowsCount = dbContext.SaveChanges();

            if (disposeContext)
                dbContext.Dispose();

            // True only when exactly one entry was written.
            if (affectedRowsCount == 1)
                return true;

            return false;
        }

        public override bool Validate()
        {
            // The validator is created once and reused on later calls.
            if (Validator == null)
                Validator = new BomProjectValidator();

            return base.Validate();
        }

        #endregion  2. Constructors and destructors
    }
}
