/*
 * Wraps a TransactionTypePalletRule entity for the UI and for persistence. Display properties turn
 * the entity's id fields into localized labels by looking up ComboBoxItems and resolving their
 * resource keys, each time in a short-lived database context. GetEntity and GetEntities return
 * detached entities, each from its own context. Save and Delete report success only when exactly
 * one row changes. Validate supplies TransactionTypePalletRuleValidator the first time it is
 * needed.
 */
namespace ERP.Core.Models
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using ERP.Database;
    using ERP.Domain;
    using FluentValidation;
    using static ERP.Domain.DatabaseContextManager;

    /// <summary>
    ///     Transaction type pallet rule model.
    /// </summary>
    public class TransactionTypePalletRuleModel : BaseModel<TransactionTypePalletRule, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata, filled on the first read of Table and reused after that.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (this._table != null) return this._table;

                // First throws InvalidOperationException if no table has this entity name. Lazy
                // loading is turned off so the cached entity does not try to load related data
                // after this context is disposed.
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    this._table = dbContext.Tables.Where(x => x.EntityName == "TransactionTypePalletRule").First();
                }

                return this._table;
            }
        }
        public TableModel TableModel
        {
            get
            {
                // A new TableModel is built on each read; if the cached table is not a Table
                // instance, the cast yields null.
                return new TableModel(this.Table as Table);
            }
        }

        public string TransactionType
        {
            get
            {
                // An id of 0 means no transaction type is set, so the label is empty and no query
                // runs. If no ComboBoxItem has a set id, item is null and reading NameResourceKey
                // throws.
                if (this.Entity.TransactionTypeId != 0)
                {
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var item = context.ComboBoxItems.FirstOrDefault(x => x.Id == this.Entity.TransactionTypeId);
                        return App.Resources.GetByKey(item.NameResourceKey);
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        public string FromSubjectType
        {
            get
            {
                // Checking for null as well as 0 gives an empty label when the id is unset; for
                // example, a null id fails the second test and returns "".
                if (this.Entity.FromSubjectTypeId != 0 && this.Entity.FromSubjectTypeId != null)
                {
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var item = context.ComboBoxItems.FirstOrDefault(x => x.Id == this.Entity.FromSubjectTypeId);
                        return App.Resources.GetByKey(item.NameResourceKey);
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        public string ToSubjectType
        {
            get
            {
                // Same lookup as FromSubjectType, applied to the destination subject type id.
                if (this.Entity.ToSubjectTypeId != 0 && this.Entity.ToSubjectTypeId != null)
                {
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var item = context.ComboBoxItems.FirstOrDefault(x => x.Id == this.Entity.ToSubjectTypeId);
                        return App.Resources.GetByKey(item.NameResourceKey);
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        public string ProductType
        {
            get
            {
                if (this.Entity.ProductTypeId != 0)
                {
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var item = context.ComboBoxItems.FirstOrDefault(x => x.Id == this.Entity.ProductTypeId);
                        return App.Resources.GetByKey(item.NameResourceKey);
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        public string QuantityType
        {
            get
            {
                if (this.Entity.QuantityTypeId != 0)
                {
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var item = context.ComboBoxItems.FirstOrDefault(x => x.Id == this.Entity.QuantityTypeId);
                        return App.Resources.GetByKey(item.NameResourceKey);
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="TransactionTypePalletRuleModel" /> class.
        /// </summary>
        public TransactionTypePalletRuleModel()
        {
        }

        /// <summary>
        /// A call with no arguments picks the parameterless constructor, so this one runs only when
        /// an argument is passed; a null argument still gives the base a new, empty entity.
        /// </summary>
        public TransactionTypePalletRuleModel(TransactionTypePalletRule entity = null)
            : base(entity ?? new TransactionTypePalletRule())
        {
        }

        /// <summary>
        /// Each include path string is applied to the query before filtering. AsNoTracking returns
        /// an entity detached from the context, which is disposed on return; the result is null
        /// when no row has the id.
        /// </summary>
        public override TransactionTypePalletRule GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TransactionTypePalletRule> entities = dbContext.TransactionTypePalletRules;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        entities = entities.Include(item);
                    }
                }

                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<TransactionTypePalletRule> GetEntities(Expression<Func<TransactionTypePalletRule, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<TransactionTypePalletRule> entities = dbContext.TransactionTypePalletRules;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        entities = entities.Include(item);
                    }
                }

                // ToList runs the query while the context is still open; a deferred query would
                // fail once the using block disposes the context.
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// The caller owns the context. A detached entity is added so it is inserted; an entity
        /// already tracked is just saved.
        /// </summary>
        public override TransactionTypePalletRule Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(this.Entity).State == EntityState.Detached)
            {
                dbContext.TransactionTypePalletRules.Add(this.Entity);
            }

            var affectedRows = dbContext.SaveChanges();
            // Only exactly one changed row counts as success. No pending changes (0 rows) returns
            // null, and so does a context holding other pending changes that bring the count to 2.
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
            // The entity is cast to BaseEntity to read its Id, and then the id-based overload is
            // used with the caller's context.
            return this.Delete(((BaseEntity)this.Entity).Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Only a context created here is disposed here; a context passed in by the caller
            // stays open.
            var disposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws InvalidOperationException when no rule has the id.
            var entity = dbContext.TransactionTypePalletRules.Where(x => x.Id == id).First();
            dbContext.TransactionTypePalletRules.Remove(entity);

            var affectedRows = dbContext.SaveChanges();
            if (disposeContext)
            {
                dbContext.Dispose();
            }

            // Returns true only when exactly one row was removed.
            if (affectedRows == 1)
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
            // The validator is created once, on the first call, and then base.Validate runs it.
            if (this.Validator == null)
            {
                this.Validator = new TransactionTypePalletRuleValidator();
            }
            return base.Validate();
        }


    }
}
