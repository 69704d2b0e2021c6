/*
 * Loads, saves, deletes and validates Brand rows through the Entity Framework container, and also
 * fetches the metadata row that describes the Brand table. Reads open their own short-lived
 * context and return untracked entities. Save works in a context that the caller passes and owns,
 * while Delete uses the caller's context or creates and disposes one of its own. Validate plugs
 * BrandValidator into the base validation on first use.
 */
namespace ERP.Core.Models
{
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    using ERP.Database;
    using ERP.Domain;

    public class BrandModel : BaseModel<ERP.Database.Brand, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The row is loaded once and cached in _table; First throws when no Tables row has
                // EntityName "Brand".
                if (this._table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
            // Lazy loading is turned off so navigation properties on the cached row do not try to
            // load through this context after it is disposed.
            dbContext.Configuration.LazyLoadingEnabled = false;

                        this._table = dbContext.Tables.Where(x => x.EntityName == "Brand").First();
                    }
                }

                return this._table;
            }
        }

        public TableModel TableModel => new TableModel(this.Table as Table);

        public BrandModel()
            : base()
        {
        }

        public BrandModel(int brandId, ErpDatabaseContainer dbContext)
            : base(brandId, dbContext)
        {
        }

        public BrandModel(ERP.Database.Brand entity = null)
            : base(entity != null ? entity : new ERP.Database.Brand())
        {
        }

        public override ERP.Database.Brand GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ERP.Database.Brand> result = dbContext.Brands;

                if (defaultIncludes != null)
                {
                    // Each include path is added in order before filtering, so the listed related
                    // entities are loaded in the same query.
                    foreach (string include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }
                }

                // AsNoTracking returns a detached entity, and FirstOrDefault gives null when no
                // row has this id.
                return result.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<ERP.Database.Brand> GetEntities(System.Linq.Expressions.Expression<System.Func<ERP.Database.Brand, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ERP.Database.Brand> result = dbContext.Brands;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }
                }

                // ToList runs the query before the using block disposes the context; a deferred
                // sequence would fail when enumerated later.
                return result.Where(predicate).AsNoTracking().ToList().AsEnumerable<ERP.Database.Brand>();
            }
        }

        public override ERP.Database.Brand Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached entity is added, which makes EF insert it; an entity this context
            // already tracks is left alone, and its changes are written as an update.
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Brands.Add(this.Entity);
            }

            int rowsAffected = dbContext.SaveChanges();

            // Any count other than one, for example zero when nothing changed, yields null.
            return rowsAffected == 1 ? this.Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // This removes by id, so the row is reloaded in dbContext rather than Entity itself
            // being attached.
            return this.Delete(this.Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool localDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                localDbContext = true;
            }

            var brandToRemove = dbContext.Brands.Where(x => x.Id == id).First();

            dbContext.Brands.Remove(brandToRemove);

            int rowsAffected = dbContext.SaveChanges();
            // Only a context created here is disposed; a caller's context stays open.
            if (localDbContext)
            {
                dbContext.Dispose();
            }

            return rowsAffected == 1 ? true : false;
        }

        public override bool Validate()
        {
            if (this.Validator == null)
            {
                this.Validator = new BrandValidator();
            }

            return base.Validate();
        }
    }
}
