namespace ERP.Core.Models
{
    #region Usings

    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;

    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;

    #endregion

    /// <summary>
    ///  Lock model.
    /// </summary>
    public class LockModel : BaseModel<Lock, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// Table.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #endregion

        #region  Properties

        /// <summary>
        /// Gets the table.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            // The table row is read once per model instance and cached in the field for later
            // reads.
            get
            {
                // A null cache triggers one query; later reads reuse the stored row even if the
                // database changes.
                if (this._table == null) {
                    using (var context = new ErpDatabaseContainer(
                        DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                        // Lazy loading is off because the context is disposed right after, and the
                        // cached row must not try to load navigations later.
                        context.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row has the entity name "Lock".
                        this._table = context.Tables.Where(x => x.EntityName == "Lock").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Gets the table model.
        /// </summary>
        public TableModel TableModel => new TableModel(this.Table as Table);
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LockModel"/> class.
        /// </summary>
        public LockModel()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LockModel"/> class.
        /// </summary>
        /// <param name="lockId"> Lock id. </param>
        /// <param name="dbContext"> Database context. </param>
        public LockModel(int lockId, ErpDatabaseContainer dbContext) : base(lockId, dbContext) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="LockModel"/> class.
        /// </summary>
        /// <param name="lockId"> Lock id. </param>
        /// <param name="dbContext"> Database context. </param>
        /// <param name="includes"> The includes. </param>
        public LockModel(int lockId, ErpDatabaseContainer dbContext, List<string> includes) : base(lockId, dbContext, includes) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="LockModel"/> class.
        /// </summary>
        /// <param name="entity">
        /// The lock.
        /// </param>
        public LockModel(Lock entity = null) : base(entity ?? new Lock()) { }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Get lock.
        /// </summary>
        /// <param name="id">
        /// Lock id.
        /// </param>
        /// <param name="defaultIncludes">
        /// The includes.
        /// </param>
        /// <returns>
        /// The <see cref="Lock"/>.
        /// </returns>
        public override Lock GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Each call opens and disposes its own context, independent of any context given to
            // the constructors.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {

                IQueryable<Lock> queryDbContext = dbContext.Locks;

                if (defaultIncludes != null) {
                    foreach (string includeQr in defaultIncludes) {
                        queryDbContext = queryDbContext.Include(includeQr);
                    }
                }

                // Returns null when no lock has this id; the result is not tracked.
                return queryDbContext.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Get get Locks by predicate.
        /// </summary>
        /// <param name="predicate">Predicate to compare.</param>
        /// <param name="defaultIncludes">Default includes.</param>
        /// <returns>List of Locks.</returns>
        public override IEnumerable<Lock> GetEntities(Expression<System.Func<Lock, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {

                IQueryable<Lock> queryDbContext = dbContext.Locks;

                if (defaultIncludes != null) {
                    foreach (var incl in defaultIncludes) {
                        queryDbContext = queryDbContext.Include(incl);
                    }
                }

                // Listed before disposal, so callers receive materialised, untracked locks.
                return queryDbContext.Where(predicate).AsNoTracking().ToList();
            }
        }

        /// <summary>
        /// Change database context and save lock.
        /// </summary>
        /// <param name="dbContext">Database context.</param>
        /// <returns>Saved Lock.</returns>
        public override Lock Save(ErpDatabaseContainer dbContext)
        {
            // A detached lock is added as new; an attached one is saved through its tracked state.
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached) {
                dbContext.Locks.Add(this.Entity);
            }
            // The count covers every pending change in the given context.
            var saveCount = dbContext.SaveChanges();

            // Any count other than one, including zero or several changes flushed together,
            // returns null.
            if (saveCount == 1) {
                return this.Entity;
            }

            return null;
        }

        /// <summary>
        /// Change database context and delete lock.
        /// </summary>
        /// <param name="dbContext">Database context.</param>
        /// <returns>True if delete successfully, else false.</returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// Get lock and delete lock.
        /// </summary>
        /// <param name="id">Lock id.</param>
        /// <param name="dbContext">Database context.</param>
        /// <returns>True if delete successfully, else false.</returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Marks a context this method created, so only that one is disposed here.
            var dbModified = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dbModified = true;
            }

            // First throws when the id is missing instead of returning false.
            var lockb = dbContext.Locks.Where(x => x.Id == id).First();
            dbContext.Locks.Remove(lockb);

            var result = dbContext.SaveChanges();

            // A caller's context is left open; only the locally created one is disposed.
            if (dbModified) {
                dbContext.Dispose();
            }

            // True only when exactly one row was written.
            return result == 1;
        }

        /// <summary>
        /// The is valid.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public override bool Validate()
        {
            // A validator already set is kept; otherwise the lock rules are used.
            if (this.Validator == null) {
                this.Validator = new LockValidator();
            }
            return base.Validate();
        }
        #endregion
    }

}
