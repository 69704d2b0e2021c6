/*
 * Wraps a ProductGroupProductCategory link record for editing and saving on top of BaseModel.
 * Reads open a short-lived context on the selected connection string and return untracked
 * entities, so changes reach the database only through Save with a context from the caller. Delete
 * uses a passed context or creates and disposes its own. Table metadata is fetched once and cached
 * per instance, while ProductCategory is queried again on every access. Validate installs the
 * matching validator before deferring to the base check.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
  public class ProductGroupProductCategoryModel : BaseModel<ProductGroupProductCategory, IGenericTable<ITableField>>
  {
    private IGenericTable<ITableField> _table;

    #region Properties

    public ProductCategory ProductCategory
    {
      get
      {
        // Skips the query when IsNullOrZero holds for the id; otherwise each access opens a new
        // context and runs one query.
        if (((int?)Entity.ProductCategoryId).IsNullOrZero())
          return null;

        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return dbContext.ProductCategories.Where(x => x.Id == Entity.ProductCategoryId).FirstOrDefault();
        }
      }
    }

    #endregion Properties

    #region Fields

    public override IGenericTable<ITableField> Table
    {
      get
      {
        // Looked up once and then cached; First throws if no Tables row has this entity name. Lazy
        // loading is off because the context is disposed before the cached table is used.
        if (_table == null)
        {
          using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            dbContext.Configuration.LazyLoadingEnabled = false;
            _table = dbContext.Tables.Where(x => x.EntityName == "ProductGroupProductCategory").First();
          }
        }
        return _table;
      }
    }

    public TableModel TableModel
    {
      // A new TableModel is built on each access; if Table is not a Table instance the cast yields
      // null.
      get { return new TableModel(Table as Table); }
    }

    #endregion Fields

    #region Constructors

    public ProductGroupProductCategoryModel()
    {
    }

    public ProductGroupProductCategoryModel(
      int productGroupProductCategoryId, ErpDatabaseContainer dbContext)
      : base(productGroupProductCategoryId, dbContext)
    {
    }

    public ProductGroupProductCategoryModel(ProductGroupProductCategory entity = null)
      : base(entity ?? new ProductGroupProductCategory())
    {
    }

    #endregion Constructors

    public override ProductGroupProductCategory GetEntity(int id, IEnumerable<string> defaultIncludes = null)
    {
      using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        IQueryable<ProductGroupProductCategory> query = dbContext.ProductGroupsProductCategories;

        // Include paths are strings, so a misspelt path fails only when the query runs.
        if (defaultIncludes != null)
        {
          foreach (string propPath in defaultIncludes)
          {
            query = query.Include(propPath);
          }
        }
        // Untracked, so the entity stays detached once the context closes; returns null when no
        // row has the id.
        return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
      }
    }

    public override IEnumerable<ProductGroupProductCategory> GetEntities(System.Linq.Expressions.Expression<Func<ProductGroupProductCategory, bool>> predicate, IEnumerable<string> defaultIncludes = null)
    {
      using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        IQueryable<ProductGroupProductCategory> query = dbContext.ProductGroupsProductCategories;

        if (defaultIncludes != null)
        {
          foreach (string propPath in defaultIncludes)
          {
            query = query.Include(propPath);
          }
        }
        // ToList runs the query before the context is disposed, so the caller gets loaded rows
        // rather than a query bound to a closed context.
        return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
      }
    }

    public override ProductGroupProductCategory Save(ErpDatabaseContainer dbContext)
    {
      // A detached entity is added as a new row; one this context already tracks is saved with its
      // pending changes.
      if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
      {
        dbContext.ProductGroupsProductCategories.Add(Entity);
      }

      var result = dbContext.SaveChanges();

      // Success means exactly one row changed; zero or several changed rows give null, even though
      // several may have been written.
      if (result == 1)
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
      return Delete(this.Entity.Id, dbContext);
    }

    public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
    {
      var disposeContext = false;

      // Only a context created here is disposed; a passed one stays open for the caller.
      if (dbContext == null)
      {
        dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        disposeContext = true;
      }

      // First throws when no row has the id, so a missing id raises instead of returning false.
      var entity = dbContext.ProductGroupsProductCategories.Where(x => x.Id == id).First();

      dbContext.ProductGroupsProductCategories.Remove(entity);
      var result = dbContext.SaveChanges();

      if (disposeContext)
        dbContext.Dispose();

      if (result == 1)
        return true;
      else
        return false;
    }

    public override ProductGroupProductCategory Duplicate(ErpDatabaseContainer dbContext)
    {
      throw new NotImplementedException();
    }

    public override ProductGroupProductCategory Duplicate(int id, ErpDatabaseContainer dbContext = null)
    {
      throw new NotImplementedException();
    }

    public override ProductGroupProductCategory Duplicate(ProductGroupProductCategory entity, ErpDatabaseContainer dbContext = null)
    {
      throw new NotImplementedException();
    }

    public override bool Validate()
    {
      // The validator is created once, on first validation, and reused afterwards.
      if (this.Validator == null)
        this.Validator = new ProductGroupProductCategoryValidator();

      return base.Validate();
    }
  }
}
