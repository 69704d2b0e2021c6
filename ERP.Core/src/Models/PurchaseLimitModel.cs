/*
 * Holds one PurchaseLimit entity and implements the BaseModel operations against the
 * PurchaseLimits set. Lookups open their own context on the selected connection string, optionally
 * eager-load navigation paths, and return untracked data after that context closes. Save inserts
 * the entity through the caller's context when that context does not track it and returns the
 * entity only when one row changed. Delete locates the row by id in a given context or in one it
 * creates and disposes. Validate sets up a FluentValidation validator on first use that requires a
 * user and a limit.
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
    public class PurchaseLimitModel : BaseModel<PurchaseLimit, IGenericTable<ITableField>>
    {
        #region Constructors
        public PurchaseLimitModel() : base()
        {
        }

        public PurchaseLimitModel(int PurchaseLimitId, ErpDatabaseContainer dbContext) : base(PurchaseLimitId, dbContext)
        {
        }

        /// <summary>
        /// A null entity is swapped for a new PurchaseLimit, so the model never starts without one
        /// on this path.
        /// </summary>
        public PurchaseLimitModel(PurchaseLimit entity = null) : base(entity ?? new PurchaseLimit())
        {
        }
        #endregion
        public override PurchaseLimit Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added, which marks it Added and makes SaveChanges insert it; an
            // entity this context already tracks is saved according to its recorded state.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.PurchaseLimits.Add(Entity);

            }
            int result = dbContext.SaveChanges();
            // SaveChanges returns the affected row count; only a count of exactly one returns the
            // entity, anything else returns null.
            if (result == 1)
            {
                return Entity;
            }
            return null;
        }
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Passes the held entity's Id to the overload below, which reloads that row in
            // dbContext before removing it.
            return Delete(Entity.Id, dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Tracks whether the context is created here, so only such a context is disposed; a
            // caller's context is left open.
            bool ownDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                ownDbContext = true;
            }
            // First throws InvalidOperationException when no limit has this id, so a missing row
            // ends in an exception, not a false result.
            var local = dbContext.PurchaseLimits.Where(x => x.Id == id).First();
            dbContext.PurchaseLimits.Remove(local);
            int result = dbContext.SaveChanges();
            if (ownDbContext)
            {
                dbContext.Dispose();
            }
            // True only when exactly one row was removed.
            if (result == 1)
            {
                return true;
            }
            return false;
        }
        public override PurchaseLimit Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override PurchaseLimit Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override PurchaseLimit Duplicate(PurchaseLimit entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override PurchaseLimit GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Short-lived context per call, disposed before the method returns.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbSet = dbContext.PurchaseLimits.AsQueryable();
                if (defaultIncludes != null)
                {
                    // Adds one Include per navigation path string; null means no eager loading.
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }
                // The untracked result is null when no limit has this id.
                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<PurchaseLimit> GetEntities(Expression<Func<PurchaseLimit, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbSet = dbContext.PurchaseLimits.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }
                // ToList executes the query before disposal of the context, which a deferred query
                // would not survive; an unmatched predicate yields an empty sequence.
                return dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // Only a missing validator is replaced, so an earlier assignment is kept; the outcome
            // is whatever base.Validate returns.
            if (Validator == null)
            {
                Validator = new PurchaseLimitValidator();
            }
            return base.Validate();
        }
        public class PurchaseLimitValidator : AbstractValidator<BaseModel<PurchaseLimit, IGenericTable<ITableField>>>
        {
            public PurchaseLimitValidator()
            {
                // UserId fails only when it is 0, the int default; any other id passes. The
                // message uses the localized user label.
                RuleFor(PurchaseLimitModel => PurchaseLimitModel.Entity.UserId).NotEqual(default(int)).WithName(App.Resources.GetByKey("Entities.Default.Properties.User.Label"));
                RuleFor(PurchaseLimitModel => PurchaseLimitModel.Entity.Limit).NotNull().WithName(App.Resources.GetByKey("Entities.PurchaseLimit.Properties.Limit.Label"));
            }
        }
    }
}
