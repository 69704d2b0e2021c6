using System.Net;
using System.Net.Sockets;
using ERP.Sales.Admin.ViewModels;
using ERP.Sales.WebApi;
using Fennetix.Common.Desktop;
using Fennetix.Common.MVVM.Messaging;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;

namespace ERP.Sales.Admin.Tests;

/// <summary>
/// The sales admin as its program joins it (AppHelper.SetInjections): the desktop settings of
/// Fennetix.Common.Desktop, the application's locator and InitApp. The sales and management web
/// API is the stand-in on a free loopback port; the licensing service address points at a closed
/// local port, as no licence server is replaced.
/// </summary>
public sealed class SalesAdminFixture : IAsyncLifetime
{
    public string Folder { get; } = Path.Combine(Path.GetTempPath(), "salesadmin-" + Guid.NewGuid().ToString("N"));
    public WebApplication Server { get; private set; }
    public string ServerUrl { get; private set; }
    public string ClosedUrl { get; } = "http://127.0.0.1:" + FreePort();
    public HttpClient Admin { get; private set; }
    public SalesAdminApplication App => SalesAdminApplication.Current;

    public async Task InitializeAsync()
    {
        Directory.CreateDirectory(Folder);
        Server = SalesWebApi.Create("http://127.0.0.1:0");
        await Server.StartAsync();
        ServerUrl = Server.Urls.First();
        Admin = new HttpClient { BaseAddress = new Uri(ServerUrl) };

        var settingsService = new AppSettingsService();
        foreach (var key in AppSettingsService.Config.AppSettings.Settings.AllKeys.Where(k => k.StartsWith("sales_") || k.StartsWith("CurrentTemp")))
            settingsService.Remove(key);

        SalesAdminApplication.InitLocator(settingsService, new DeviceInfoService(), null);
        SalesAdminApplication.InitApp();

        App.Settings.ServicioPersonalizado = ServerUrl;
        App.Settings.ServicioLicencias = ClosedUrl;
    }

    /// <summary>The login screen's entry, saved as its login button saves it.</summary>
    public LoginViewModel Login(int? licenceID)
    {
        var login = App.CreateLoginViewModel();
        login.Messaging = new RecordingMessaging();
        login.User = "ventas";
        login.Password = "clave\r";
        login.Server = "db-host.example";
        login.Database = "fennetix";
        login.LicenseID = licenceID;
        login.Save();
        return login;
    }

    public async Task Put(string table, params object[] rows)
    {
        var response = await Admin.PutAsync("/store/" + table, new StringContent(JsonConvert.SerializeObject(rows)));
        response.EnsureSuccessStatusCode();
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

[CollectionDefinition("sales admin")]
public sealed class SalesAdminCollection : ICollectionFixture<SalesAdminFixture> { }

/// <summary>The screen's messages, recorded; each HideLoading is counted, as the end of a load.</summary>
public sealed class RecordingMessaging : IMessagingService
{
    private readonly SemaphoreSlim _loads = new(0);
    public List<string> Messages { get; } = new();

    public void ShowMsgBox(string message, string title = null, MsgBoxMode mode = MsgBoxMode.OK, Action onOkCallback = null, Action onCancelCallback = null) => Messages.Add(message);
    public void ShowMsgException(Exception ex, string contextExceptionMessage = null, string title = null) => Messages.Add(contextExceptionMessage);
    public void ShowMsg(string message, int duration = 0) => Messages.Add(message);
    public void ShowLoading(string message = null) => Messages.Add(message);
    public void HideLoading() => _loads.Release();

    /// <summary>Waits for the next load shown by the screen to end.</summary>
    public async Task LoadEnded()
    {
        if (!await _loads.WaitAsync(TimeSpan.FromSeconds(30)))
            throw new TimeoutException("The screen's load did not end.");
    }
}
