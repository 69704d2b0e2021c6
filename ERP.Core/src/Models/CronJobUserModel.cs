/*
 * Wraps a CronJobUser entity for loading, saving, deleting and validating it through
 * ErpDatabaseContainer contexts built from the selected connection string. Reads return detached,
 * untracked entities. Save, given the caller's context, adds such an entity when it has no Id and
 * attaches it as modified when it does. Table metadata is looked up once per instance and then
 * cached.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database.Authentication;
using System.Data.Entity;
using FluentValidation;

namespace ERP.Core.Models
{
    public class CronJobUserModel : BaseModel<CronJobUser, IGenericTable<ITableField>>
    {
        IGenericTable<ITableField> _table = null;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Lazy per-instance cache: the first access queries Tables for the row whose
                // EntityName is CronJobUser, and First throws if no such row exists.
                if (_table == null)
                {
                    using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Disable lazy loading when just doing simple table load operations
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = (IGenericTable<ITableField>)dbContext.Tables.Where(x => x.EntityName.Equals(nameof(Database.CronJobUser))).First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every access and casts the cached table to the concrete Table
        /// type, so the cast throws if the cached object is of another type.
        /// </summary>
        public TableModel TableModel => new TableModel((Table)Table);

        public CronJobUserModel() { }

        public CronJobUserModel(int cronJobId, ErpDatabaseContainer dbContext) : base(cronJobId, dbContext)
        {
        }

        /// <summary>
        /// A null argument is replaced by a fresh CronJobUser, so Entity is set even for the
        /// parameterless call.
        /// </summary>
        public CronJobUserModel(CronJobUser entity = null) : base(entity ?? new CronJobUser())
        {
        }

        /// <summary>
        ///  Get the User from the current Id
        /// </summary>
        public User GetUserFromId
        {
            get
            {
                using (var _userModel = new UserModel())
                {
                    // Returns null when the user is missing or marked deleted; Role is loaded
                    // along with the user.
                    return _userModel.GetEntities(x => !x.isDeleted && x.Id == this.Entity.UserId, new List<string>() { "Role" }).FirstOrDefault();
                }
            }
        }

        public override CronJobUser GetEntity(int id, IEnumerable<String> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.CronJobUsers as IQueryable<CronJobUser>;
                // Each include string is a navigation path and is applied before filtering by Id.
                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        query = query.Include(include);
                // AsNoTracking means the returned entity is detached; Save attaches a detached
                // entity with an Id as modified.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<CronJobUser> GetEntities(Expression<Func<CronJobUser, bool>> predicate, IEnumerable<String> defaultIncludes = null)
        {

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.CronJobUsers as IQueryable<CronJobUser>;
                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        query = query.Include(include);
                // ToList loads the results before the context is disposed at the end of the using
                // block.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }

        }

        public override CronJobUser Save(ErpDatabaseContainer dbContext)
        {
            // Detached entities without an Id are added and those with an Id are attached as
            // modified; an attached one is saved with whatever state the context already tracks.
            if (dbContext.Entry(this.Entity).State == EntityState.Detached)
            {
                if (this.Entity.Id == 0)
                    dbContext.CronJobUsers.Add(this.Entity);
                else
                    dbContext.Entry(this.Entity).State = EntityState.Modified;
            }

            // SaveChanges commits every pending change in the caller's context, not just this
            // entity.
            var affectedRows = dbContext.SaveChanges();

            // Success means exactly one affected row. For example, if the context also held one
            // other pending change, SaveChanges reports 2 and null is returned even though both
            // were saved.
            if (affectedRows == 1)
            {
                return this.Entity;
            }
            else
            {
                return null;
            }

        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(this.Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool createdOwnDb = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                createdOwnDb = true;
            }
            // First throws InvalidOperationException when no row has this id.
            var record = dbContext.CronJobUsers.Where(x => x.Id == id).First();
            dbContext.CronJobUsers.Remove(record);

            var affectedRecord = dbContext.SaveChanges();
            // Only a context created here is disposed; a caller's context stays open for further
            // use.
            if (createdOwnDb)
                dbContext.Dispose();

            if (affectedRecord == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool Validate()
        {
            // The validator is created on first use, and base.Validate then runs it.
            if (Validator == null) Validator = new CronJobUsersValidator();
            return base.Validate();
        }

    }

    /// <summary>
    /// The constructor adds no rules, so this validator adds no checks of its own.
    /// </summary>
    class CronJobUsersValidator : AbstractValidator<BaseModel<CronJobUser, IGenericTable<ITableField>>>
    {

        public CronJobUsersValidator()
        {
        }

    }
}
