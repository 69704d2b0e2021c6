/*
 * Drives the sales admin login view model through the shared SalesAdminFixture. The tests cover
 * saving credentials with a licence id, checking the serial file, the update check and opening the
 * SQL connection. The licence server is unreachable in this fixture. All tests in the "sales
 * admin" collection share one fixture, so any test that changes the saved login restores it with
 * f.Login(77) in a finally block. Without that, later tests would start with no licence id or a
 * bad server.
 */
using Microsoft.Data.SqlClient;

namespace ERP.Sales.Admin.Tests;

/// <summary>Login with SQL credentials and licence id, the serial licence check, the update check.</summary>
[Collection("sales admin")]
public class LoginTests
{
    /// <summary>
    /// The one fixture instance is shared by every class in the collection.
    /// </summary>
    private readonly SalesAdminFixture f;
    public LoginTests(SalesAdminFixture fixture) => f = fixture;

    [Fact]
    public void Login_refuses_an_entry_without_licence_id_and_opens_the_session_of_a_valid_one()
    {
        var app = f.App;
        try
        {
            // This login has no licence id, so it must be rejected and the app must refuse to
            // build dependent view models.
            var login = f.Login(null);
            Assert.False(login.LoginValid());
            var ex = Assert.Throws<InvalidOperationException>(() => app.CreateSuperviseRoutesViewModel());
            Assert.Equal("No hay ID de licencia.", ex.Message);

            // Saving copies the licence id into app.Settings and builds the current user's SQL
            // connection string from the saved entry.
            login.LicenseID = 77;
            login.Save();
            Assert.True(login.LoginValid());
            Assert.Equal(77, app.Settings.LicenciaMovilID);
            var sql = app.CurrentUserSqlConnectionStringBuilder;
            // The four fields are compared as one tuple, so a failure shows all of them together.
            Assert.Equal(("db-host.example", "fennetix", "ventas", "clave"), (sql.DataSource, sql.InitialCatalog, sql.UserID, sql.Password));
            Assert.NotNull(app.CreateSuperviseRoutesViewModel());

            // The next login screen offers the entry last saved.
            var next = app.CreateLoginViewModel();
            Assert.Equal(("ventas", "clave", 77), (next.User, next.Password, next.LicenseID));
        }
        finally
        {
            // Puts back the licensed login that the other tests expect.
            f.Login(77);
        }
    }

    [Fact]
    public async Task Serial_check_refuses_when_the_serial_file_is_missing()
    {
        var login = f.Login(77);
        // This folder does not exist yet.
        login.SerialFolderPath = Path.Combine(f.Folder, "missing");
        var messages = (RecordingMessaging)login.Messaging;

        Assert.Null(await login.ValidateSerial());
        Assert.Contains("No se encontró un serial de licencia válido para la aplicación", messages.Messages);
        // The check creates the folder but writes no serial file into it.
        Assert.True(Directory.Exists(login.SerialFolderPath));
        Assert.False(File.Exists(Path.Combine(login.SerialFolderPath, "serial.lic")));
    }

    [Fact]
    public async Task Serial_check_refuses_a_serial_when_the_licence_server_cannot_be_reached()
    {
        var login = f.Login(77);
        login.SerialFolderPath = Path.Combine(f.Folder, "unconfirmed");
        Directory.CreateDirectory(login.SerialFolderPath);
        // A serial file is present, but the licence server cannot be reached. Validation therefore
        // shows its progress message and still returns null.
        File.WriteAllText(Path.Combine(login.SerialFolderPath, "serial.lic"), "SERIAL-0001");
        var messages = (RecordingMessaging)login.Messaging;

        Assert.Null(await login.ValidateSerial());
        Assert.Contains("Validando licencia..", messages.Messages);
        Assert.Contains("No se encontró un serial de licencia válido para la aplicación", messages.Messages);
    }

    [Fact]
    public async Task Update_check_reports_the_unreachable_licence_server_and_offers_no_update()
    {
        var login = f.Login(77);
        // A concrete app version is set so that the update check has something to compare against.
        login.VersionApp = new Version(1, 0, 0);
        var messages = (RecordingMessaging)login.Messaging;

        await login.VerifyUpdateAvailable("SERIAL-0001");
        Assert.False(login.UpdateAvailable);
        Assert.Contains("Error consultando disponibilidad de actualizaciones para la aplicación en el servicio de licenciamiento", messages.Messages);
    }

    [Fact]
    public async Task Login_connects_with_the_saved_credentials_and_a_refused_connection_throws()
    {
        var login = f.Login(77);
        try
        {
            // A local port nothing listens on, in place of the database server.
            login.Server = new Uri(f.ClosedUrl).Authority.Replace(':', ',');
            login.Save();
            // Limits the wait for the refused connection to 2 seconds.
            f.App.CurrentUserSqlConnectionStringBuilder.ConnectTimeout = 2;
            // ThrowsAsync requires exactly SqlException, not a derived type.
            await Assert.ThrowsAsync<SqlException>(() => login.Conectar());
        }
        finally
        {
            f.Login(77);
        }
    }
}
