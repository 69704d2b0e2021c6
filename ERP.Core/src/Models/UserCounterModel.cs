namespace ERP.Core.Models
{
    #region Usings

    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;

    #endregion

    /// <summary>
    /// The user counter model.
    /// </summary>
    public class UserCounterModel : BaseModel<UserCounter, IGenericTable<ITableField>>
    {
        #region  Properties

        /// <summary>
        /// Gets the user.
        /// </summary>
        public ERP.Database.Authentication.User User => SessionHandler.GetUser(this.Entity.UserId);

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserCounterModel"/> class.
        /// </summary>
        public UserCounterModel()
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserCounterModel"/> class.
        /// </summary>
        /// <param name="entity">
        /// The entity.
        /// </param>
        public UserCounterModel(UserCounter entity = null) : base(entity ?? new UserCounter()) { }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Get user counter.
        /// </summary>
        /// <param name="id">User counter id.</param>
        /// <param name="defaultIncludes">The includes</param>
        /// <returns>
        /// The <see cref="UserCounter"/>.
        /// </returns>
        public override UserCounter GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // A new context is opened and disposed per call, so the returned entity is never
            // attached to any context that outlives this method.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {

                // The query starts from the set and is narrowed by includes before filtering, so
                // eager loading applies to the single result.
                IQueryable<UserCounter> querydbContext = dbContext.UsersCounters;

                // A null list means no navigation properties are loaded; an empty list has the
                // same effect.
                if (defaultIncludes != null) {
                    foreach (string includeQr in defaultIncludes) {
                        // Each string is an Entity Framework include path; an unknown path fails
                        // when the query runs, not here.
                        querydbContext = querydbContext.Include(includeQr);
                    }
                }

                // AsNoTracking keeps the context from tracking the row; FirstOrDefault returns
                // null when no counter has this id.
                return querydbContext.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Get get User counter by predicate.
        /// </summary>
        /// <param name="predicate">Predicate to compare.</param>
        /// <param name="defaultIncludes">Default includes.</param>
        /// <returns>List of User counter.</returns>
        public override IEnumerable<UserCounter> GetEntities(System.Linq.Expressions.Expression<System.Func<UserCounter, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            // The context is disposed before returning, so lazy navigation on the returned
            // entities cannot load; request them through the includes.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {

                IQueryable<UserCounter> queryDbContext = dbContext.UsersCounters;

                if (defaultIncludes != null) {
                    foreach (var incl in defaultIncludes) {
                        queryDbContext = queryDbContext.Include(incl);
                    }
                }

                // ToList materialises the results inside the using block; returning the bare query
                // would run it against a disposed context.
                return queryDbContext.Where(predicate).AsNoTracking().ToList();
            }
        }

        /// <summary>
        /// Change database context and save user counter.
        /// </summary>
        /// <param name="dbContext">Database context.</param>
        /// <returns>Saved User counter.</returns>
        public override UserCounter Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added as new; an entity already attached to this context is
            // only saved with its tracked changes.
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached) {
                dbContext.UsersCounters.Add(this.Entity);
            }
            // SaveChanges returns the number of rows written, counting every pending change in the
            // given context, not only this counter.
            var saveCount = dbContext.SaveChanges();

            // Success needs exactly one written row, so a save that also flushes other pending
            // changes returns null even though it was written.
            if (saveCount == 1) {
                return this.Entity;
            }

            return null;
        }

        /// <summary>
        /// Change database context and delete user counter.
        /// </summary>
        /// <param name="dbContext">Database context.</param>
        /// <returns>True if delete successfully, else false.</returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the current entity's id within the caller's context.
            return this.Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// Get user counter and delete user counter.
        /// </summary>
        /// <param name="id">User counter id.</param>
        /// <param name="dbContext">Database context.</param>
        /// <returns>True if delete successfully, else false.</returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method opened the context, so it only disposes a context it
            // owns.
            var dbModified = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dbModified = true;
            }

            // First throws when no counter has this id, so a missing row raises an exception
            // instead of returning false.
            var userCounterb = dbContext.UsersCounters.Where(x => x.Id == id).First();
            dbContext.UsersCounters.Remove(userCounterb);

            var result = dbContext.SaveChanges();

            // A context passed in by the caller stays open for the caller to use and dispose.
            if (dbModified) {
                dbContext.Dispose();
            }

            // True only when exactly one row was written; other pending changes in a shared
            // context make this false.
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
            // The validator is created lazily, so one set beforehand is kept and used instead.
            if (this.Validator == null) {
                this.Validator = new UserCounterValidator();
            }
            return base.Validate();
        }

        #endregion
    }
}
