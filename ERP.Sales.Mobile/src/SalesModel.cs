/*
 * Typed HTTP client for a mobile sales app: it posts sales documents, approvals, route tracking
 * and customer coordinates, and fetches catalog, customer, price, tax, route, statistics and
 * balance tables for the device. Most methods build a relative path under api/MobileSales, fill
 * query values by string interpolation, and hand the path to the base class GetAsync or PostAsync,
 * returning that task without awaiting it. The overridden client factory adds a licence header, so
 * requests sent through a client it creates carry LicenciaMovilID. Approvals instead use an
 * absolute address built from ServicioAprobaciones, which has to be set before ApproveDocument
 * runs. Most table getters share the obtenerdatosiniciales and ultima_version_sincro pair, some
 * adding codpda or vendedorID.
 */
using Fennetix.Common.Core.Extensions;
using Fennetix.Common.WebApi.Client;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.DTO;
using ERP.Entities.Mobile.Results;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile
{
    /// <summary>
    /// Gets its transport from HttpModelBase and adds only endpoint paths, query building and the
    /// licence header; response handling and serialization live in the base GetAsync and PostAsync.
    /// </summary>
    public class SalesModel : HttpModelBase
    {
        /// <summary>
        /// Name of the request header that carries the mobile licence ID. Being a public const, its
        /// value is compiled into any assembly that reads it, so renaming it means rebuilding those
        /// callers too.
        /// </summary>
        public const string UserLicenceIDHeaderName = "UsuarioID";

        /// <summary>
        /// The service URI goes to the base class. The licence ID is only stored here and is read
        /// later, when a client is created.
        /// </summary>
        public SalesModel(string serviceUri, int licenciaMovilID) : base(serviceUri)
        {
            this.LicenciaMovilID = licenciaMovilID;
        }

        #region Properties

        /// <summary>
        /// Written as a decimal string into the header when CreateAndConfigureHttpClient runs, so a
        /// change made after a client exists reaches only clients created afterwards.
        /// </summary>
        public int LicenciaMovilID { get; set; }

        /// <summary>
        /// Address of the service that approves documents (goods separation).
        /// </summary>
        public string ServicioAprobaciones { get; set; }

        #endregion

        #region Overrides

        /// <summary>
        /// Client factory used for the requests this class sends; it adds the licence header after
        /// the base has built and configured the client.
        /// </summary>
        public override HttpClient CreateAndConfigureHttpClient()
        {
            // Compression is switched on before the base method runs, so the flag is already in
            // place while the base builds the client.
            EnableCompression = true;
            HttpClient httpClient = base.CreateAndConfigureHttpClient();
            // DefaultRequestHeaders puts the header on every request sent with this client
            // instance. With LicenciaMovilID 15 the header reads UsuarioID: 15.
            httpClient.DefaultRequestHeaders.Add(UserLicenceIDHeaderName, LicenciaMovilID.ToString());
            return httpClient;
        }

        #endregion

        #region documentos

        /// <summary>
        /// Posts the whole document object as the body and returns the raw response, so the caller
        /// must check the status code itself. SendDocumentV2 through V4 send the same object to
        /// other endpoints; the caller picks which one.
        /// </summary>
        public Task<HttpResponseMessage> SendDocument(documento docMobile)
        {
            var uri = string.Format("api/MobileSales/PostSaveDocument/");
            return this.PostAsync(uri, docMobile);
        }

        /// <summary>
        /// Same body as SendDocument, sent to SaveDocumentV2. Note that the path drops the Post
        /// prefix used by the first version.
        /// </summary>
        public Task<HttpResponseMessage> SendDocumentV2(documento docMobile)
        {
            var uri = string.Format("api/MobileSales/SaveDocumentV2/");
            return this.PostAsync(uri, docMobile);
        }
        /// <summary>
        /// Same body again, sent to SaveDocumentV3.
        /// </summary>
        public Task<HttpResponseMessage> SendDocumentV3(documento docMobile)
        {
            var uri = string.Format("api/MobileSales/SaveDocumentV3/");
            return this.PostAsync(uri, docMobile);
        }

        /// <summary>
        /// Same body again, sent to SaveDocumentV4.
        /// </summary>
        public Task<HttpResponseMessage> SendDocumentV4(documento docMobile)
        {
            var uri = string.Format("api/MobileSales/SaveDocumentV4/");
            return this.PostAsync(uri, docMobile);
        }

        /// <summary>
        /// Posts the array of document IDs as the body to the approval service and returns the raw
        /// response.
        /// </summary>
        public Task<HttpResponseMessage> ApproveDocument(string[] docsId)
        {
            // This URI is absolute on the approval service, so it is not combined with the service
            // URI given to the constructor. The request still goes through the same configured
            // client and carries the same default headers.
            var uri = $"{ServicioAprobaciones?.TrimEnd('/')}/api/SalesApproval/UserIdExecuteApproval/0";
            // TrimEnd removes any trailing slashes, so a base address ending in '/' still yields a
            // single slash before api. If ServicioAprobaciones is null, the interpolation inserts
            // nothing and the address becomes "/api/SalesApproval/UserIdExecuteApproval/0".
            return this.PostAsync(uri, docsId);
        }

        #endregion

        #region documentos-notas-credito
        /// <summary>
        /// Both IDs go into the query string as given, with no escaping. A null ID yields an empty
        /// value, for example "sellerID=&amp;clienteID=7".
        /// </summary>
        public Task<List<documentoDTO>> GetCreditNotesBySellerAndCustomer(string sellerID, string clienteID)
        {
            var uri = $"api/MobileSales/GetCreditNotesBySellerAndCustomer/?sellerID={sellerID}&clienteID={clienteID}";
            return this.GetAsync<List<documentoDTO>>(uri);
        }
        #endregion

        #region documentos historico de pedidos

        /// <summary>
        /// Returns the customer's order history as DTOs; clienteID is inserted unescaped.
        /// </summary>
        public Task<List<documentoDTO>> GetSalesOrdersHistoryByCustomer(string clienteID)
        {
            var uri = $"api/MobileSales/GetSalesOrdersHistoryByCustomer/?clienteID={clienteID}";
            return this.GetAsync<List<documentoDTO>>(uri);
        }

        /// <summary>
        /// The server action is GetSalesOrderHistoryByVendor, with Order singular, which differs
        /// from this method's name, so searching the server for the method name will not find it.
        /// </summary>
        public Task<List<documentoDTO>> GetSalesOrdersHistoryByVendor(string vendedorID)
        {
            var uri = $"api/MobileSales/GetSalesOrderHistoryByVendor/?vendedorID={vendedorID}";
            return this.GetAsync<List<documentoDTO>>(uri);
        }

        /// <summary>
        /// Fetches a single order DTO by its numeric ID. The int needs no escaping.
        /// </summary>
        public Task<documentoDTO> GetSalesOrderDTOById(int id)
        {
            var uri = $"api/MobileSales/GetSalesOrderDTOById/?id={id}";
            return this.GetAsync<documentoDTO>(uri);
        }

        #endregion

        #region documentos enviar pedido

        /// <summary>
        /// Sends a GET to whatever path or address the caller passes, unchanged, and expects a JSON
        /// list of strings back.
        /// </summary>
        public Task<List<string>> GetBorreme(string urix)
        {
            return this.GetAsync<List<string>>(urix);
        }

        /// <summary>
        /// Posts to the Documentos controller, not MobileSales, and returns the raw response for
        /// the caller to inspect.
        /// </summary>
        public Task<HttpResponseMessage> PostDocument(documento docMobile)
        {
            var uri = string.Format("api/Documentos/ImportPedidos/");
            return this.PostAsync(uri, docMobile);
        }

        #endregion

        #region documentos-revisar-pedido

        /// <summary>
        /// Uses the generic PostAsync, so the list of documents goes up as the body and a typed
        /// list of the same type comes back, not a raw response.
        /// </summary>
        public Task<List<DocumentRevisedResult>> GetConfirmedAndPostedCashReceipt(string vendedorID, List<DocumentRevisedResult> docs)
        {
            var uri = $"api/MobileSales/GetConfirmedAndPostedCashReceipt/?vendedorID={vendedorID}";
            return PostAsync<List<DocumentRevisedResult>>(uri, docs);
        }

        #endregion

        #region seguimiento

        /// <summary>
        /// Both values travel in the query string with no body. The interpolated text then passes
        /// through string.Format, so a value containing '{' or '}' would be read as a format item.
        /// </summary>
        public Task SendCustomerGeocoordinates(string terceroID, string geocoordenadas)
        {
            var uri = string.Format($"api/MobileSales/PostCustomerGeocoordinates/?terceroID={terceroID}&geocoordenadas={geocoordenadas}");
            return this.PostAsync(uri, null);
        }
        /// <summary>
        /// Posts the whole list of route-tracking records in one request and returns the raw
        /// response.
        /// </summary>
        public Task<HttpResponseMessage> SendFollowRoute(List<seguimientoruta> sgrutas)
        {
            var uri = string.Format("api/MobileSales/PostFollowRoute/");
            return this.PostAsync(uri, sgrutas);
        }

        #endregion

        #region codbar

        /// <summary>
        /// The server action is spelled GetBarCodesByArticleID, with a capital C.
        /// </summary>
        public Task<List<codbar>> GetBarcodesByArticleID(string articuloID)
        {
            var uri = $"api/MobileSales/GetBarCodesByArticleID/?articuloID={articuloID}";
            return this.GetAsync<List<codbar>>(uri);
        }
     
        public Task<List<codbar>> GetBarcodesByArticlesID(List<string> articulosID)
        {
            // string.Join repeats the key for each ID: ["A","B"] gives
            // "?articulosID=A&articulosID=B". An empty list gives a single empty "articulosID=",
            // and a null list makes string.Join throw ArgumentNullException before any request is
            // sent.
            var uri = $"api/MobileSales/GetBarCodesByArticlesID/?articulosID={string.Join("&articulosID=", articulosID)}";
            return this.GetAsync<List<codbar>>(uri);
        }

        #endregion

        #region versiones - actualizaciones

        /// <summary>
        /// Returns a single int parsed by the base GetAsync; no parameters are sent.
        /// </summary>
        public Task<int> GetVersionSyncActual()
        {
            var uri = string.Format($"api/MobileSales/GetVersionSyncActual/");
            return this.GetAsync<int>(uri);
        }

        /// <summary>
        /// Sends a table name and a version number and gets back a bool. tabla is inserted
        /// unescaped and also passes through string.Format.
        /// </summary>
        public Task<bool> GetVersionSynMinimaValida(string tabla, int version)
        {
            var uri = string.Format($"api/MobileSales/GetVersionSynMinimaValida/?tabla={tabla}&version={version}");
            return this.GetAsync<bool>(uri);
        }

        /// <summary>
        /// The server action is GetNotificationChangeTables, yet it is called with POST, carrying
        /// the list of versiontabla entries as the body and returning a list of the same type.
        /// </summary>
        public Task<List<versiontabla>> GetNotificationRemoteChangeTables(List<versiontabla> versiontables)
        {
            var uri = string.Format("api/MobileSales/GetNotificationChangeTables/");
            return this.PostAsync<List<versiontabla>>(uri, versiontables);
        }

        #endregion

        #region pda

        /// <summary>
        /// Unlike the other getters, this bypasses the base GetAsync. It reads the body as a string
        /// and deserializes it with Newtonsoft.Json here.
        /// </summary>
        public async Task<List<pda>> GetPda(string codpda)
        {
            var uri = $"api/MobileSales/GetPda/?codpda={codpda}";
            // GetStringAsync throws HttpRequestException on a non-success status, so errors come
            // out as that exception and not through the base class handling.
            var str = await GetHttpClient().GetStringAsync(uri);
            // A body of "null" deserializes to null, not an empty list, so callers must handle a
            // null result.
            return JsonConvert.DeserializeObject<List<pda>>(str);
        }

        #endregion

        #region empresa


        /// <summary>
        /// Fetches one company record by its int ID.
        /// </summary>
        public Task<empresa> GetEmpresa(int empresaID)
        {
            var uri = $"api/MobileSales/GetEmpresa/?empresaID={empresaID}";
            return this.GetAsync<empresa>(uri);
        }

        #endregion

        #region paramconfig

        /// <summary>
        /// Settings are filtered by device code; codpda is inserted unescaped, and null gives
        /// "codpda=".
        /// </summary>
        public Task<List<paramconfig>> GetParamconfig(string codpda)
        {
            var uri = $"api/MobileSales/GetParamconfig/?codpda={codpda}";
            return this.GetAsync<List<paramconfig>>(uri);
        }

        #endregion

        #region tipodoc

        /// <summary>
        /// Document types for the device code, fetched the same way as GetParamconfig.
        /// </summary>
        public Task<List<tipodoc>> GetTipodoc(string codpda)
        {
            var uri = $"api/MobileSales/GetTipodoc/?codpda={codpda}";
            return this.GetAsync<List<tipodoc>>(uri);
        }

        #endregion

        #region dpto

        /// <summary>
        /// The first of the sync getters. A bool is formatted as "True" or "False", so
        /// GetDpto(true, 12) requests
        /// "api/MobileSales/GetDpto/?obtenerdatosiniciales=True&amp;ultima_version_sincro=12".
        /// </summary>
        public Task<List<dpto>> GetDpto(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetDpto/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<dpto>>(uri);
        }

        #endregion

        #region ciudad

        /// <summary>
        /// Same two sync parameters as GetDpto, for cities.
        /// </summary>
        public Task<List<ciudad>> GetCiudad(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetCiudad/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<ciudad>>(uri);
        }

        #endregion

        #region barrio

        /// <summary>
        /// Same two sync parameters as GetDpto, for neighbourhoods.
        /// </summary>
        public Task<List<barrio>> GetBarrio(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetBarrio/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<barrio>>(uri);
        }

        #endregion

        #region linea

        /// <summary>
        /// Same two sync parameters as GetDpto.
        /// </summary>
        public Task<List<linea>> GetLinea(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetLinea/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<linea>>(uri);
        }
        #endregion

        #region marca
        /// <summary>
        /// The sync pair plus codpda appended last, for example
        /// "...&amp;ultima_version_sincro=3&amp;codpda=P01". Other getters that take codpda build
        /// their path the same way.
        /// </summary>
        public Task<List<marca>> GetMarca(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetMarca/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<marca>>(uri);
        }
        #endregion

        #region grupo
        public Task<List<grupo>> GetGrupo(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetGrupo/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<grupo>>(uri);
        }
        #endregion

        #region ccosto
        public Task<List<ccosto>> GetCcosto(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetCcosto/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<ccosto>>(uri);
        }
        #endregion

        #region codbar
        /// <summary>
        /// Full sync of barcode rows, unlike GetBarcodesByArticleID and GetBarcodesByArticlesID,
        /// which fetch barcodes for specific articles.
        /// </summary>
        public Task<List<codbar>> GetCodbar(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetCodbar/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<codbar>>(uri);
        }
        #endregion

        #region bodega
        public Task<List<bodega>> GetBodega(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetBodega/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<bodega>>(uri);
        }
        #endregion

        #region presentacion
        public Task<List<presentacion>> GetPresentacion(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetPresentacion/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<presentacion>>(uri);
        }
        #endregion

        #region articulobase
        public Task<List<articulobase>> GetArticulobase(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetArticulobase/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<articulobase>>(uri);
        }
        #endregion

        #region articulo
        /// <summary>
        /// Same sync pair plus codpda as GetMarca, for articles.
        /// </summary>
        public Task<List<articulo>> GetArticulo(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetArticulo/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<articulo>>(uri);
        }
        #endregion

        #region articulotiporelacion
        /// <summary>
        /// The server action is spelled GetArticulotiporelacion in lower case, though the method
        /// name is camel-cased. No codpda is sent.
        /// </summary>
        public Task<List<articulotiporelacion>> GetArticuloTipoRelacion(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetArticulotiporelacion/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<articulotiporelacion>>(uri);
        }
        #endregion

        #region articulorelacion
        public Task<List<articulorelacion>> GetArticuloRelacion(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetArticulorelacion/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<articulorelacion>>(uri);
        }
        #endregion

        #region arttag
        public Task<List<arttag>> GetArttag(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetArttag/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<arttag>>(uri);
        }
        #endregion

        #region articuloarttag
        public Task<List<articuloarttag>> GetArticuloarttag(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetArticuloarttag/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<articuloarttag>>(uri);
        }
        #endregion

        #region artkit
        public Task<List<artkit>> GetArtkit(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetArtkit/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<artkit>>(uri);
        }
        #endregion

        #region seguimientoimagen
        public Task<List<seguimientoimagen>> GetSeguimientoimagen(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetSeguimientoimagen/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<seguimientoimagen>>(uri);
        }
        #endregion

        #region listprecio
        public Task<List<listprecio>> GetListprecio(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetListprecio/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<listprecio>>(uri);
        }
        #endregion

        #region precio
        /// <summary>
        /// Prices are filtered by device code as well as by the sync pair.
        /// </summary>
        public Task<List<precio>> GetPrecio(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetPrecio/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<precio>>(uri);
        }
        #endregion

        #region grupopromo
        public Task<List<grupopromo>> GetGrupopromo(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetGrupopromo/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<grupopromo>>(uri);
        }
        #endregion

        #region promocion
        public Task<List<promocion>> GetPromocion(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetPromocion/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<promocion>>(uri);
        }
        #endregion

        #region condicionpromo
        public Task<List<condicionpromo>> GetCondicionpromo(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetCondicionpromo/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<condicionpromo>>(uri);
        }
        #endregion

        #region artspromo
        public Task<List<artspromo>> GetArtspromo(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetArtspromo/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<artspromo>>(uri);
        }
        #endregion

        #region zona
        public Task<List<zona>> GetZona(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetZona/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<zona>>(uri);
        }
        #endregion

        #region condipago
        public Task<List<condipago>> GetCondipago(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetCondipago/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<condipago>>(uri);
        }
        #endregion

        #region tercero
        /// <summary>
        /// Same sync pair plus codpda, for the third-party table.
        /// </summary>
        public Task<List<tercero>> GetTercero(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetTercero/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<tercero>>(uri);
        }
        #endregion

        #region cliente
        public Task<List<cliente>> GetCliente(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetCliente/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<cliente>>(uri);
        }
        #endregion

        #region grupoter
        public Task<List<grupoter>> GetGrupoTer(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetGrupoTer/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<grupoter>>(uri);
        }
        #endregion

        #region tergrupo
        public Task<List<tergrupo>> GetTergrupo(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetTergrupo/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<tergrupo>>(uri);
        }

        #endregion

        #region rutaven
        /// <summary>
        /// Replaces codpda with vendedorID as the third query value, so routes are filtered by
        /// salesperson, not by device.
        /// </summary>
        public Task<List<rutaven>> GetRutaven(bool obtenerdatosiniciales, int ultima_version_sincro, string vendedorID)
        {
            var uri = $"api/MobileSales/GetRutaven/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&vendedorID={vendedorID}";
            return this.GetAsync<List<rutaven>>(uri);
        }

        /// <summary>
        /// The dates are strings passed through unchanged, with no formatting or escaping, so the
        /// caller must supply them in the form the server expects.
        /// </summary>
        public Task<List<rutavenprogramaciondia>> GetRutavenProgramacionDia(string vendedorID, string fechaInicio, string fechaFin)
        {
            var uri = $"api/MobileSales/GetRutavenProgramacionDia/?vendedorID={vendedorID}&fechaInicio={fechaInicio}&fechaFin={fechaFin}";
            return this.GetAsync<List<rutavenprogramaciondia>>(uri);
        }

        #endregion

        #region rutavendet
        /// <summary>
        /// Calls the server action GetRutavendetV2, although the method carries no version suffix.
        /// </summary>
        public Task<List<rutavendet>> GetRutavendet(bool obtenerdatosiniciales, int ultima_version_sincro, string vendedorID)
        {
            var uri = $"api/MobileSales/GetRutavendetV2/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&vendedorID={vendedorID}";
            return this.GetAsync<List<rutavendet>>(uri);
        }
        #endregion

        #region fpago
        /// <summary>
        /// Calls the server action GetFpagoV2; the query matches the other codpda getters.
        /// </summary>
        public Task<List<fpago>> GetFpago(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetFpagoV2/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<fpago>>(uri);
        }
        #endregion

        #region tarete
        public Task<List<tarete>> GetTarete(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetTarete/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<tarete>>(uri);
        }
        #endregion

        #region tariva
        public Task<List<tariva>> GetTariva(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetTariva/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<tariva>>(uri);
        }
        #endregion

        #region tarbomb
        public Task<List<tarbomb>> GetTarbomb(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetTarbomb/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<tarbomb>>(uri);
        }
        #endregion

        #region tarica
        public Task<List<tarica>> GetTarica(bool obtenerdatosiniciales, int ultima_version_sincro, string codpda)
        {
            var uri = $"api/MobileSales/GetTarica/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}&codpda={codpda}";
            return this.GetAsync<List<tarica>>(uri);
        }
        #endregion

        #region concepto
        public Task<List<concepto>> GetConcepto(bool obtenerdatosiniciales, int ultima_version_sincro)
        {
            var uri = $"api/MobileSales/GetConcepto/?obtenerdatosiniciales={obtenerdatosiniciales}&ultima_version_sincro={ultima_version_sincro}";
            return this.GetAsync<List<concepto>>(uri);
        }
        #endregion

        #region saldoscxc
        /// <summary>
        /// The parameter order differs from the sync getters: codpda comes first, then the flag,
        /// then the account and third-party filter strings, all inserted unescaped.
        /// </summary>
        public Task<List<saldoscxc>> GetSaldoscxc2(string codpda, bool obtenerdatosiniciales, string cuentas, string terceros)
        {
            var uri = $"api/MobileSales/GetSaldoscxc2/?codpda={codpda}&obtenerdatosiniciales={obtenerdatosiniciales}&cuentas={cuentas}&terceros={terceros}";
            return this.GetAsync<List<saldoscxc>>(uri);

        }

        /// <summary>
        /// Sends only the device code and returns the server's bool answer.
        /// </summary>
        public Task<bool> GetConfirmar_sync_saldosCXC(string codpda)
        {
            var uri = $"api/MobileSales/GetConfirmar_sync_saldosCXC/?codpda={codpda}";
            return this.GetAsync<bool>(uri);
        }

        #endregion

        #region saldosart
        /// <summary>
        /// Takes an optional balance date and article and warehouse filter strings, all placed in
        /// the query string.
        /// </summary>
        public Task<List<saldosart>> GetSaldosart(string codpda, bool obtenerdatosiniciales, DateTime? fechasaldo, string articulos, string bodegas)
        {
            // A null date becomes an empty string, so the query carries "fechasaldo=" with no
            // value. Otherwise the date is formatted by ToStringFC.
            var newFS = fechasaldo != null ? fechasaldo.Value.ToStringFC() : string.Empty;
            var uri = $"api/MobileSales/GetSaldosart/?codpda={codpda}&obtenerdatosiniciales={obtenerdatosiniciales}&fechasaldo={newFS}&articulos={articulos}&bodegas={bodegas}";
            return this.GetAsync<List<saldosart>>(uri);

        }
        /// <summary>
        /// Same shape as GetConfirmar_sync_saldosCXC, sending only codpda.
        /// </summary>
        public Task<bool> GetConfirmar_sync_saldosart(string codpda)
        {
            var uri = $"api/MobileSales/GetConfirmar_sync_saldosart/?codpda={codpda}";
            return this.GetAsync<bool>(uri);
        }
        #endregion

        #region estadisticas

        /// <summary>
        /// Per-device statistics, first set; GetEstadisticas2 has the same shape.
        /// </summary>
        public Task<List<estadisticas1>> GetEstadisticas1(string codpda)
        {
            var uri = $"api/MobileSales/GetEstadisticas1/?codpda={codpda}";
            return this.GetAsync<List<estadisticas1>>(uri);
        }

        public Task<List<estadisticas2>> GetEstadisticas2(string codpda)
        {
            var uri = $"api/MobileSales/GetEstadisticas2/?codpda={codpda}";
            return this.GetAsync<List<estadisticas2>>(uri);
        }

        #endregion

        #region objetivos de venta

        /// <summary>
        /// Sales objective results for one salesperson, with vendedorID inserted unescaped.
        /// </summary>
        public Task<List<objvenresultado_Result>> GetObjetivosVentaResultados(string vendedorID)
        {
            var uri = $"api/MobileSales/GetObjetivosVentaResultados/?vendedorID={vendedorID}";
            return this.GetAsync<List<objvenresultado_Result>>(uri);
        }

        #endregion

        #region metas

        /// <summary>
        /// Builds the same kind of path by concatenation rather than interpolation. The server
        /// action is GetMetaitemResults, which differs from this method's name.
        /// </summary>
        public Task<List<MetaItemResult>> GetMetasItemsResults(DateTime fechaPeriodoDesde, DateTime fechaPeriodoHasta, string vendedorID)
        {
            // Both dates use ToStringFC and, unlike GetSeguimientoRuta, are not escaped, so any
            // characters that format produces reach the query string as they are.
            var uri = "api/MobileSales/GetMetaitemResults/?fechaPeriodoDesde=" + fechaPeriodoDesde.ToStringFC() + "&fechaPeriodoHasta=" + fechaPeriodoHasta.ToStringFC() + "&vendedorID=" + vendedorID;
            return GetAsync<List<MetaItemResult>>(uri);
        }

        #endregion

        #region seguimiento ruta

        /// <summary>
        /// The optional IDs default to null. A null ID leaves the key with an empty value, such as
        /// "&amp;vendedorID=&amp;clienteID=", not omitted.
        /// </summary>
        public Task<List<VentappSeguimientoRuta_Result>> GetSeguimientoRuta(DateTime perini, DateTime perfin, string vendedorID = null, string clienteID = null)
        {
            // The dates use the ToStringFC format and are escaped for the query string.
            var uri = $"api/MobileSales/GetSeguimientoRuta/?perini={Uri.EscapeDataString(perini.ToStringFC())}&perfin={Uri.EscapeDataString(perfin.ToStringFC())}&vendedorID={vendedorID}&clienteID={clienteID}";
            return GetAsync<List<VentappSeguimientoRuta_Result>>(uri);
        }

        #endregion

        #region saldoart

        /// <summary>
        /// Calls the MobileSalesCommon controller, not MobileSales, and returns a single decimal
        /// balance for an article, warehouse and device, all three inserted unescaped.
        /// </summary>
        public Task<decimal> GetProductBalance(string articleID, string warehouseID, string pdaID)
        {
            var uri = $"api/MobileSalesCommon/GetProductBalance/?articleID={articleID}&warehouseID={warehouseID}&pdaID={pdaID}";
            return this.GetAsync<decimal>(uri);
        }

        #endregion
    }
}
