using DynaConnect.Ezential;
using DynaConnect.Ezential.Requests;
using DynaConnect.SAP.Requests;

namespace DynaConnect.Tests;

/// <summary>
/// The partner dashboards' calls. A synchronisation goes to the DynaConnect service as a
/// queued request only while the partner's connection is switched on; a partner that cannot be
/// reached answers with the errors the dashboard lists.
/// </summary>
[Collection("Settings")]
public class PartnerDashboardTests
{
    [Fact]
    public async Task ASapSynchronisationIsRefusedWhileTheConnectionIsOff()
    {
        Settings.Use(new() { ["DynaConnect.SAP.IsConnected"] = "false" });

        var refusal = await Assert.ThrowsAsync<SAPExceptions>(() => SAP.Requests.Products.Helper.SyncPendingProducts("P-1"));

        var error = Assert.Single(refusal.Exceptions);
        Assert.Equal("Products", error.Code);
        Assert.Equal("SAP: the connection is not active.", error.Message);
    }

    [Fact]
    public async Task AnUnreachableLogisticsServiceGivesOneErrorToList()
    {
        // A closed local port: nothing answers there.
        Settings.Use(new() { ["DynaConnect.Ezential.Url"] = "http://127.0.0.1:9/" });

        var refusal = await Assert.ThrowsAsync<EzentialExceptions>(() => Api.Authenticate("user", "secret"));

        Assert.False(string.IsNullOrEmpty(Assert.Single(refusal.Exceptions).Message));
    }
}
