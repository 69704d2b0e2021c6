/*
 * Loads settings rows into the static AppSettings cache, then checks what TrayAssemblyHelper,
 * AppSettings and Permissions.Evaluate read from it. xUnit builds a new instance for each test, so
 * the constructor loads the default rows before every test. The tray assembly tests then load
 * their own IsTrayAssembly row.
 */
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Helpers;

namespace ERP.Domain.Tests;

/// <summary>
/// Settings read by their path (the GetSettings rows, as AppSettings caches them) and the
/// allow and deny permission rules evaluated in priority order.
/// </summary>
public class SettingsAndPermissionsTests
{
    /// <summary>
    /// Allow and Deny map to 1 and 2, the PermissionTypeId values the permission tests use.
    /// DefaultCarrierId has an empty value for the nullable read below.
    /// </summary>
    public SettingsAndPermissionsTests() => Use(
        new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds.PermissionTypes:Allow", Key = "Allow", Value = "1" },
        new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds.PermissionTypes:Deny", Key = "Deny", Value = "2" },
        new GetSettingsResult { Path = "Root.Trips.DefaultCarrierId", Key = "DefaultCarrierId", Value = "" });

    // The rows GetSettings returns, loaded as AppSettings loads them on its first read.
    private static void Use(params GetSettingsResult[] rows) => AppSettings.Load(rows);

    /// <summary>
    /// The flag is stored as bool.ToString text, True or False.
    /// </summary>
    private static void UseTrayAssemblyRole(bool isTrayAssembly) =>
        Use(new GetSettingsResult { Path = "Root.TrayAssembly.IsTrayAssembly", Key = "IsTrayAssembly", Value = isTrayAssembly.ToString() });

    // Action types as the transaction type screen stores them: 0 off to the assembler, 1 in from
    // it, 2 its outbound, 4 its consumption, 5 its inbound, 6 its purchase.
    [Fact]
    public void MainSiteSendsWhatGoesToTheAssemblerAndTakesBackItsOutboundsAndPurchases()
    {
        UseTrayAssemblyRole(false);

        Assert.True(TrayAssemblyHelper.CanSend(0));
        Assert.False(TrayAssemblyHelper.CanSend(2));
        // A missing action type is not sendable.
        Assert.False(TrayAssemblyHelper.CanSend(null));
        // For action type 1 the importable types are 2 and 6; for 4 only 4 itself.
        Assert.Equal(new[] { 2, 6 }, TrayAssemblyHelper.GetAvailableImportActionTypes(1));
        Assert.Equal(new[] { 4 }, TrayAssemblyHelper.GetAvailableImportActionTypes(4));
        Assert.False(TrayAssemblyHelper.CanImport(0));
    }

    [Fact]
    public void AssemblerSendsWhatItShipsAndBuysAndTakesInWhatWasSentOffToIt()
    {
        UseTrayAssemblyRole(true);

        Assert.True(TrayAssemblyHelper.CanSend(2));
        Assert.True(TrayAssemblyHelper.CanSend(6));
        Assert.False(TrayAssemblyHelper.CanSend(0));
        Assert.Equal(new[] { 0 }, TrayAssemblyHelper.GetAvailableImportActionTypes(5));
        Assert.False(TrayAssemblyHelper.CanImport(1));
        Assert.False(TrayAssemblyHelper.CanImport(null));
    }

    [Fact]
    public void SettingsAreReadWithOrWithoutTheRootPrefix()
    {
        // The Root. prefix may be left off, and GetValue<int> parses the stored text 2.
        Assert.Equal(2, AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PermissionTypes:Deny"));
        Assert.Equal("1", AppSettings.GetValue("Root.Advanced.ComboBoxItemsIds.PermissionTypes:Allow"));
        Assert.Null(AppSettings.GetValue("Advanced.Missing"));
        // An empty value of a nullable setting means no value.
        Assert.Null(AppSettings.GetValue<int?>("Trips.DefaultCarrierId"));
        // A nullable read of a non-empty value still parses it.
        Assert.Equal(2, AppSettings.GetValue<int?>("Advanced.ComboBoxItemsIds.PermissionTypes:Deny"));
        // GetValues returns the settings under that path, keyed Allow and Deny.
        Assert.Equal(new[] { "Allow", "Deny" }, AppSettings.GetValues("Advanced.ComboBoxItemsIds.PermissionTypes").Keys.OrderBy(x => x));
    }

    [Fact]
    public void LaterDenyRemovesAnOperationAnEarlierAllowGranted()
    {
        var read = new DatabaseOperation { Name = "Read" };
        var delete = new DatabaseOperation { Name = "Delete" };
        var permissions = new[]
        {
            new Permission { Priority = 1, PermissionTypeId = 1, DatabaseOperation = read },
            new Permission { Priority = 2, PermissionTypeId = 1, DatabaseOperation = delete },
            new Permission { Priority = 10, PermissionTypeId = 2, DatabaseOperation = new DatabaseOperation { Name = "Delete" } },
        }.AsQueryable();

        // Rules apply in ascending Priority: Read and Delete are allowed at 1 and 2, then the deny
        // at 10 removes Delete. The deny matches even though its DatabaseOperation is a separate
        // object with the same Name. Evaluate returns true because an operation is left.
        Assert.True(Permissions.Evaluate(permissions, out var allowed));
        Assert.Equal(new[] { "Read" }, allowed.Select(x => x.Name));
    }

    [Fact]
    public void EverythingDeniedLeavesNoOperation()
    {
        // The array lists the deny first, but the allow at Priority 1 is applied before the deny
        // at 2, which then removes Read. With nothing left, Evaluate returns false.
        var permissions = new[]
        {
            new Permission { Priority = 2, PermissionTypeId = 2, DatabaseOperation = new DatabaseOperation { Name = "Read" } },
            new Permission { Priority = 1, PermissionTypeId = 1, DatabaseOperation = new DatabaseOperation { Name = "Read" } },
        }.AsQueryable();

        Assert.False(Permissions.Evaluate(permissions, out var allowed));
        Assert.Empty(allowed);
    }

    [Fact]
    public void TheFilterLimitsTheOperationsEvaluated()
    {
        var permissions = new[]
        {
            new Permission { Priority = 1, PermissionTypeId = 1, DatabaseOperation = new DatabaseOperation { Name = "Read" } },
            new Permission { Priority = 2, PermissionTypeId = 1, DatabaseOperation = new DatabaseOperation { Name = "Update" } },
        }.AsQueryable();

        // The filter selects which operations are evaluated, so Read is never considered.
        Assert.True(Permissions.Evaluate(permissions, out var allowed, x => x.Name == "Update"));
        Assert.Equal(new[] { "Update" }, allowed.Select(x => x.Name));
    }
}
