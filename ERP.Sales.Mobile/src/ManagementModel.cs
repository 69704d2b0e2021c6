/*
 * Calls the mobile management web API for the list of sellers and for a seller's executed route.
 * Requests go through GetAsync of HttpModelBase. The device license is identified by a UsuarioID
 * header that is added when the HTTP client is configured.
 */
using Fennetix.Common.Core.Extensions;
using Fennetix.Common.WebApi.Client;
using ERP.DAL.Mobile;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ERP.Entities.Mobile.DTO;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile
{
    public class ManagementModel : HttpModelBase
    {
        public ManagementModel(string serviceUri, int licenciaMovilID) : base(serviceUri)
        {
            LicenciaMovilID = licenciaMovilID;
        }
        public int LicenciaMovilID { get; set; }
        public override HttpClient CreateAndConfigureHttpClient()
        {
            var http = base.CreateAndConfigureHttpClient();

            // The header value is LicenciaMovilID as it stands when the client is created.
            http.DefaultRequestHeaders.Add("UsuarioID", LicenciaMovilID.ToString());

            return http;
        }

        public Task<List<vendedorDTO>> GetVendedores()
        {
            var URI = string.Format("api/MobileManagement/GetVendedores");

            var ret = GetAsync<List<vendedorDTO>>(URI);
            return ret;
        }

        /// <summary>
        /// Obtiene la ruta ejecutada del vendedorID
        /// </summary>
        public Task<List<rutavenejecutadaDTO>> GetRutaEjecutada(string vendedorID, DateTime fecha)
        {
            // fecha is written in the "s" standard format, yyyy-MM-ddTHH:mm:ss, without a time
            // zone, and vendedorID is inserted as given.
            var URI = string.Format("api/MobileManagement/GetRutaEjecutada/?vendedorID={0}&fecha={1}",vendedorID, fecha.ToString("s"));

            var ret = GetAsync<List<rutavenejecutadaDTO>>(URI);
            return ret;
        }
    }
}
