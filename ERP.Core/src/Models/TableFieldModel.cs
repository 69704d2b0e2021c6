/*
 * Wraps a TableField row and adds UI-facing state to it: a bindable Value, a default-export flag,
 * a Visibility and an IsEnabled flag. Reads go through short-lived contexts and return detached
 * entities. Both the field's name and its table's name are translated through the resource lookup,
 * with the stored name as fallback.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models;

public class TableFieldModel : BaseModel<TableField, IGenericTable<ITableField>>
{
    #region Members

    private IGenericTable<ITableField> _table;
    /// <summary>
    /// Holds the field's current value of any type; it is kept on the model only and is never
    /// written to the entity.
    /// </summary>
    private object _value;
    private bool _isDefaultExportableField;

    #endregion

    #region Properties

    public override IGenericTable<ITableField> Table
    {
        get
        {
            if (_table == null)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    // Cached after the first successful lookup; First throws if no row with
                    // EntityName TableField exists in Tables.
                    _table = dbContext.Tables.Where(x => x.EntityName == "TableField").First();
                }
            }

            return _table;
        }
    }
    public object Value
    {
        get => _value;
        set
        {
            _value = value;
            // Raises a change notification so bindings see the new value.
            NotifyPropertyChanged();
        }
    }
    public string Translated
    {
        get
        {
            // With no resource key, the stored name is used without a lookup.
            if (Entity.NameResourceKey != null)
            {
                string result = App.Resources.GetByKey(Entity.NameResourceKey);
                // A lookup that returns the key itself counts as untranslated: if key Fields.Code
                // comes back as Fields.Code, Entity.Name is shown instead.
                if (result == Entity.NameResourceKey) return Entity.Name;
                return result;
            }
            return Entity.Name;
        }
    }
    public string TranslatedTableName
    {
        get
        {
            // Entity.Table is dereferenced without a null check, so the TableField must have been
            // loaded with its Table, for example by passing Table as an include.
            if (Entity.Table.NameResourceKey != null)
            {
                string result = App.Resources.GetByKey(Entity.Table.NameResourceKey);
                if (result == Entity.Table.NameResourceKey) return Entity.Table.Name;
                return result;
            }
            return Entity.Table.Name;
        }
    }
    public bool IsDefaultExportableField
    {
        get => _isDefaultExportableField;
        set
        {
            _isDefaultExportableField = value;
            NotifyPropertyChanged();
        }
    }
    public Visibility Visibility { get; set; }
    /// <summary>
    /// Enabled unless set otherwise.
    /// </summary>
    public bool IsEnabled { get; set; } = true;

    #endregion

    #region Constructors

    public TableFieldModel()
    {
    }

    public TableFieldModel(TableField entity = null) : base(entity ?? new TableField())
    {
    }

    #endregion

    #region Methods

    public override TableField GetEntity(int id, IEnumerable<string> defaultIncludes = null)
    {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            IQueryable<TableField> dbSet = dbContext.TableFields;

            if (defaultIncludes != null)
            {
                foreach (var include in defaultIncludes)
                {
                    dbSet = dbSet.Include(include);
                }
            }

            // Untracked single read that returns null when no field has this id.
            var entity = dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            return entity;
        }
    }

    public override IEnumerable<TableField> GetEntities(Expression<Func<TableField, bool>> predicate, IEnumerable<string> defaultIncludes = null)
    {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            IQueryable<TableField> dbSet = dbContext.TableFields;

            if (defaultIncludes != null)
            {
                foreach (string include in defaultIncludes)
                {
                    dbSet = dbSet.Include(include);
                }
            }

            // Materialized inside the using block so the list outlives the context.
            IEnumerable<TableField> entityList = dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            return entityList;
        }
    }

    public override TableField Duplicate(ErpDatabaseContainer dbContext)
    {
        throw new NotImplementedException();
    }

    public override TableField Duplicate(int id, ErpDatabaseContainer dbContext = null)
    {
        throw new NotImplementedException();
    }

    public override TableField Duplicate(TableField entity, ErpDatabaseContainer dbContext = null)
    {
        throw new NotImplementedException();
    }

    #endregion
}
