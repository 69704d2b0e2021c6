/*
 * Holds one permission row for a menu item: the user or role it applies to, the item's raw and
 * parsed names and path, and one boolean per allowed action.
 */
using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// What a user or role may do on a menu item, with the item's path and name.
    /// </summary>
    public class SensibleUserMenuItemItem : BaseViewItem
    {
        public override int Id { get; set; }
        /// <summary>
        /// UserId and RoleId are both nullable, so a row may name a user, a role, both or neither.
        /// </summary>
        public int? UserId { get; set; }
        public string Name { get; set; }
        public string MenuType { get; set; }
        public int? RoleId { get; set; }
        public int? MenuItemId { get; set; }
        /// <summary>
        /// The Parsed values sit beside the raw Name and MenuType and are set separately, so
        /// nothing here keeps them in step.
        /// </summary>
        public string ParsedMenuType { get; set; }
        public string ParsedTranslatedPath { get; set; }
        public string ParsedName { get; set; }
        public string Username { get; set; }
        public string Role { get; set; }
        /// <summary>
        /// Each permission flag is a plain boolean and reads false until set.
        /// </summary>
        public bool CanSeeList { get; set; }
        public bool CanAddExport { get; set; }
        public bool CanEditExport { get; set; }
        public bool CanViewExport { get; set; }
        public bool CanDeleteExport { get; set; }
        public bool CanDuplicateExport { get; set; }
        public bool CanExportExcelExport { get; set; }
        public bool CanExportCrystalExport { get; set; }
    }
}
