/*
 * Stores allow and deny rules for one user, evaluates them, then changes the rules through a
 * second context and evaluates again, with no restart in between. Permission type ids come from
 * settings, and rules name their holder through the Users authentication table.
 */
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// The database operations a user may perform, replayed from the allow and deny rules stored
/// for the user, as an administrator changes them while the program runs.
/// </summary>
[Collection(nameof(Databases))]
public class PermissionRulesTests
{
    [Fact]
    public void ARevokedAllowAndANewDenyTakeEffectWithoutARestart()
    {
        // Maps the Allow and Deny permission types to ids 1 and 2. Each Rule call below passes one
        // of these ids as its typeId.
        AppSettings.Load(new[] { ("Allow", "1"), ("Deny", "2") }.Select(x =>
            new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds.PermissionTypes:" + x.Item1, Key = x.Item1, Value = x.Item2 }));
        // Selects a new company database for the whole process, which is why this class runs in
        // the Databases collection.
        DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = NewCompanyDatabase();
        var user = NewUser("Corrugated-42");
        using (var authentication = new AuthenticationDatabaseContainer())
        {
            // The Users table is registered first, because every rule names its holder through
            // Permissions.UsersTable.
            authentication.AuthenticationTables.Add(new AuthenticationTable { Name = "Users", CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
            authentication.SaveChanges();
        }
        // Each call creates its own DatabaseOperation row, so the later deny on Delete is a
        // different row from the first Delete allow that shares its name.
        Permission Rule(ErpDatabaseContainer erp, int typeId, string operation, int priority) => erp.Permissions.Add(new Permission
        {
            PermissionTypeId = typeId, Priority = priority, AccessEntityTableId = Permissions.UsersTable.Id, AccessEntityTableRecordId = user.Id,
            DatabaseOperation = new DatabaseOperation { Name = operation, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now },
            CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now
        });
        // Kept so that its Id can be found again from another context.
        Permission readAllowed;
        using (var erp = OpenErp())
        {
            readAllowed = Rule(erp, 1, "Read", 1);
            Rule(erp, 1, "Delete", 1);
            erp.SaveChanges();
        }
        Assert.True(Permissions.Evaluate(Permissions.GetByUser(user), out var before));
        Assert.Equal(new[] { "Delete", "Read" }, before.Select(x => x.Name).OrderBy(x => x));

        using (var erp = OpenErp())
        {
            // This is a soft delete: the row stays, flagged IsDeleted.
            erp.Permissions.Find(readAllowed.Id).IsDeleted = true;
            Rule(erp, 2, "Delete", 2);
            erp.SaveChanges();
        }

        // The deny at priority 2 must cancel the Delete allow at priority 1, and the Read allow
        // must now be ignored, leaving no operation allowed.
        Assert.False(Permissions.Evaluate(Permissions.GetByUser(user), out var after));
        Assert.Empty(after);
    }
}
