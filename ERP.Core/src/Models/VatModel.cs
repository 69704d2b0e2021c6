/*
 * Wraps a Vat entity with lookups, saving, deletion and validation. Reads use their own
 * short-lived context and return untracked entities. Save uses the caller's context, and Delete
 * uses the caller's context or, when given none, one it creates and disposes itself. The Table
 * property caches the Vat metadata row per instance, and GetDefaultId finds the default rate's id
 * without needing a model instance.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class VatModel : BaseModel<Vat, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no metadata row is named Vat. Lazy loading is off
                        // because the context closes right after this query, and the row then
                        // stays cached on this instance.
                        _table = dbContext.Tables.Where(x => x.EntityName == "Vat").First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel => new TableModel(Table as Table);

        public VatModel()
        {
        }

        public VatModel(int vatId, ErpDatabaseContainer dbContext) : base(vatId, dbContext)
        {
        }

        public VatModel(Vat entity = default(Vat)) : base(entity ?? new Vat())
        {
        }

        public override Vat GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var result = dbContext.Vats.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        result = result.Include(item);
                    }
                }
                return result.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }

        public override IEnumerable<Vat> GetEntities(Expression<Func<Vat, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var result = dbContext.Vats.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        result = result.Include(item);
                    }
                }
                // ToList materializes the results before disposal of the context.
                return result.AsNoTracking().Where(predicate).ToList().AsEnumerable();
            }
        }

        public override Vat Save(ErpDatabaseContainer dbContext)
        {
            // An entity the context does not track yet is added as new; an attached one is saved
            // with whatever state the context already holds for it.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Vats.Add(Entity);
            }
            int result = dbContext.SaveChanges();
            // Only exactly one affected row counts as success. An attached entity with no changes
            // gives 0, and extra rows written alongside it give more than 1; both cases return
            // null.
            return result == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the wrapped entity's Id through the caller's context.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool dispose = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dispose = true;
            }
            // First throws when no Vat has this id, so a missing id raises an exception rather
            // than returning false.
            var queryResult = dbContext.Vats.Where(x => x.Id == id).First();
            dbContext.Vats.Remove(queryResult);
            int result = dbContext.SaveChanges();
            if (dispose)
            {
                dbContext.Dispose();
            }
            // True only when SaveChanges reports exactly one row affected.
            return result == 1 ? true : false;
        }

        public override bool Validate()
        {
            // The VatValidator is created only on first use, and a Validator assigned earlier is
            // kept.
            if (Validator == null)
            {
                Validator = new VatValidator();
            }
            return base.Validate();
        }

        public static int GetDefaultId()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Returns 0 when no undeleted default exists. When several exist, which id comes
                // back is not fixed, because the query has no ordering.
                return dbContext.Vats.Where(x=>x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            }
        }
    }
}
