/*
 * Wraps a RebateTransactionType entity for loading, saving, deleting and validating through
 * ErpDatabaseContainer, on top of BaseModel. Every read opens its own context on the selected
 * connection string and returns untracked results. Save and one Delete overload use the caller's
 * context; the other Delete overload opens and disposes a context of its own when none is given.
 * The metadata table row is cached per instance. The linked transaction type is queried again on
 * each access. Validate installs RebateTransactionTypeValidator on first use.
 */
namespace ERP.Core.Models
{
    #region usings

    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;

    using Domain;

    using ERP.Core.Properties;
    using Database;
    using Database.Authentication;

    using FluentValidation;

    #endregion usings

    public class RebateTransactionTypeModel : BaseModel<RebateTransactionType, IGenericTable<ITableField>>
    {
        #region properties

        /// <summary>
        /// Stays null until Table is first read; then it holds the cached metadata row.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // First throws if no Tables row is named "RebateTransactionType". Lazy loading is
                // off because the cached row outlives the disposed context.
                if (this._table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        this._table = dbContext.Tables.Where(x => x.EntityName == "RebateTransactionType").First();
                    }
                }

                return this._table;
            }
        }

        /// <summary>
        /// Not cached: each read opens a new context and returns null when no transaction type has
        /// the entity's TransactionTypeId.
        /// </summary>
        public ERP.Database.TransactionType TransactionType
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return (from x in dbContext.TransactionTypes where x.Id == this.Entity.TransactionTypeId select x).FirstOrDefault();
                }
            }
        }

        #endregion properties

        #region constructors

        public RebateTransactionTypeModel() : base() { }

        public RebateTransactionTypeModel(int RebateTransactionTypeId, ErpDatabaseContainer dbContext) : base(RebateTransactionTypeId, dbContext) { }

        public RebateTransactionTypeModel(int RebateTransactionTypeId, ErpDatabaseContainer dbContext, List<string> includes) : base(RebateTransactionTypeId, dbContext, includes) { }

        /// <summary>
        /// A null argument is replaced by a new RebateTransactionType, so Entity is never null
        /// here.
        /// </summary>
        public RebateTransactionTypeModel(RebateTransactionType entity = null) : base(entity ?? new RebateTransactionType()) { }

        #endregion constructors

        #region methods

        public override RebateTransactionType GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var result = dbContext.RebateTransactionTypes.AsQueryable();
                // A null list adds no includes; otherwise each path is applied in turn.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                        result = result.Include(include);
                }

                // Returns null when the id is not found. The result is untracked, so it stays
                // usable after the context is disposed.
                return result.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<RebateTransactionType> GetEntities(Expression<Func<RebateTransactionType, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var result = dbContext.RebateTransactionTypes.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                        result = result.Include(include);
                }

                // ToList materialises the results while the context is still open.
                return result.Where(predicate).AsNoTracking().ToList();
            }
        }

        public override RebateTransactionType Save(ErpDatabaseContainer dbContext)
        {
            // An untracked entity is Added, so the save inserts it as a new row.
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.RebateTransactionTypes.Add(this.Entity);

            var numberSaved = dbContext.SaveChanges();

            // Only a count of exactly 1 returns the entity. A save that writes related rows as
            // well returns null even though it has been committed.
            if (numberSaved == 1)
                return this.Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(this.Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Marks whether this call owns the context, so that only a context it created is
            // disposed.
            var shouldDisposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                shouldDisposeContext = true;
            }

            // First throws when no row matches. Remove deletes the row from the table.
            var entity = dbContext.RebateTransactionTypes.Where(x => x.Id == id).First();
            dbContext.RebateTransactionTypes.Remove(entity);

            var numberSaved = dbContext.SaveChanges();

            if (shouldDisposeContext)
                dbContext.Dispose();

            if (numberSaved == 1)
                return true;

            return false;
        }

        public override bool Validate()
        {
            // The validator is created once and then reused.
            if (this.Validator == null)
                this.Validator = new RebateTransactionTypeValidator();

            return base.Validate();
        }

        #endregion methods
    }
}
