/*
 * Model for a ProductSheetDetailScoreType record that exposes the entity's Value as both an int
 * and editable text, plus a VisualValue held only in this instance. Reads open short-lived
 * contexts and return untracked entities; Save and Delete report success only when exactly one row
 * changes. Table metadata is cached after one lookup, and Validate installs its validator before
 * the base check.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
  public class ProductSheetDetailScoreTypeModel : BaseModel<ProductSheetDetailScoreType, IGenericTable<ITableField>>
  {
    private IGenericTable<ITableField> _table;
    private int _visualValue;

    #region Properties

    public override IGenericTable<ITableField> Table
    {
      get
      {
        // Looked up once and cached; First throws if no Tables row has this entity name, and lazy
        // loading is off since the context closes before the table is used.
        if (_table == null)
        {
          using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            dbContext.Configuration.LazyLoadingEnabled = false;
            _table = dbContext.Tables.Where(x => x.EntityName == "ProductSheetDetailScoreType").First();
          }
        }
        return _table;
      }
    }

    /// <summary>
    /// Kept only in this model and never copied to the entity, so Save does not store it.
    /// </summary>
    public int VisualValue
    {
      get
      {
        return _visualValue;
      }
      set
      {
        _visualValue = value;
        NotifyPropertyChanged("VisualValue");
      }
    }

    /// <summary>
    /// Reads and writes straight through to Entity.Value.
    /// </summary>
    public int Value
    {
      get
      {
        return Entity.Value;
      }
      set
      {
        Entity.Value = value;
        NotifyPropertyChanged("Value");
      }
    }

    public string StringValue
    {
      get
      {
        return this.Value.ToString();
      }
      set
      {
        // Null or empty text sets 0; text that fails to parse also sets 0, because TryParse leaves
        // result at 0 on failure. For example "7" gives 7 and "12a" gives 0.
        bool isEmpty = string.IsNullOrEmpty(value);
        if (!isEmpty)
        {
          int result;
          Int32.TryParse(value, out result);
          this.Value = result;
        }
        else
        {
          this.Value = 0;
        }

        // Both names are raised so listeners of either the text or the number see the change.
        NotifyPropertyChanged("StringValue");
        NotifyPropertyChanged("Value");
      }
    }

    #endregion Properties

    #region Constructors

    public ProductSheetDetailScoreTypeModel()
    {
    }

    public ProductSheetDetailScoreTypeModel(int ProductSheetDetailScoreTypeId, ErpDatabaseContainer dbContext)
      : base(ProductSheetDetailScoreTypeId, dbContext)
    {
    }

    public ProductSheetDetailScoreTypeModel(ProductSheetDetailScoreType entity = null)
      : base(entity ?? new ProductSheetDetailScoreType())
    {
    }

    #endregion Constructors

    public override ProductSheetDetailScoreType GetEntity(int id, IEnumerable<string> defaultIncludes = null)
    {
      using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        IQueryable<ProductSheetDetailScoreType> query = dbContext.ProductSheetDetailsScoreTypes;

        if (defaultIncludes != null)
        {
          foreach (string propPath in defaultIncludes)
          {
            query = query.Include(propPath);
          }
        }
        // Untracked, so the entity is detached after the context closes; null when no row has the
        // id.
        return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
      }
    }

    public override IEnumerable<ProductSheetDetailScoreType> GetEntities(System.Linq.Expressions.Expression<Func<ProductSheetDetailScoreType, bool>> predicate, IEnumerable<string> defaultIncludes = null)
    {
      using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        IQueryable<ProductSheetDetailScoreType> query = dbContext.ProductSheetDetailsScoreTypes;

        if (defaultIncludes != null)
        {
          foreach (string propPath in defaultIncludes)
          {
            query = query.Include(propPath);
          }
        }
        // ToList loads the rows before the context is disposed.
        return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
      }
    }

    public override ProductSheetDetailScoreType Save(ErpDatabaseContainer dbContext)
    {
      // A detached entity is inserted; one already tracked by this context is saved with its
      // changes.
      if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
      {
        dbContext.ProductSheetDetailsScoreTypes.Add(Entity);
      }

      var result = dbContext.SaveChanges();

      // Exactly one changed row counts as success; any other count gives null.
      if (result == 1)
        return Entity;
      else
        return null;
    }

    public override bool Delete(ErpDatabaseContainer dbContext)
    {
      return Delete(this.Entity.Id, dbContext);
    }

    public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
    {
      var disposeContext = false;

      // Only a context created here is disposed; a passed context is left open for the caller.
      if (dbContext == null)
      {
        dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        disposeContext = true;
      }

      // First throws when no row has the id rather than returning false.
      var entity = dbContext.ProductSheetDetailsScoreTypes.Where(x => x.Id == id).First();

      dbContext.ProductSheetDetailsScoreTypes.Remove(entity);
      var result = dbContext.SaveChanges();

      if (disposeContext)
        dbContext.Dispose();

      if (result == 1)
        return true;
      else
        return false;
    }

    public override ProductSheetDetailScoreType Duplicate(ErpDatabaseContainer dbContext)
    {
      throw new NotImplementedException();
    }

    public override ProductSheetDetailScoreType Duplicate(int id, ErpDatabaseContainer dbContext = null)
    {
      throw new NotImplementedException();
    }

    public override ProductSheetDetailScoreType Duplicate(ProductSheetDetailScoreType entity, ErpDatabaseContainer dbContext = null)
    {
      throw new NotImplementedException();
    }

    public override bool Validate()
    {
      // The validator is created on first use and reused afterwards.
      if (this.Validator == null)
        this.Validator = new ProductSheetDetailScoreTypeValidator();

      return base.Validate();
    }
  }
}
