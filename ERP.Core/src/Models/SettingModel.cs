/*
 * Wraps a Setting row: loads one setting by id or a filtered list from the selected database,
 * saves it through a caller's context, deletes it by id and validates it with SettingValidator.
 * Each read uses a short-lived context of its own and hands back detached entities. The Setting
 * table metadata is looked up on first access and cached on the instance, and the validator is
 * kept the same way once Validate runs.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models;

public class SettingModel : BaseModel<Setting, IGenericTable<ITableField>>
{
    #region Members

    private IGenericTable<ITableField> _table;

    #endregion

    #region Properties

    public override IGenericTable<ITableField> Table
    {
        get
        {
            // Fetched once per instance; if First finds no Tables row named Setting it throws and
            // the field stays null.
            if (_table == null)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // With lazy loading off, the cached row won't try to query its navigation
                    // properties after this context is disposed.
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    _table = dbContext.Tables.Where(x => x.EntityName == "Setting").First();
                }
            }

            return _table;
        }
    }

    public string Translated
    {
        get
        {
            // Unlike the category model, no fallback text is passed; a null lookup result falls
            // back to Entity.Name.
            string result = App.Resources.GetByKey(Entity.NameResourceKey);
            if (result != null) return result;
            return Entity.Name;
        }
    }


    #endregion

    #region Constructors

    public SettingModel()
    {
    }

    public SettingModel(int settingId, ErpDatabaseContainer dbContext) : base(settingId, dbContext)
    {
    }

    public SettingModel(int settingId, ErpDatabaseContainer dbContext, List<string> includes) : base(settingId, dbContext, includes)
    {
    }

    public SettingModel(Setting entity = null) : base(entity ?? new Setting())
    {
    }

    #endregion

    #region Methods

    public override Setting GetEntity(int id, IEnumerable<string> defaultIncludes = null)
    {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            IQueryable<Setting> dbSet = dbContext.Settings;

            if (defaultIncludes != null)
            {
                foreach (var include in defaultIncludes)
                {
                    dbSet = dbSet.Include(include);
                }
            }

            // The result is detached and is null when the id is missing; only the paths listed in
            // defaultIncludes are loaded as related data.
            var entity = dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            return entity;
        }
    }

    public override IEnumerable<Setting> GetEntities(Expression<Func<Setting, bool>> predicate, IEnumerable<string> defaultIncludes = null)
    {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            IQueryable<Setting> dbSet = dbContext.Settings;

            if (defaultIncludes != null)
            {
                foreach (string include in defaultIncludes)
                {
                    dbSet = dbSet.Include(include);
                }
            }

            // The list is built before the using block disposes the context, so callers can
            // enumerate it afterwards.
            IEnumerable<Setting> entityList = dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            return entityList;
        }
    }

    public override Setting Save(ErpDatabaseContainer dbContext)
    {
        // Detached entities are inserted through Add; tracked ones are updated from the context's
        // recorded changes.
        if (dbContext.Entry(Entity).State == EntityState.Detached)
        {
            dbContext.Settings.Add(Entity);
        }

        int changeCount = dbContext.SaveChanges();

        // Returns the entity only when SaveChanges reports exactly one affected row, otherwise
        // null.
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

        // The context is disposed only when this method created it.
        if (dbContext == null)
        {
            dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            mustDispose = true;
        }

        // First throws if the id is missing, before anything is removed.
        var entity = dbContext.Settings.Where(x => x.Id == id).First();
        dbContext.Settings.Remove(entity);
        var changeCount = dbContext.SaveChanges();
        if (mustDispose) dbContext.Dispose();
        // True only for exactly one deleted row.
        if (changeCount == 1) return true;
        return false;
    }

    public override Setting Duplicate(ErpDatabaseContainer dbContext)
    {
        throw new NotImplementedException();
    }

    public override Setting Duplicate(int id, ErpDatabaseContainer dbContext = null)
    {
        throw new NotImplementedException();
    }

    public override Setting Duplicate(Setting entity, ErpDatabaseContainer dbContext = null)
    {
        throw new NotImplementedException();
    }

    [SuppressMessage("ReSharper", "InconsistentNaming")] 

    public override bool Validate()
    {
        // Keeps any validator already set; otherwise a SettingValidator is created and kept for
        // later calls.
        if (Validator is null)
            Validator = new SettingValidator();
        return base.Validate();
    }

    #endregion
}
