using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fennetix.Common.WebApi.Client;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.Results;
using System.Net.Http;
using System.Net;

namespace ERP.Lic
{
    /// <summary>
    /// Thin client for the licensing web API; each method builds a relative route and delegates the
    /// request to HttpModelBase.
    /// </summary>
    public class LicModel : HttpModelBase
    {
        public LicModel(string serviceUri) : base(serviceUri) { }

        public Task<bool> ValidarLicenciaTelefono(string serialActivacion)
        {
            // The serial is interpolated into the query string as given, so callers pass a value
            // that needs no URL escaping.
            string r = $"api/lic/ProbarLicenciaTelefono/?serialactivacion={serialActivacion}";
            return GetAsync<bool>(r);
        }

        public Task<licenciamovil> GetLicenciaMovil(int licenciaMovilID)
        {
            // ToString() gives the same text the interpolation would, so the route is identical
            // either way.
            string r = $"api/lic/GetLicenciaMovil/?licenciaMovilID={licenciaMovilID.ToString()}";
            return GetAsync<licenciamovil>(r);
        }

        public Task<licencia> GetLicenciaCliente(int licenciaID)
        {
            string r = $"api/lic/GetLicenciaCliente/?licenciaID={licenciaID.ToString()}";
            return GetAsync<licencia>(r);
        }

        public Task<List<licencia>> GetLicencias()
        {
            string r = $"api/lic/GetLicencias/";
            return GetAsync<List<licencia>>(r);
        }

        public Task<licenciamovil> ActivarLicenciaTelefono(string serialActivacion, string imei)
        {
            // Activation goes through a GET with both values in the query string; the IMEI is sent
            // unescaped, like the serial.
            string r = $"api/lic/ActivarLicenciaTelefono/?serialActivacion={serialActivacion}&imei={imei}";
            return GetAsync<licenciamovil>(r);
        }

        public Task<List<scriptcambiosdb>> GetScriptsChangesDatabase(int MajorVersiondb)
        {
            // The server answers with the database change scripts for the given major database
            // version.
            string r = $"api/lic/GetScriptsChangesDatabase/?MajorVersiondb={MajorVersiondb}";
            return GetAsync<List<scriptcambiosdb>>(r);
        }

        public Task UploadScriptChangeVersionDatabase(scriptcambiosdb scriptcambiosdb)
        {
            string r = $"api/lic/UploadScriptChangeVersionDatabase/";
            // Posts the script object as the request body; the returned task carries no result
            // value.
            return PostAsync(r, scriptcambiosdb);
        }

        public Task<HttpResponseMessage> UpdateVersiondbLicence(int versiondb, int licenciaID)
        {
            string r = $"api/lic/UpdateVersiondbLicence/?versiondb={versiondb}&licenciaID={licenciaID}";
            // The response message itself is the type the base GET deserializes into.
            return GetAsync<HttpResponseMessage>(r);
        }

        /// <summary>
        /// Never calls the service; it always reports success so tests can run without updating a
        /// licence.
        /// </summary>
        public async Task<HttpResponseMessage> UpdateLicenseVersion_ForTestOnly(int versiondb, int licenciaID)
        {
            // Task.Delay(0) only gives the async method an await; it adds no real wait.
            await Task.Delay(0);    //Si no agrego esto me aparece un mensaje diciendo que este método no tiene async.
            return new HttpResponseMessage(HttpStatusCode.OK);
        }

        public Task<List<versionapp_Result>> GetVersionappResults(Applications aplicacion, int vmayor, int vmenor, int vcompilacion, int vrevision)
        {
            // The enum is interpolated by name here, unlike
            // GetUltimaVersionAplicacionPorSerialLicencia, which sends its numeric value.
            string r = $"api/lic/GetVersionappResult/?aplicacion={aplicacion}&vmayor={vmayor}&vmenor={vmenor}&vcompilacion={vcompilacion}&vrevision={vrevision}";
            return GetAsync<List<versionapp_Result>>(r);
        }

        public Task<string> RegisterNotificationUri(string url, int licenciaMovilID)
        {
            // The URL goes into the query string unescaped, so one containing '&' or '?' would
            // split into extra query parameters.
            string r = $"api/lic/RegisterNotificationUri/?url={url}&licenciaMovilID={licenciaMovilID}";
            return GetAsync<string>(r);
        }

        /// <summary>
        /// Obtiene el serial de activación de la empresa asociada a la licencia.
        /// En caso de que la licencia sea premitida, se retornará el serial de activación del módulo "Licencias".
        /// </summary>
        /// <param name="serialLicencia">El serial de la licencia.</param>
        /// <returns>los datos del serial de activación</returns>
        public Task<SerialActivationEnterprise> GetSerialActivationCustomer(string serialLicencia)
        {
            // Built by concatenation; the serial is appended to the route exactly as given.
            string r = "api/lic/GetSerialActivationEnterprise/?serialLicencia=" + serialLicencia;
            return GetAsync<SerialActivationEnterprise>(r);
        }

        /// <summary>
        /// Obtiene la última versión de una aplicación por e el serial de licencia
        /// </summary>
        /// <param name="serialLicencia">El serial de licencia</param>
        /// <param name="aplicacion">Código de aplicación</param>
        /// <returns>registro de última versión</returns>
        public Task<LicRecursoVersionAplicacionResult> GetUltimaVersionAplicacionPorSerialLicencia(string serialLicencia, Applications aplicacion)
        {
            // The cast sends the numeric code, e.g. Applications.Licencias as 5, not the name
            // "Licencias".
            string r = $"api/lic/GetUltimaVersionAplicacionPorSerialLicencia/?serialLicencia={serialLicencia}&aplicacion={(int)aplicacion}";

            return GetAsync<LicRecursoVersionAplicacionResult>(r);
        }
    }
}
