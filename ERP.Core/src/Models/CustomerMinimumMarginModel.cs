/*
 * Wraps a CustomerMinimumMargin entity for reading, saving and deleting through Entity Framework.
 * Reads open their own ErpDatabaseContainer on the selected connection string and return detached
 * entities. Save and Delete work on a context the caller can supply, so the caller owns that
 * context's lifetime. Save treats an id of zero as a new row to insert and any other id as an
 * existing row to update. EstimateStructureDetail and Table query on demand, and Table keeps its
 * result for the life of the instance.
 */
using System;
using System.Data.Entity;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;

using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;


namespace ERP.Core.Models
{
    public class CustomerMinimumMarginModel : BaseModel<CustomerMinimumMargin, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Holds the table metadata row after the first Table get, so later gets return it without
        /// querying again.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The row is loaded once per instance with lazy loading off. First throws if the
                // Tables set has no row whose EntityName is "CustomerMinimumMargin".
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "CustomerMinimumMargin").First();
                    }
                }

                return _table;
            }
        }


        /// <summary>
        /// Opens a new context and queries on every get. It returns null when no row has
        /// EstimateStructureDetailId, or when the matching row has IsDeleted set.
        /// </summary>
        public EstimateStructureDetail EstimateStructureDetail
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.EstimateStructureDetails.Where(x => !x.IsDeleted && x.Id == Entity.EstimateStructureDetailId).FirstOrDefault();
                }
            }
        }

        public CustomerMinimumMarginModel() : base()
        {

        }

        public CustomerMinimumMarginModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext)
        {

        }

        public CustomerMinimumMarginModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes)
        {

        }

        /// <summary>
        /// Passing no entity gives the base class a new, empty CustomerMinimumMargin, which Save
        /// inserts as long as its Id is zero.
        /// </summary>
        public CustomerMinimumMarginModel(CustomerMinimumMargin entity = null) : base(entity == null ? new CustomerMinimumMargin() : entity)
        {

        }

        /// <summary>
        /// Every name in defaultIncludes is applied as an Include path before filtering.
        /// FirstOrDefault yields null for an unknown id.
        /// </summary>
        public override CustomerMinimumMargin GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerMinimumMargin> queryBase = dbContext.CustomerMinimumMargins;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        queryBase = queryBase.Include(include);
                    }
                }

                // AsNoTracking returns a detached entity, so Save attaches it to the context it is
                // given.
                return queryBase.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// The predicate is translated by the provider, so it may only use expressions Entity
        /// Framework can turn into SQL. ToList loads the results before the context closes.
        /// </summary>
        public override IEnumerable<CustomerMinimumMargin> GetEntities(Expression<Func<CustomerMinimumMargin, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerMinimumMargin> queryBase = dbContext.CustomerMinimumMargins;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        queryBase = queryBase.Include(include);
                    }
                }

                return queryBase.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override CustomerMinimumMargin Save(ErpDatabaseContainer dbContext)
        {
            // Detached entities without an id are added and detached entities with an id are
            // attached as modified, so an existing rule is saved as an update rather than
            // inserted again.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                if (Entity.Id == 0)
                {
                    dbContext.CustomerMinimumMargins.Add(Entity);
                }
                else
                {
                    dbContext.CustomerMinimumMargins.Attach(Entity);
                    dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
                }
            }

            // SaveChanges also writes and counts any other pending changes on the caller's
            // context, which matters for the check below.
            var numChanges = dbContext.SaveChanges();
            // Entity is returned only for a count of exactly one. A count of zero, or of two or
            // more because other changes were pending, returns null even though those writes
            // happened.
            if (numChanges == 1)
            {
                return Entity;
            }
            else
            {
                return null;
            }
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// A null context makes this method create its own and dispose it after saving. A passed
        /// context stays owned by the caller.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var isNewContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isNewContext = true;
            }

            // supprimer
            var entity = dbContext.CustomerMinimumMargins.Where(x => x.Id == id).First();

            // Removes the copy just fetched by id in this context. The preceding First throws
            // InvalidOperationException if the id does not exist.
            dbContext.CustomerMinimumMargins.Remove(entity);
            var numChanges = dbContext.SaveChanges();
            if (isNewContext)
            {
                dbContext.Dispose();
            }

            // The result is true only for exactly one deleted row, so pending changes from a
            // shared context make it false.
            if (numChanges == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override CustomerMinimumMargin Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override CustomerMinimumMargin Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override CustomerMinimumMargin Duplicate(CustomerMinimumMargin entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Creates the validator on first use and reuses it afterwards, while base.Validate does
        /// the actual checking.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new CustomerMinimumMarginValidator();
            }

            return base.Validate();
        }


    }
}
