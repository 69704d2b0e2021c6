/*
 * Wraps a CustomerMarkUp entity so it can be loaded, saved and deleted through Entity Framework.
 * Most reads open their own short-lived ErpDatabaseContainer on the selected connection string.
 * GetEntity and GetEntities return detached, fully loaded entities, and Save then adds them to, or
 * marks them modified on, the context the caller passes in. The caller therefore decides when that
 * context is created and disposed. Delete can use the caller's context or open and dispose its
 * own. Table and ProductCategory query the database on demand, and Validate installs the mark-up
 * validator before handing off to the base class.
 */
using System;
using System.Data.Entity;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;

using System.Collections.ObjectModel;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    public class CustomerMarkUpModel : BaseModel<CustomerMarkUp, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Holds the table metadata row once the first Table get has loaded it, and is reused for
        /// the rest of this instance's life.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The row is loaded at most once per model instance. First throws if no Tables row
                // has the entity name "CustomerMarkUp".
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is switched off for this query, so the cached row's
                        // navigation properties are not loaded when accessed.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "CustomerMarkUp").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new collection on every get from Entity.ChildrenCustomerMarkUps, dropping rows
        /// with IsDeleted set, sorting by Quantity ascending and wrapping each child in its own
        /// model. For example, children with quantities 10, 1 and 5 come back as 1, 5, 10. Adding
        /// to or removing from the returned collection does not change the entity's children.
        /// </summary>
        public ObservableCollection<CustomerMarkUpModel> ChildrenCustomerMarkUps
        {
            get
            {
                return new ObservableCollection<CustomerMarkUpModel>(Entity.ChildrenCustomerMarkUps.Where(x => !x.IsDeleted).OrderBy(x => x.Quantity).Select(x => new CustomerMarkUpModel(x)));
            }
        }



        /// <summary>
        /// Runs a fresh query on every get. It returns null without touching the database when
        /// ProductCategoryId is null or zero, and FirstOrDefault also gives null for an id with no
        /// matching row.
        /// </summary>
        public ProductCategory ProductCategory
        {
            get
            {
                if (Entity.ProductCategoryId.IsNullOrZero())
                    return null;

                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductCategories.Where(x => x.Id == Entity.ProductCategoryId).FirstOrDefault();
                }
            }
        }

        public CustomerMarkUpModel() : base()
        {

        }

        public CustomerMarkUpModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext)
        {

        }

        public CustomerMarkUpModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes)
        {

        }

        /// <summary>
        /// A null argument is replaced by a new, unsaved CustomerMarkUp, so the base class always
        /// receives an instance.
        /// </summary>
        public CustomerMarkUpModel(CustomerMarkUp entity = null) : base(entity == null ? new CustomerMarkUp() : entity)
        {

        }

        /// <summary>
        /// Each name in defaultIncludes adds one Include path, and null means no related data is
        /// requested. The method returns null when no row has the id.
        /// </summary>
        public override CustomerMarkUp GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerMarkUp> queryBase = dbContext.CustomerMarkUps;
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
        /// ToList runs the query before the context is disposed, so callers get a loaded list
        /// rather than a deferred query that would need the closed context.
        /// </summary>
        public override IEnumerable<CustomerMarkUp> GetEntities(Expression<Func<CustomerMarkUp, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerMarkUp> queryBase = dbContext.CustomerMarkUps;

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

        public override CustomerMarkUp Save(ErpDatabaseContainer dbContext)
        {
            // Only detached new entities are added; a detached existing entity is attached as
            // modified, and one already tracked by this context is saved as an update.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                if (Entity.Id == 0)
                    dbContext.CustomerMarkUps.Add(Entity);
                else
                    dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
            }

            // SaveChanges commits every pending change on the given context, not only this entity,
            // so the count can include other rows the caller has changed.
            var numChanges = dbContext.SaveChanges();
            // Success means at least one row changed; zero changes returns null.
            if (numChanges > 0)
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
        /// When no context is passed, one is created here and disposed after saving. A caller's
        /// context is left open for the caller to dispose.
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
            var entity = dbContext.CustomerMarkUps.Where(x => x.Id == id).First();

            // This removes the instance just loaded by id in this context, not the model's own
            // Entity, so the model's copy never has to be attached. The preceding First throws
            // when no row has that id.
            dbContext.CustomerMarkUps.Remove(entity);
            var numChanges = dbContext.SaveChanges();
            if (isNewContext)
            {
                dbContext.Dispose();
            }

            // Success means exactly one changed row. If a caller's context held other pending
            // edits, SaveChanges counts them too, and the result is false even though the row was
            // removed.
            if (numChanges == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override CustomerMarkUp Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override CustomerMarkUp Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override CustomerMarkUp Duplicate(CustomerMarkUp entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The validator is created on the first call and kept for later calls, and base.Validate
        /// runs its rules.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new CustomerMarkUpValidator();
            }

            return base.Validate();
        }


    }

    class CustomerMarkUpValidator : AbstractValidator<BaseModel<CustomerMarkUp, IGenericTable<ITableField>>>
    {
        public CustomerMarkUpValidator()
        {

        }
    }
}
