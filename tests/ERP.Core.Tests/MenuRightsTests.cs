using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.Tests;

/// <summary>
/// The rights a user has on a menu item, as the menus and the screens read them from the
/// user's (or role's) rows of SensibleUserMenuItems.
/// </summary>
public class MenuRightsTests
{
    private static SensibleUserMenuItem Row(int? menuItemId, bool canSeeList, bool canAdd, bool canEdit, bool canDelete = false) =>
        new SensibleUserMenuItem { MenuItemId = menuItemId, CanSeeList = canSeeList, CanAdd = canAdd, CanEdit = canEdit, CanDelete = canDelete };

    [Fact]
    public void TheItemsOwnRowRulesIt()
    {
        var rows = new[] { Row(null, false, false, false), Row(7, true, false, true, canDelete: true) };

        var row = SensibleMenuItemHelper.Resolve(rows, 7);

        Assert.Same(rows[1], row);
    }

    [Fact]
    public void DeletedRowsCountForNothing()
    {
        var deleted = Row(7, false, false, false);
        deleted.IsDeleted = true;

        Assert.Null(SensibleMenuItemHelper.Resolve(new[] { deleted }, 7));
    }

    [Fact]
    public void ARoleWithOnlyItsFallbackRowHasTheFallbacksRights()
    {
        var fallback = new SensibleUserMenuItem { RoleId = 3, CanView = true, CanExportExcel = true };

        Assert.Same(fallback, SensibleMenuItemHelper.Resolve(new[] { fallback }, 7));
    }
}
