/*
 * Wraps a SensibleUserMenuItem entity, which holds a UserId, an optional RoleId and a MenuItemId,
 * for display and persistence. Display properties lazily cache user and role models and translate
 * menu item names through App.Resources. They also use GetFatherMenuItem to walk up the
 * MainMenuItemId chain, building a dotted ancestor path and finding the top item whose menu
 * decides the type label. Reads use short-lived untracked containers. Save works on a context
 * supplied by the caller, and Delete creates and disposes its own context when none is given.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database.Authentication;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public class SensibleUserMenuItemModel : BaseModel<SensibleUserMenuItem, IGenericTable<ITableField>>
    {
        private UserModel _userModel;
        private RoleModel _roleModel;
        /// <summary>
        /// Built from SessionHandler.GetUser on the first read and then cached, so a later change
        /// of UserId is not reflected.
        /// </summary>
        public UserModel UserModel
        {
            get
            {
                if (this._userModel == null)
                {
                    this._userModel = new UserModel(SessionHandler.GetUser(this.Entity.UserId));
                }
                return this._userModel;
            }
        }

        /// <summary>
        /// Built and cached only when IsNullOrZero is false for RoleId. Otherwise null is returned,
        /// and creation is tried again on each read.
        /// </summary>
        public RoleModel RoleModel
        {
            get
            {
                if (this._roleModel == null && !this.Entity.RoleId.IsNullOrZero())
                {
                    this._roleModel = new RoleModel(this.Entity.RoleId.GetValueOrDefault(), new AuthenticationDatabaseContainer());
                }
                return this._roleModel;
            }
        }

        /// <summary>
        /// Requires Entity.MenuItem to be loaded. A non-empty NameResourceKey is resolved through
        /// App.Resources; otherwise the stored Name is used.
        /// </summary>
        public string MenuItemName
        {
            get
            { 
                if (!string.IsNullOrEmpty(this.Entity.MenuItem.NameResourceKey))
                {
                    return App.Resources.GetByKey(this.Entity.MenuItem.NameResourceKey);
                }
                return this.Entity.MenuItem.Name;
            }
        }
        /// <summary>
        /// Returns only the dotted ancestor path that GetFatherMenuItem produces. MenuItemId must
        /// have a value, because Value is read directly.
        /// </summary>
        public string FatherPath
        {
            get
            {
                using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    string fatherPath;
                    GetFatherMenuItem(this.Entity.MenuItemId.Value, out fatherPath);
                    return fatherPath;
                }
            }
        }

        /// <summary>
        /// Labels the item by the menu of its top ancestor. The label is Grey when that menu's Name
        /// is Settings and Blue otherwise, including when no menu matches.
        /// </summary>
        public string MenuType
        {
            get
            {
                using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    string fatherPath;

                    var menuItem = GetFatherMenuItem(this.Entity.MenuItemId.Value, out fatherPath);

                    var menu = erpDatabaseContainer.Menus.Where(x => x.Id == menuItem.MenuId).AsNoTracking().FirstOrDefault();
                    return menu != null && menu.Name == "Settings" ? App.Resources.GetByKey("EntityTypes.MenuType.Grey.Label") : App.Resources.GetByKey("EntityTypes.MenuType.Blue.Label");
                }
            }
        }

        /// <summary>
        /// Follows MainMenuItemId links until it reaches an item without a parent, appending each
        /// ancestor's name and returning that top item. The path leaves out the starting item's own
        /// name and lists the nearest parent first. For C under B under A, the path is B.A and A is
        /// returned. An item with no parent returns itself with an empty path.
        /// </summary>
        public static MenuItem GetFatherMenuItem(int menuItemId, out string translatedPath)
        {
            using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                translatedPath = string.Empty;
                var menuItem = erpDatabaseContainer.MenuItems.Where(x => x.Id == menuItemId).AsNoTracking().FirstOrDefault();

                while (!menuItem.MainMenuItemId.IsNullOrZero())
                {
                    menuItem = erpDatabaseContainer.MenuItems.Where(x => x.Id == menuItem.MainMenuItemId.Value).AsNoTracking().FirstOrDefault();
                    // When GetByKey returns the key itself, that is taken as a missing translation
                    // and the stored Name is used instead.
                    var name = App.Resources.GetByKey(menuItem.NameResourceKey) == menuItem.NameResourceKey ? menuItem.Name : App.Resources.GetByKey(menuItem.NameResourceKey);
                    if (!string.IsNullOrEmpty(translatedPath))
                    {
                        translatedPath += ".";
                    }
                    translatedPath += name;
                }

                return menuItem;
            }
        }

        public SensibleUserMenuItemModel(int sensibleUserMenuItemId, ErpDatabaseContainer dbContext, List<string> includes)
             : base(sensibleUserMenuItemId, dbContext, includes)
        {
        }

        public SensibleUserMenuItemModel(int sensibleUserMenuItemId, ErpDatabaseContainer dbContext)
             : base(sensibleUserMenuItemId, dbContext)
        {
        }

        public SensibleUserMenuItemModel(SensibleUserMenuItem entity = null)
            : base(entity ?? new SensibleUserMenuItem())
        {
        }


        #region Override Methods

        public override SensibleUserMenuItem GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SensibleUserMenuItem> dbSet = erpDatabaseContainer.SensibleUserMenuItems;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }

                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<SensibleUserMenuItem> GetEntities(Expression<Func<SensibleUserMenuItem, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SensibleUserMenuItem> dbSet = erpDatabaseContainer.SensibleUserMenuItems;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }
                return dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override SensibleUserMenuItem Save(ErpDatabaseContainer dbContext)
        {
            // Adds the entity only when it is detached, so an entity already attached to this
            // context is saved as an update instead of being inserted again.
            if (dbContext.Entry(this.Entity).State == EntityState.Detached)
            {
                dbContext.SensibleUserMenuItems.Add(this.Entity);
            }
            // Counts as success only when SaveChanges reports exactly one written entry. Zero or
            // several entries return null.
            int saveResult = dbContext.SaveChanges();
            if (saveResult == 1)
            {
                return this.Entity;
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(base.Entity.Id, dbContext);
        }

        /// <summary>
        /// Uses the given context, or creates its own and disposes it afterwards. First throws
        /// InvalidOperationException when no row has the id. Returns true only when exactly one
        /// entry was written.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool dispose = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dispose = true;
            }
            var sensibleUserMenuItem = dbContext.SensibleUserMenuItems.Where(x => x.Id == id).First();
            dbContext.SensibleUserMenuItems.Remove(sensibleUserMenuItem);
            int deleteResult = dbContext.SaveChanges();
            if (dispose)
            {
                dbContext.Dispose();
            }
            if (deleteResult == 1)
            {
                return true;
            }
            return false;
        }

        public override bool Validate()
        {
            // Assigns the validator on first use so that base.Validate has one to run.
            if (this.Validator == null)
            {
                this.Validator = new SensibleUserMenuItemValidator();
            }
            return base.Validate();
        }
        #endregion
    }
}
