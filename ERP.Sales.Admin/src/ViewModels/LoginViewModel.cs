/*
 * Backs the login screen. It restores the last session's server, database, credentials and license
 * ID from SalesAdminSettings. Save writes them back and builds the SQL connection string that
 * SalesAdminApplication.Current uses for all database access. Conectar then tests that connection,
 * and ValidateSerial looks for a product serial in a folder under the user's application data
 * through the licensing service. VerifyUpdateAvailable asks the licensing service for the newest
 * release for that serial, compares it with VersionApp, and reports progress and errors through
 * the base class's Messaging.
 */
using Fennetix.Common.MVVM;
using ERP.Core;
using ERP.Entities.Mobile.Results;
using ERP.Lic;
using ERP.Sales.Mobile.ViewModels;
using Microsoft.Data.SqlClient;
using System;
using System.Threading.Tasks;

namespace ERP.Sales.Admin.ViewModels
{
    public class LoginViewModel : ViewModelBase
    {
        private SalesAdminSettings settings;
        public LoginViewModel(SalesAdminSettings settings)
        {
            this.settings = settings;
            // Load runs here, so the Server and Database initial values below are replaced by the
            // stored session values as soon as the object is built.
            this.Load();
        }
        public string User { get; set; }
        public string Password { get; set; }
        public string Server { get; set; } = "db-host.example";
        public string Database { get; set; } = "fennetix";
        public int? LicenseID { get; set; }
        /// <summary>
        /// Must be set before VerifyUpdateAvailable runs, because that method reads its Major,
        /// Minor and Build.
        /// </summary>
        public Version VersionApp { get; set; }

        public string SemanticVersionApp
        {
            get
            {
                if (VersionApp != null) { return $"v{VersionApp.Major}.{VersionApp.Minor}.{VersionApp.Build}"; } else { return ""; }
            }
        }

        public string SerialFolderPath { get; set; }
        public string UrlReleasesApplication { get; set; }

        public LicRecursoVersionAplicacionResult VersionAplicacionDisponible { get; set; }

        bool _UpdateAvailable;
        public bool UpdateAvailable
        {
            get { return _UpdateAvailable; }
            // Raises a change notification so a bound update control can react; the other
            // properties here raise none.
            set { _UpdateAvailable = value; OnPropertyChanged(); }
        }



        public void Load()
        {
            this.User = settings.CurrentTempUser;
            this.Password = settings.CurrentTempPassword;
            this.Server = settings.CurrentTempServer;
            this.Database = settings.CurrentTempDatabase;
            this.LicenseID = settings.CurrentTempLicenceID;

            // Subfolder LicBNET under the roaming application data folder; ValidateSerial passes
            // this path to the serial validator.
            this.SerialFolderPath = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LicBNET");
        }
        /// <summary>
        /// Password must be non-null, since carriage returns are stripped from it before it is
        /// stored. Setting CurrentTempLicenceID also sets LicenciaMovilID. The builder is made from
        /// the stored values, so Conectar and CreateUnitOfWork use exactly what was saved.
        /// </summary>
        public void Save()
        {
            settings.CurrentTempUser = this.User;
            settings.CurrentTempPassword = this.Password.Replace("\r", "");
            settings.CurrentTempServer = this.Server;
            settings.CurrentTempDatabase = this.Database;
            settings.CurrentTempLicenceID = this.LicenseID;

            var ccsb = new SqlConnectionStringBuilder
            {
                DataSource = settings.CurrentTempServer,
                InitialCatalog = settings.CurrentTempDatabase,
                UserID = settings.CurrentTempUser,
                Password = settings.CurrentTempPassword
            };

            SalesAdminApplication.Current.CurrentUserSqlConnectionStringBuilder = ccsb;
        }

        /// <summary>
        /// Only checks that a license ID was entered; Conectar is what tests the credentials.
        /// </summary>
        public bool LoginValid()
        {
            return this.LicenseID.HasValue;
        }

        /// <summary>
        /// Opens a connection and disposes it at once, just to prove it works. A bad server or a
        /// rejected login surfaces as the exception from OpenAsync. Save must run first.
        /// </summary>
        public async Task Conectar()
        {
            using (var cn = new SqlConnection(SalesAdminApplication.Current.CurrentUserSqlConnectionString))
                await cn.OpenAsync();
        }


