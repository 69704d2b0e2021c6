/*
 * Wraps one RebateProductGroup entity in the shared BaseModel pattern, giving it its field
 * metadata, a lookup of its product group, read queries, save, delete and validation. Each read
 * opens its own short-lived context from the selected connection string and returns untracked
 * entities. Save and Delete work on a context the caller supplies, and Delete can also open and
 * dispose its own. Validate installs a validator with no rules of its own before handing off to
 * the base class.
 */
using System.Linq;
using System.Data.Entity;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using ERP.Core.Components;
using ERP.Core.Properties;
using System;
using FluentValidation.Results;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace ERP.Core.Models
{
    public class RebateProductGroupModel : BaseModel<RebateProductGroup, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached field metadata, filled once per instance by Table and kept for the instance's
        /// lifetime.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first access queries the database; First throws
                // InvalidOperationException when no Tables row has this entity name, and lazy
                // loading is turned off on the short-lived context used for the lookup.
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "RebateProductGroup").First();
                    }
                }

                return _table;
            }
        }

        #region References

        public ProductGroup ProductGroup
        {
            get
            {
                // Not cached: every read opens a new context and queries again, returning null
                // when Entity.ProductGroupId matches no product group.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductGroups.Where(x => x.Id == Entity.ProductGroupId).FirstOrDefault();
                }
            }
        }

        #endregion

        public RebateProductGroupModel()
        {
        }

        public RebateProductGroupModel(int RebateProductGroupId, ErpDatabaseContainer dbContext) : base(RebateProductGroupId, dbContext)
        {
        }

        public RebateProductGroupModel(int RebateProductGroupId, ErpDatabaseContainer dbContext, List<string> includes) : base(RebateProductGroupId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null argument gives the model a fresh, empty RebateProductGroup, so Entity is set to a
        /// non-null value by this constructor.
        /// </summary>
        public RebateProductGroupModel(RebateProductGroup entity = null) : base(entity ?? new RebateProductGroup()) { }

        public override RebateProductGroup GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.RebateProductGroups as IQueryable<RebateProductGroup>;

                // Each include string is a navigation path applied in the given order; null means
                // no related data is loaded.
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        query = query.Include(item);
                    }
                }

                // The entity is read without tracking from a context disposed on return, so it
                // must be attached again before any context sees changes to it; null when no row
                // has the id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }

        }

        public override IEnumerable<RebateProductGroup> GetEntities(System.Linq.Expressions.Expression<Func<RebateProductGroup, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.RebateProductGroups as IQueryable<RebateProductGroup>;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        query = query.Include(item);
                    }
                }

                // ToList runs the query while the context is still open, so the returned sequence
                // does not depend on the disposed context.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override RebateProductGroup Save(ErpDatabaseContainer dbContext)
        {
            // Only a Detached entity is added, so a model built from a new entity inserts it,
            // while one already tracked by this context is saved as it stands.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.RebateProductGroups.Add(Entity);

            int result = dbContext.SaveChanges();

            // Success means SaveChanges reported exactly one written row; zero or several rows
            // give null.
            return result == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this call owns the context, so only a context it created is
            // disposed.
            bool selfDbContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                selfDbContext = true;
            }

            // First throws InvalidOperationException when no row has the id.
            var entityToDelete = dbContext.RebateProductGroups
                .Where(x => x.Id == id)
                .First();

            dbContext.RebateProductGroups.Remove(entityToDelete);

            int result = dbContext.SaveChanges();

            if (selfDbContext)
                dbContext.Dispose();

            return result == 1 ? true : false;
        }

        public override bool Validate()
        {
            // The validator is created on first use and reused; it defines no rules, so the
            // outcome comes from base.Validate.
            if (Validator == null) { Validator = new RebateProductGroupValidator(); }

            return base.Validate();
        }
    }

    public class RebateProductGroupValidator : AbstractValidator<BaseModel<RebateProductGroup, IGenericTable<ITableField>>>
    {
        public RebateProductGroupValidator()
        {
        }
    }
}
