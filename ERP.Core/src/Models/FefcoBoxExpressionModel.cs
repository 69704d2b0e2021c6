/*
 * Wraps a FefcoBoxExpression row for editing and persistence, and adds a role that decides whether
 * its Expression is used. Constructors derive the role from the loaded Expression, where empty
 * text gives the Required setting id and anything else gives Calculated. They assign it through
 * RoleId, whose setter looks up the role's translated label, clears the Expression for the
 * Required role and raises change notifications. Translation properties query ComboBoxItems in a
 * fresh context on each read. Table lookup, queries, Save, Delete and Validate follow the same
 * pattern as the Brand model.
 */
namespace ERP.Core.Models
{
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using ERP.Domain.Utilities.MathExtensions;

    public class FefcoBoxExpressionModel : BaseModel<FefcoBoxExpression, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Id of the ComboBoxItem chosen as this expression's role; it is zero until a role is
        /// assigned.
        /// </summary>
        private int _roleId;

        private string _roleTranslation;

        private bool _isExpressionEnabled;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The row is cached after the first read; First throws when no Tables row has
                // EntityName "FefcoBoxExpression".
                if (this._table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
            // Lazy loading is off so navigation properties on the cached row do not try to load
            // through the disposed context.
            dbContext.Configuration.LazyLoadingEnabled = false;

                        this._table = dbContext.Tables.Where(x => x.EntityName == "FefcoBoxExpression").First();
                    }
                }

                return this._table;
            }
        }

        public TableModel TableModel => new TableModel(this.Table as Table);

        public int RoleId
        {
            get
            {
                return this._roleId;
            }

            set
            {
                this._roleId = value;

                // Zero skips the database; any other id must exist in ComboBoxItems, or First
                // throws before the notifications below run.
                if (value.IsNullOrZero())
                {
                    this.RoleTranslation = string.Empty;
                }
                else
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
            dbContext.Configuration.LazyLoadingEnabled = false;

                        var roleComboBoxItem = new ComboBoxItemModel(dbContext.ComboBoxItems.Where(x => x.Id == value).AsNoTracking().First());
                        // This goes through the RoleTranslation setter, which only stores the
                        // text; the getter re-queries using RoleId.
                        this.RoleTranslation = roleComboBoxItem.Translated;
                    }
                }

                // Assigning the Required setting id blanks the stored Expression, so switching a
                // Calculated expression to Required discards its formula text.
                if (value == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionRoles:Required"))
                {
                    this.Entity.Expression = "";
                    this.IsExpressionEnabled = true;
                }
                else
                {
                    this.IsExpressionEnabled = false;
                }

                // Notifications come last so listeners see the new id, translation and Expression
                // together.
                this.NotifyPropertyChanged("RoleId");
                this.NotifyPropertyChanged("RoleTranslation");
            }
        }

        public string RoleTranslation
        {
            get
            {
                // The value is read from ComboBoxItems on every call, not from _roleTranslation;
                // zero gives an empty string.
                if (this.RoleId.IsNullOrZero())
                {
                    return string.Empty;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
            dbContext.Configuration.LazyLoadingEnabled = false;

                    var roleComboBoxItem = new ComboBoxItemModel(dbContext.ComboBoxItems.Where(x => x.Id == this.RoleId).AsNoTracking().First());
                    return roleComboBoxItem.Translated;
                }
            }

            set
            {
                this._roleTranslation = value;

                this.NotifyPropertyChanged("RoleTranslation");
            }
        }

        public string FieldPathTranslation
        {
            get
            {
                // The result is empty when the entity has no field path; otherwise the item's
                // translated text is fetched anew on each read.
                if (this.Entity.FieldPathId.IsNullOrZero())
                {
                    return string.Empty;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
            dbContext.Configuration.LazyLoadingEnabled = false;

                    var fieldPathComboBoxItem = new ComboBoxItemModel(dbContext.ComboBoxItems.Where(x => x.Id == this.Entity.FieldPathId).AsNoTracking().First());
                    return fieldPathComboBoxItem.Translated;
                }
            }
        }

        public bool IsExpressionEnabled
        {
            get
            {
                // This is true only when RoleId equals the Calculated setting id; the backing
                // field written by the setter plays no part here.
                return this.RoleId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionRoles:Calculated");
            }

            set
            {
                // The setter records the value and raises the notification so bound views re-read
                // the computed getter.
                this._isExpressionEnabled = value;

                this.NotifyPropertyChanged("IsExpressionEnabled");
            }
        }

        public FefcoBoxExpressionModel()
            : base()
        {
        }

        public FefcoBoxExpressionModel(int fefcoBoxExpressionId, ErpDatabaseContainer dbContext)
            : base(fefcoBoxExpressionId, dbContext)
        {
            // The base constructor loads Entity by id, and the role is then derived from the
            // Expression: empty text selects Required, anything else Calculated. Assigning through
            // RoleId runs the setter's lookup and notifications.
            if (this.Entity != null)
            {
                if (this.Entity.Expression.Length == 0)
                {
                    this.RoleId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionRoles:Required");
                }
                else
                {
                    this.RoleId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionRoles:Calculated");
                }
            }
        }

        public FefcoBoxExpressionModel(int fefcoBoxExpressionId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(fefcoBoxExpressionId, dbContext, includes)
        {
            // This uses the same derivation as the constructor above, after loading with the given
            // include paths.
            if (this.Entity != null)
            {
                if (this.Entity.Expression.Length == 0)
                {
                    this.RoleId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionRoles:Required");
                }
                else
                {
                    this.RoleId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionRoles:Calculated");
                }
            }
        }

        public FefcoBoxExpressionModel(FefcoBoxExpression entity = null)
            : base(entity != null ? entity : new FefcoBoxExpression())
        {
            // With no entity passed, a new blank one is used and RoleId stays zero. A null
            // Expression falls to the Calculated branch, since only a non-null empty string
            // selects Required. For example, Expression "" gives Required, and the setter then
            // sets Expression to "" again.
            if (entity != null)
            {
                if (entity.Expression != null && entity.Expression.Length == 0)
                {
                    this.RoleId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionRoles:Required");
                }
                else
                {
                    this.RoleId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionRoles:Calculated");
                }
            }
        }

        public override FefcoBoxExpression GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FefcoBoxExpression> result = dbContext.FefcoBoxExpressions;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }
                }

                // The result is detached, or null when no row has this id.
                return result.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<FefcoBoxExpression> GetEntities(System.Linq.Expressions.Expression<System.Func<FefcoBoxExpression, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FefcoBoxExpression> result = dbContext.FefcoBoxExpressions;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }
                }

                // The results are materialized with ToList before the context is disposed.
                return result.Where(predicate).AsNoTracking().ToList().AsEnumerable<FefcoBoxExpression>();
            }
        }

        public override FefcoBoxExpression Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added and thus inserted, while one tracked by dbContext is
            // updated by SaveChanges. Exactly one affected row returns the entity; any other count
            // returns null.
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.FefcoBoxExpressions.Add(this.Entity);
            }

            int rowsAffected = dbContext.SaveChanges();

            return rowsAffected == 1 ? this.Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // This deletes by id, reloading the row in dbContext.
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

            // First throws when no row has this id; only a context created here is disposed
            // afterwards.
            var fefcoBoxExpressionToRemove = dbContext.FefcoBoxExpressions.Where(x => x.Id == id).First();

            dbContext.FefcoBoxExpressions.Remove(fefcoBoxExpressionToRemove);

            int rowsAffected = dbContext.SaveChanges();
            if (localDbContext)
            {
                dbContext.Dispose();
            }

            return rowsAffected == 1 ? true : false;
        }

        public override bool Validate()
        {
            // A validator set earlier is kept; FefcoBoxExpressionValidator is created only when
            // none exists.
            if (this.Validator == null)
            {
                this.Validator = new FefcoBoxExpressionValidator();
            }

            return base.Validate();
        }
    }
}
