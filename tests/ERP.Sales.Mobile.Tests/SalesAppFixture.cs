using System.Net;
using System.Net.Sockets;
using ERP.Sales.WebApi;
using Fennetix.Common.Desktop;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;

namespace ERP.Sales.Mobile.Tests;

/// <summary>
/// The program as a host joins it: the desktop services of Fennetix.Common.Desktop, the sales
/// application's locator and InitApp, its databases in a temporary folder, and the sales web API
/// stand-in on a free loopback port. The device carries the activation state a licensed device
/// stores; the licensing service address points at a closed local port.
/// </summary>
public sealed class SalesAppFixture : IAsyncLifetime
{
    public string Folder { get; } = Path.Combine(Path.GetTempPath(), "salesmobile-" + Guid.NewGuid().ToString("N"));
    public WebApplication Server { get; private set; }
    public SalesStore Store { get; } = new();
    public string ServerUrl { get; private set; }
    public string ClosedUrl { get; } = "http://127.0.0.1:" + FreePort();
    public HttpClient Admin { get; private set; }
    public SalesApplication App => SalesApplication.Current;

    public async Task InitializeAsync()
    {
        Directory.CreateDirectory(Folder);
        // Fennetix.Common.Desktop's storage service names no folder, so the databases go to the
        // user's local application data folder: here the temporary one.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);

        Server = SalesWebApi.Create("http://127.0.0.1:0", Store);
        await Server.StartAsync();
        ServerUrl = Server.Urls.First();
        Admin = new HttpClient { BaseAddress = new Uri(ServerUrl) };

        var settingsService = new AppSettingsService();
        foreach (var key in AppSettingsService.Config.AppSettings.Settings.AllKeys.Where(k => k.StartsWith("sales_")))
            settingsService.Remove(key);

        SalesApplication.InitLocator(settingsService, new DeviceInfoService(), new AppStoragePathService());
        SalesApplication.InitApp();

        App.Settings.ServicioLicencias = ClosedUrl;
        Activate();
        await MasterData.PutAll(this);
        var sync = await Synchronize(onlyChanges: false);
        if (sync.LastSyncAttemptHasFailed || sync.SyncRecordCompletedMessage != "Completado")
            throw new InvalidOperationException("The first synchronisation failed: " + sync.SyncRecordFullMessage);
    }

    /// <summary>The state an activated device keeps.</summary>
    public void Activate()
    {
        App.Settings.LicenciaMovilID = 77;
        App.Settings.LicenciaID = 7;
        App.Settings.CodDispositivo = MasterData.Pda;
        App.Settings.ServicioPersonalizado = ServerUrl;
        App.Settings.ServicioAprobaciones = ServerUrl;
    }

    public Task Put<T>(string table, params T[] rows) => PutKeyed(table, null, rows);

    /// <summary>Puts rows that the given fields identify.</summary>
    public async Task PutKeyed<T>(string table, string keyFields, params T[] rows)
    {
        var response = await Admin.PutAsync("/store/" + table + (keyFields == null ? "" : "?key=" + keyFields), new StringContent(JsonConvert.SerializeObject(rows)));
        response.EnsureSuccessStatusCode();
    }

    public async Task<List<Newtonsoft.Json.Linq.JObject>> Kept(string table) =>
        JsonConvert.DeserializeObject<List<Newtonsoft.Json.Linq.JObject>>(await Admin.GetStringAsync("/store/" + table));

    /// <summary>A full synchronisation as the synchronisation screen runs it.</summary>
    public async Task<ViewModels.SynchronizationViewModel> Synchronize(bool onlyChanges)
    {
        var vm = App.GetSyncronizationViewModel();
        vm.Messaging = new RecordingMessaging();
        vm.OnlyChanges = onlyChanges;
        await vm.SyncSequential();
        return vm;
    }

    public async Task DisposeAsync()
    {
        await Server.StopAsync();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

[CollectionDefinition("sales app")]
public sealed class SalesAppCollection : ICollectionFixture<SalesAppFixture> { }