        /// <summary>
        /// Returns the serial found, or null after showing a message box when none is valid. An
        /// empty ServicioLicencias is passed unchanged to the validator.
        /// </summary>
        public async Task<string> ValidateSerial()
        {
            var productSerialLicenseController = new SerialLicenseValidator(this.SerialFolderPath, () => { this.Messaging.ShowLoading("Validando licencia.."); },
                () => { this.Messaging.ShowLoading("Validando licencia finalizada.."); },
                () => { this.Messaging.ShowLoading("Ingrese un serial válido"); return null; }, settings.ServicioLicencias);
            var Serial = await productSerialLicenseController.ValidarSerial();

            if (String.IsNullOrEmpty(Serial))
            {
                this.Messaging.ShowMsgBox($"No se encontró un serial de licencia válido para la aplicación", "Serial inválido");
                return null;
            }
            return Serial; ;
        }

        public async Task VerifyUpdateAvailable(string serial)
        {
            var tipoApp = Applications.FuerzaDeVentasAdministrador;
            var folderApp = "VentappAdmin";
            UrlReleasesApplication = $"https://downloads.example/ERP/{folderApp}/Releases";

            try
            {
                this.Messaging.ShowLoading("Consultando actualizaciones...");
                // Uses the default licensing address when no custom service is stored.
                LicModel licModel = new LicModel(string.IsNullOrEmpty(settings.ServicioLicencias) ? "http://licensing-api.example" : settings.ServicioLicencias);
                VersionAplicacionDisponible = await licModel.GetUltimaVersionAplicacionPorSerialLicencia(serial, tipoApp);
                if (VersionAplicacionDisponible != null)
                {
                    var verEnc = false;
                    var version = this.VersionApp;
                    // Compares Major, then Minor, then Build. With 1.4.2 running and 1.4.5
                    // available, the first two parts tie and 2 < 5 marks an update; 2.0.0 against
                    // 1.9.9 does not.
                    if (version.Major < VersionAplicacionDisponible.vmayor
                        || (version.Major == VersionAplicacionDisponible.vmayor
                            && (version.Minor < VersionAplicacionDisponible.vmenor
                                || (version.Minor == VersionAplicacionDisponible.vmenor && version.Build < VersionAplicacionDisponible.vcompilacion)))) { verEnc = true; }
                    var actualizacionObligatoria = false;
                    if (verEnc)
                    {
                        this.Messaging.ShowMsgBox($"Se ha encontrado una nueva actualización disponible: " + VersionAplicacionDisponible.versionsemantica, "Nueva version");

                        if (actualizacionObligatoria)
                        {
                            this.Messaging.ShowMsgBox($"La actualización es obligatoria. Se inicia la actualización del programa...", "Actualización");
                            await ActualizarAplicacionSquirrel();
                            return;
                        }
                        else
                        {
                            // A newer release only sets UpdateAvailable, so the user decides when
                            // to act on it.
                            UpdateAvailable = true;
                        }
                    }
                    else
                    {
                        this.Messaging.ShowLoading($"La versión de la aplicación " + VersionAplicacionDisponible.versionsemantica + " está actualizada de acuerdo a la licencia");
                    }
                }
                else
                {
                    this.Messaging.ShowMsgBox("No se encontró un registro de aplicación para la licencia y tipo de aplicación actual. Presione Enter para continuar.");
                    return; //En este punto dejo que el administrador decida si actualizar o no.
                }
            }
            catch (Exception ex)
            {
                var mensajeinner = ex.Message;
                // Walks down to the innermost exception, so ShowMsgException receives that one
                // rather than the exception first caught.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    mensajeinner = mensajeinner + ex.Message;
                }
                this.Messaging.ShowMsgException(ex, "Error consultando disponibilidad de actualizaciones para la aplicación en el servicio de licenciamiento");
            }
            finally
            {
                // Runs on every path, including the early returns, so the loading indicator is
                // always hidden at the end.
                this.Messaging.HideLoading();
            }
        }

        public async Task ActualizarAplicacionSquirrel()
        {

        }
    }

}
