/*
 * Tries device activation against the unreachable licensing service. It then checks that without a
 * licence id the app refuses to make a sales model and the main screen sends the user to
 * activation. The licence id is cleared on the shared app, so f.Activate() in finally restores a
 * licensed device for the rest of the "sales app" collection.
 */
using ERP.Sales.Mobile.ViewModels;

namespace ERP.Sales.Mobile.Tests;

/// <summary>Device activation and the activation gate.</summary>
[Collection("sales app")]
public class ActivationTests
{
    private readonly SalesAppFixture f;
    public ActivationTests(SalesAppFixture fixture) => f = fixture;

    [Fact]
    public async Task Activation_is_refused_when_the_licensing_service_cannot_be_reached_and_the_gate_holds()
    {
        var app = f.App;
        app.Settings.LicenciaMovilID = null;
        try
        {
            var activation = app.GetActivationViewModel();
            var messages = new RecordingMessaging();
            activation.Messaging = messages;

            // No code typed: refused before any call.
            Assert.False(await activation.ActivarTelefono(null));
            Assert.Contains(messages.Messages, m => m.StartsWith("Hay errores de validación"));

            activation.CodigoActivacion = "ABC-123";
            // With a code the call is attempted. It fails on the service, and the licence id stays
            // null.
            Assert.False(await activation.ActivarTelefono(null));
            Assert.Contains(messages.Messages, m => m.StartsWith("Problemas activando teléfono"));
            Assert.Null(app.Settings.LicenciaMovilID);
            Assert.False(activation.DispositivoActivado);

            // The gate: without a licence no service model is made and the main screen sends the
            // user to activation.
            var ex = Assert.Throws<InvalidOperationException>(() => app.CreateSalesModel());
            Assert.Equal("No hay ID de licencia.", ex.Message);
            var main = app.GetMainViewModel();
            var navigation = new RecordingNavigation();
            main.Navigation = navigation;
            main.Messaging = new RecordingMessaging();
            main.CheckForAppState();
            // The first page CheckForAppState navigates to must be the activation page.
            Assert.Equal(ApplicationPages.Activation, navigation.Pages.First());
        }
        finally
        {
            f.Activate();
        }
    }
}
