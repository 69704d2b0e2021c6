/*
 * Wraps a CashRegisterUser entity for the model layer. Reads open their own short-lived ERP
 * context and return detached entities, Save writes into a context the caller supplies, and Delete
 * flags records instead of removing them. The display properties resolve the linked login through
 * SessionHandler by Entity.UserId. The Table metadata row is fetched once per instance and kept in
 * _table.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using FluentValidation;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    /// <summary>
    /// The CashRegisterUserModel
    /// </summary>
    public class CashRegisterUserModel : BaseModel<CashRegisterUser, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row for this entity type; it stays null until Table is first read, and
        /// after that it is never reset.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// The PersonalInformationsString
        /// </summary>
        public string PersonalInformationsString
        {
            get
            {
                // The authentication entity comes first because its model builds the
                // personal-information text; the getter falls back to the plain username only when
                // that entity is missing.
                Database.Authentication.AuthenticationEntity authenticationEntity = SessionHandler.GetAuthenticationEntity(Entity.UserId);

                if(authenticationEntity == null) 
                {
                    Database.Authentication.User user = SessionHandler.GetUser(Entity.UserId);

                    if(user != null)
                    {
                        return user.Username;
                    }

                    // Neither record exists for this UserId, so callers get an empty string rather
                    // than null.
                    return "";
                }

                AuthenticationEntityModel model = new AuthenticationEntityModel(authenticationEntity);
                return model.PersonalInformationsString;
            }
        }

        /// <summary>
        /// The Username
        /// </summary>
        public string Username
        {
            get
            {
                // The user is looked up on every read and nothing is cached, so a changed UserId
                // shows at once.
                Database.Authentication.User user = SessionHandler.GetUser(Entity.UserId);

                if (user != null)
                {
                    return user.Username;
                }

                return "";
            }
        }

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The row is loaded lazily on first access, so each model instance costs at most
                // one metadata query.
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed right after the
                        // query; a navigation property touched later on the cached table would
                        // otherwise try to load through a disposed context.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws InvalidOperationException when no table row has EntityName
                        // "CashRegisterUser", so a missing metadata row fails here rather than
                        // giving a null Table.
                        _table = dbContext.Tables.Where(x => x.EntityName == "CashRegisterUser").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Constructor of CashRegisterUserModel
        /// </summary>
        public CashRegisterUserModel()
        {
        }

        /// <summary>
        /// Constructor of CashRegisterUserModel
        /// </summary>
        /// <param name="CashRegisterUserId">The CashRegisterUser id</param>
        /// <param name="dbContext">The CashRegisterUser db context</param>
        public CashRegisterUserModel(int CashRegisterUserId, ErpDatabaseContainer dbContext)
            :
            base(CashRegisterUserId, dbContext)
        {
        }

        /// <summary>
        /// Constructor of CashRegisterUserModel
        /// </summary>
        /// <param name="CashRegisterUserId">The CashRegisterUser id</param>
        /// <param name="dbContext">The CashRegisterUser db context</param>
        /// <param name="defaultIncludes">The default includes</param>
        public CashRegisterUserModel(int CashRegisterUserId, ErpDatabaseContainer dbContext, List<string> defaultIncludes)
            :
            base(CashRegisterUserId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        /// Constructor of CashRegisterUserModel
        /// </summary>
        /// <param name="entity">The CashRegisterUser entity</param>
        public CashRegisterUserModel(CashRegisterUser entity = null) : base(entity ?? new CashRegisterUser()) { }

        /// <summary>
        /// Get a CashRegisterUser entity
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="defaultIncludes">The default includes</param>
        public override CashRegisterUser GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Each call opens and disposes its own context on the selected connection string,
            // separate from any context the caller holds.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CashRegisterUser> result = dbContext.CashRegisterUsers;

                if (defaultIncludes != null)
                {
                    // Each include path eager-loads that navigation in the same query; a null list
                    // loads only the entity's own columns.
                    foreach (string include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }
                }
                // AsNoTracking returns a detached entity, and FirstOrDefault yields null when no
                // row has this id. Handing this entity to Save with any context makes Save see it
                // as Detached and add it as new.
                return result.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Get a list of CashRegisterUser entities
        /// </summary>
        /// <param name="predicate">The filter predicate</param>
        /// <param name="defaultIncludes">The default includes</param>
        public override IEnumerable<CashRegisterUser> GetEntities(Expression<Func<CashRegisterUser, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CashRegisterUser> result = dbContext.CashRegisterUsers;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }
                }
                // ToList runs the query before the using block disposes the context; a deferred
                // query would fail when enumerated later.
                return result.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Save this instance
        /// </summary>
        /// <param name="dbContext">The db context</param>
        public override CashRegisterUser Save(ErpDatabaseContainer dbContext)
        {
            // Check if the CashRegisterUser is an existing or new 
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                // A detached entity is treated as new and added. An entity already tracked by
                // dbContext is just saved, so an update needs the entity loaded through that same
                // context.
                dbContext.CashRegisterUsers.Add(Entity);
            }

            int result = dbContext.SaveChanges();

            // SaveChanges counts every row the context wrote, so Entity is returned only when
            // exactly one row changed. An unchanged entity gives 0, and other pending tracked
            // changes raise the count; both cases return null.
            if (result == 1)
            {
                return Entity;
            }
            return null;
        }

        /// <summary>
        /// Delete a CashRegisterUser model
        /// </summary>
        /// <param name="dbContext">The db context</param>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Delete a CashRegisterUser model
        /// </summary>
        /// <param name="id">The CashRegisterUser id</param>
        /// <param name="dbContext">The db context</param>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool createdDbContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                createdDbContext = true;
            }

            // The delete is soft: the row stays and only IsDeleted is set. First throws
            // InvalidOperationException when no row has this id.
            CashRegisterUser model = dbContext.CashRegisterUsers.Where(x => x.Id == id).First();
            model.IsDeleted = true;
            int result = dbContext.SaveChanges();

            // Only a context created here is disposed; a caller's context stays open for the
            // caller's further use.
            if (createdDbContext)
            {
                dbContext.Dispose();
            }

            if (result == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validate the component model
        /// </summary>
        public override bool Validate()
        {
            // A validator assigned earlier is kept; the default one is created only when none is
            // set.
            if (Validator == null) Validator = new CashRegisterUserValidator();
            return base.Validate();
        }
    }

    /// <summary>
    /// The CashRegisterUserValidator
    /// </summary>
    public class CashRegisterUserValidator : AbstractValidator<BaseModel<CashRegisterUser, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// No rules are declared, so this validator reports no failures for any model.
        /// </summary>
        public CashRegisterUserValidator()
        {
        }
    }
}
