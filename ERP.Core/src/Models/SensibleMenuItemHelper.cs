using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    /// <summary>
    /// The menu rights of the signed-in user (rows of <c>SensibleUserMenuItems</c>). The user's own
    /// rows win over those of the user's role; among them the row of the menu item counts, else the
    /// fallback row (no menu item; a role's with add, edit and list off, a user's with add, view and
    /// edit off). No row means no restriction.
    /// </summary>
    public static class SensibleMenuItemHelper
    {
        /// <summary>
        /// The rows that hold the rights of this user: the user's own when there are any, else the
        /// role's.
        /// </summary>
        public static List<SensibleUserMenuItem> GetSensibleUserMenuItems(ErpDatabaseContainer dbContext, int userId, int roleId)
        {
            var userRows = dbContext.SensibleUserMenuItems.AsNoTracking().Where(x => !x.IsDeleted && x.UserId == userId).ToList();
            if (userRows.Any())
                return userRows;
            return dbContext.SensibleUserMenuItems.AsNoTracking().Where(x => !x.IsDeleted && x.RoleId == roleId).ToList();
        }

        /// <summary>
        /// The row that rules the menu item among <paramref name="rows"/>; null when none does.
        /// </summary>
        public static SensibleUserMenuItem Resolve(IEnumerable<SensibleUserMenuItem> rows, int menuItemId)
        {
            var list = rows.Where(x => !x.IsDeleted).ToList();
            return list.FirstOrDefault(x => x.MenuItemId == menuItemId)
                ?? list.FirstOrDefault(x => x.MenuItemId == null && !x.CanAdd && !x.CanEdit && (x.UserId != null ? !x.CanView : !x.CanSeeList));
        }

        /// <summary>
        /// The signed-in user's row for the screen named by its class name; null when nobody is
        /// signed in or nothing restricts it.
        /// </summary>
        public static SensibleUserMenuItem GetSensibleUserMenuItem(string userControlFullName)
        {
            return GetSensibleUserMenuItem(new List<string> { userControlFullName });
        }

        /// <summary>
        /// Like <see cref="GetSensibleUserMenuItem(string)"/>, for the first of the screens that
        /// has a menu item.
        /// </summary>
        public static SensibleUserMenuItem GetSensibleUserMenuItem(List<string> userControlFullNames)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return GetSensibleUserMenuItem(userControlFullNames, dbContext);
            }
        }

        /// <summary>
        /// Like <see cref="GetSensibleUserMenuItem(List{string})"/>, read in the caller's context.
        /// </summary>
        public static SensibleUserMenuItem GetSensibleUserMenuItem(List<string> userControlFullNames, ErpDatabaseContainer dbContext)
        {
            var user = SessionHandler.GetUser();
            if (user == null)
                return null;

            var menuItemIds = dbContext.MenuItems.AsNoTracking()
                .Where(x => !x.IsDeleted && userControlFullNames.Contains(x.UserControlFullName))
                .Select(x => x.Id).ToList();
            var rows = GetSensibleUserMenuItems(dbContext, user.Id, user.RoleId);
            foreach (var menuItemId in menuItemIds)
            {
                var row = rows.FirstOrDefault(x => x.MenuItemId == menuItemId);
                if (row != null)
                    return row;
            }
            return menuItemIds.Any() ? Resolve(rows, menuItemIds.First()) : null;
        }
    }
}
