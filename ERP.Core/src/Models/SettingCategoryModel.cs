/*
 * Wraps a SettingCategory row for the ERP layer: reads one or many categories from the selected
 * database, inserts or updates them, deletes them by id and validates them. Reads open and dispose
 * their own context and return untracked entities. Save takes the caller's context, and Delete
 * uses the caller's context or a private one. The table metadata and the validator are each
 * created on first use and then kept on the instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models;

public class SettingCategoryModel : BaseModel<SettingCategory, IGenericTable<ITableField>>
{
    #region Members

    /// <summary>
    /// Cached metadata row for the SettingCategory table, filled by the Table getter on first read.
    /// </summary>
    private IGenericTable<ITableField> _table;

    #endregion

    #region Properties

    public override IGenericTable<ITableField> Table
    {
        get
        {
            // The lookup runs once per instance; First throws if no Tables row has EntityName
            // SettingCategory, which leaves the cache empty so the next read retries.
            if (_table == null)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading is off so the cached row never tries to load navigation
                    // properties through the context that is disposed at the end of this block.
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    _table = dbContext.Tables.Where(x => x.EntityName == "SettingCategory").First();
                }
            }

            return _table;
        }
    }
    /// <summary>
    /// Every read runs a fresh query on the shared App.DatabaseContext and builds a new collection,
    /// so edits to a returned collection are not kept. It yields the non-deleted categories whose
    /// parent id equals this Entity.Id, each with its Settings loaded and wrapped in a new model.
    /// </summary>
    public ObservableCollection<SettingCategoryModel> ChildrenSettingCategoryModels => new ObservableCollection<SettingCategoryModel>(App.DatabaseContext.SettingCategories.Include("Settings").Where(x => !x.IsDeleted && x.FatherSettingCategoryId == Entity.Id).ToList().Select(x => new SettingCategoryModel(x)));

    public string Translated
    {
        get
        {
            // Entity.Name is passed as the lookup's fallback; if the lookup still yields null, the
            // name is returned directly.
            string result = App.Resources.GetByKey(Entity.NameResourceKey, Entity.Name);
            if (result != null) return result;
            return Entity.Name;
        }
    }


    #endregion

    #region Constructors

    public SettingCategoryModel()
    {
    }

    public SettingCategoryModel(int settingCategoryId, ErpDatabaseContainer dbContext) : base(settingCategoryId, dbContext)
    {
    }

    public SettingCategoryModel(int settingCategoryId, ErpDatabaseContainer dbContext, List<string> includes) : base(settingCategoryId, dbContext, includes)
    {
    }

    public SettingCategoryModel(SettingCategory entity = null) : base(entity ?? new SettingCategory())
    {
    }

    #endregion

    #region Methods

    public override SettingCategory GetEntity(int id, IEnumerable<string> defaultIncludes = null)
    {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            IQueryable<SettingCategory> dbSet = dbContext.SettingCategories;

            // A null include list means no related entities are loaded; otherwise each include
            // path is chained onto the query in turn.
            if (defaultIncludes != null)
            {
                foreach (var include in defaultIncludes)
                {
                    dbSet = dbSet.Include(include);
                }
            }

            // AsNoTracking and the disposed context leave the result detached; FirstOrDefault
            // gives null when no row has this id.
            var entity = dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            return entity;
        }
    }

    public override IEnumerable<SettingCategory> GetEntities(Expression<Func<SettingCategory, bool>> predicate, IEnumerable<string> defaultIncludes = null)
    {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            IQueryable<SettingCategory> dbSet = dbContext.SettingCategories;

            if (defaultIncludes != null)
            {
                foreach (string include in defaultIncludes)
                {
                    dbSet = dbSet.Include(include);
                }
            }

            // ToList materializes the rows before the context is disposed, and the predicate stays
            // an expression so it is translated into the SQL query.
            IEnumerable<SettingCategory> entityList = dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            return entityList;
        }
    }

    public override SettingCategory Save(ErpDatabaseContainer dbContext)
    {
        // An entity this context isn't tracking is added, so it is saved as an insert; a tracked
        // one is saved with whatever changes the context has recorded.
        if (dbContext.Entry(Entity).State == EntityState.Detached)
        {
            dbContext.SettingCategories.Add(Entity);
        }

        int changeCount = dbContext.SaveChanges();

        // Only exactly one written row counts as success; zero rows, or extra rows from related
        // entities saved alongside, give null even though SaveChanges has run.
        if (changeCount == 1) return Entity;
        return null;
    }

    public override bool Delete(ErpDatabaseContainer dbContext)
    {
        return Delete(Entity.Id, dbContext);
    }

    public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
    {
        bool mustDispose = false;

        // Without a caller context a private one is opened and disposed here; a caller's context
        // is left open.
        if (dbContext == null)
        {
            dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            mustDispose = true;
        }

        // First throws when no category has this id.
        var entity = dbContext.SettingCategories.Where(x => x.Id == id).First();
        dbContext.SettingCategories.Remove(entity);
        var changeCount = dbContext.SaveChanges();
        if (mustDispose) dbContext.Dispose();
        if (changeCount == 1) return true;
        return false;
    }

    public override SettingCategory Duplicate(ErpDatabaseContainer dbContext)
    {
        throw new NotImplementedException();
    }

    public override SettingCategory Duplicate(int id, ErpDatabaseContainer dbContext = null)
    {
        throw new NotImplementedException();
    }

    public override SettingCategory Duplicate(SettingCategory entity, ErpDatabaseContainer dbContext = null)
    {
        throw new NotImplementedException();
    }

    [SuppressMessage("ReSharper", "InconsistentNaming")] 

    public override bool Validate()
    {
        // The validator is assigned only when none is set, so one given earlier is kept, and then
        // base.Validate is called.
        if (Validator is null)
            Validator = new SettingCategoryValidator();
        return base.Validate();
    }

    #endregion
}
