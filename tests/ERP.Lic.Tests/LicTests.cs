/*
 * Checks the licence client against a local address where nothing listens, so every call fails on
 * connecting. It also checks the static platform catalogue that maps module ids to their
 * applications. The catalogue tests cast the Modules and Applications enums to the int and short
 * ids that the catalogue works with.
 */
using System.Net;
using System.Net.Sockets;

namespace ERP.Lic.Tests;

/// <summary>The licence model without its server, and the platform catalogue.</summary>
public class LicTests
{
    /// <summary>
    /// Binding to port 0 lets the OS pick a free port, and stopping the listener frees it again.
    /// Connections to the returned address are then refused.
    /// </summary>
    private static string ClosedLocalUrl()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return $"http://127.0.0.1:{port}";
    }

    [Fact]
    public async Task Licence_calls_are_refused_when_the_server_cannot_be_reached()
    {
        var model = new LicModel(ClosedLocalUrl());
        // ThrowsAnyAsync also accepts exceptions derived from HttpRequestException.
        await Assert.ThrowsAnyAsync<HttpRequestException>(() => model.ValidarLicenciaTelefono("ABC-123"));
        await Assert.ThrowsAnyAsync<HttpRequestException>(() => model.ActivarLicenciaTelefono("ABC-123", "IMEI"));
        await Assert.ThrowsAnyAsync<HttpRequestException>(() => model.GetSerialActivationCustomer("SERIAL"));
    }

    [Fact]
    public void The_platform_catalogue_groups_modules_under_their_applications()
    {
        var app = Platform.GetAppOfModule((int)Modules.FuerzaDeVentas_Admin);
        Assert.Equal((short)Applications.FuerzaDeVentasAdministrador, app.Id);
        Assert.Contains(app.Modules, m => m.Id == (short)Modules.FuerzaDeVentas_Admin);

        // Two modules of the same application come back as a single group holding both of them.
        var grouped = Platform.GetGroupedSpecificModules(new short[] { (short)Modules.FuerzaDeVentasV2BPreventa_App, (short)Modules.FuerzaDeVentasV2BRecaudos_App });
        var salesApp = Assert.Single(grouped);
        Assert.Equal((short)Applications.FuerzaDeVentasV2B_App, salesApp.Id);
        Assert.Equal(2, salesApp.Modules.Count);
        // The grouped result is a fresh, unsealed object, unlike the catalogue's own application.
        Assert.False(salesApp.IsSealed);

        // The catalogue's own objects are sealed: they cannot be changed.
        Assert.True(app.IsSealed);
        // Assert.Throws matches the exact type, so the setter must throw Exception itself and not
        // a subclass.
        Assert.Throws<Exception>(() => app.Name = "Otro");
        // An id that no application lists throws as well.
        Assert.Throws<Exception>(() => Platform.GetAppOfModule(99));
    }

    [Fact]
    public void A_module_belongs_to_the_one_application_that_lists_its_id()
    {
        // Module 1 is written inside 10-15 and 41, module 5 inside 15: only the exact id counts.
        Assert.Equal(1, Platform.GetAppOfModule((int)Modules.Contabilidad).Id);
        Assert.Equal(3, Platform.GetAppOfModule((int)Modules.PuntoDeVenta_POS).Id);
    }
}
