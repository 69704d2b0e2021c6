/*
 * Loads and validates customer palletization records through Entity Framework. Each read opens and
 * disposes its own context on the selected connection string and returns detached entities. The
 * table metadata row is fetched once per model instance and cached in _table, and TableModel wraps
 * it anew on each access. Validate installs its validator the first time it runs, then defers to
 * the base check.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using FluentValidation;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class CustomerPalletizationModel : BaseModel<CustomerPalletization, IGenericTable<ITableField>>
    {

        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The table row is cached per instance, so only the first access queries. First
                // throws if no metadata row has this entity name.
                if (_table == null)
                {
                    using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, the returned row does not try to load navigation
                        // properties after the context below is disposed.
                        erpDatabaseContainer.Configuration.LazyLoadingEnabled = false;

                        _table = erpDatabaseContainer.Tables.Where(x => x.EntityName == "CustomerPalletization").First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // The as cast yields null, not an exception, when the cached object is not a
                // Table.
                return new TableModel(Table as Table);
            }
        }

        public CustomerPalletizationModel()
        {
        }
        /// <summary>
        /// A call with no arguments binds to the parameterless constructor above, so only an
        /// explicit null reaches this one and gets a fresh entity.
        /// </summary>
        public CustomerPalletizationModel(CustomerPalletization entity = null) : base(entity ?? new CustomerPalletization())
        {
        }

        public override CustomerPalletization GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerPalletization> query = dbContext.CustomerPalletizations;

                if (defaultIncludes != null)
                {
                    // Each path is added in the order given, and a null list means nothing is
                    // eager-loaded.
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // No tracking keeps the result detached from the disposed context, and
                // FirstOrDefault gives null when no row has the id.
                return query
                        .Where(x => x.Id == id)
                        .AsNoTracking()
                        .FirstOrDefault();
            }
        }

        public override IEnumerable<CustomerPalletization> GetEntities(System.Linq.Expressions.Expression<Func<CustomerPalletization, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerPalletization> query = dbContext.CustomerPalletizations;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // ToList runs the query while the context is still open, because a deferred query
                // would run only after disposal.
                return query
                        .Where(predicate)
                        .AsNoTracking()
                        .ToList()
                        .AsEnumerable();
            }
        }


        public override CustomerPalletization Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override CustomerPalletization Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override CustomerPalletization Duplicate(CustomerPalletization entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override bool Validate()
        {
            // The validator is assigned once, so later calls reuse it.
            if (Validator == null)
                Validator = new CustomerPalletizationValidator();

            return base.Validate();
        }
    }
}
