/*
 * Wraps the CDM hub's REST collections in typed calls over one shared JsonClient. Every generic
 * request first runs EnsureSession, which logs in with the tray-assembly account only while the
 * client holds no token. Once a token is stored, by that login or by Authenticate, every later
 * call sends it. The public Try methods just pick a collection name and forward to Create,
 * CreateMany, Get, GetMany or Delete, so their null, false and empty results come from those five
 * and from JsonClient.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DynaConnect.CDM.Objects;
using DynaConnect.Components;
using ERP.Serialization.MelsaNex.ObjectModels;
using TrayAssemblySettings = ERP.Domain.Helpers.TrayAssemblyHelper;

namespace DynaConnect.CDM.Requests
{
    /// <summary>
    /// The CDM hub through which the tray-assembly partner and the main site exchange documents,
    /// as the MelsaNex object models in JSON. The hub's address is the setting
    /// "DynaConnect.CDM.Url". Documents sent with an ERP id are stored under that id, so sending a
    /// document again replaces it. Each call gives null (false, or an empty list) when the hub
    /// cannot be reached or refuses, and never throws for that.
    /// </summary>
    public static class Api
    {
        internal const string Partner = "CDM";

        /// <summary>
        /// One client serves the whole process, so Token and LastError are shared by every caller.
        /// JsonClient calls the address function on every request, so a changed Url setting applies
        /// to the next call.
        /// </summary>
        internal static readonly JsonClient Client = new JsonClient(() => PartnerSettings.Get(Partner, "Url"));

        /// <summary>The reason of the last refusal, or null.</summary>
        public static string LastError => Client.LastError;

        #region Authentication

        /// <summary>
        /// Stores the reply's token on the shared client only when it is non-empty. A null reply or
        /// a missing token gives null and leaves the client without a token, so the next
        /// EnsureSession tries to log in again.
        /// </summary>
        internal static async Task<Session> Authenticate(string username, string password, string companyCode)
        {
            // Cleared first so the login request goes out without the previous bearer header.
            Client.Token = null;
            var session = await Client.PostAsync<Session>("api/authentication", new { username, password, companyCode }).ConfigureAwait(false);
            if (string.IsNullOrEmpty(session?.token))
                return null;

            Client.Token = session.token;
            return session;
        }

        /// <summary>
        /// Requests made before any login use the tray-assembly account of the settings.
        /// </summary>
        private static async Task<bool> EnsureSession()
        {
            // Any non-empty token counts as a session; its age is not checked here.
            if (!string.IsNullOrEmpty(Client.Token))
                return true;
            return await Authenticate(TrayAssemblySettings.Username, TrayAssemblySettings.Password, TrayAssemblySettings.CompanyCode).ConfigureAwait(false) != null;
        }

        #endregion

        #region Generic requests

        internal static async Task<T> Create<T>(string collection, int id, T objectModel) where T : class
        {
            // A null model gives null without logging in or sending anything. The int id needs no
            // escaping in the path.
            if (objectModel == null || !await EnsureSession().ConfigureAwait(false))
                return null;
            return await Client.PostAsync<T>($"api/{collection}/{id}", objectModel).ConfigureAwait(false);
        }

        /// <summary>
        /// The whole list goes in one post to the collection path, and the list the hub returns is
        /// the result.
        /// </summary>
        internal static async Task<List<T>> CreateMany<T>(string collection, List<T> objectModels) where T : class
        {
            if (objectModels == null || !await EnsureSession().ConfigureAwait(false))
                return null;
            return await Client.PostAsync<List<T>>($"api/{collection}", objectModels).ConfigureAwait(false);
        }

        internal static async Task<T> Get<T>(string collection, string id) where T : class
        {
            if (string.IsNullOrWhiteSpace(id) || !await EnsureSession().ConfigureAwait(false))
                return null;
            // Escaping keeps the id one path segment: an id of A/B is sent as A%2FB.
            return await Client.GetAsync<T>($"api/{collection}/{System.Uri.EscapeDataString(id)}").ConfigureAwait(false);
        }

        /// <summary>
        /// Never gives null. A failed login or a refused request gives an empty list, so only
        /// LastError tells a failure from a search with no matches.
        /// </summary>
        internal static async Task<List<T>> GetMany<T>(string collection, List<RequestFilter> filters) where T : class
        {
            if (!await EnsureSession().ConfigureAwait(false))
                return new List<T>();
            // Each filter becomes one name=value pair; a null filter list sends no query string.
            var query = (filters ?? new List<RequestFilter>()).Select(x => new KeyValuePair<string, string>(x.Name, x.Value));
            return await Client.GetAsync<List<T>>($"api/{collection}", query).ConfigureAwait(false) ?? new List<T>();
        }

        internal static async Task<bool> Delete(string collection, string id)
        {
            if (string.IsNullOrWhiteSpace(id) || !await EnsureSession().ConfigureAwait(false))
                return false;
            // True for any success status; the reply body is not inspected.
            return await Client.DeleteAsync($"api/{collection}/{System.Uri.EscapeDataString(id)}").ConfigureAwait(false);
        }

        #endregion

        #region Documents

        public static Task<ProductTransactionObjectModel> TryCreateProductTransaction(int id, ProductTransactionObjectModel productTransactionObjectModel) =>
            Create("productTransactions", id, productTransactionObjectModel);

        public static Task<ProductTransactionObjectModel> TryGetProductTransactions(string id) =>
            Get<ProductTransactionObjectModel>("productTransactions", id);

        public static Task<List<ProductTransactionObjectModel>> TryGetManyProductTransactions(List<RequestFilter> requestFilters = null) =>
            GetMany<ProductTransactionObjectModel>("productTransactions", requestFilters);

        public static Task<bool> TryDeleteProductTransaction(string id) =>
            Delete("productTransactions", id);

        public static Task<BomObjectModel> TryCreateBom(int id, BomObjectModel bomObjectModel) =>
            Create("boms", id, bomObjectModel);

        public static Task<List<BomObjectModel>> TryGetManyBoms(List<RequestFilter> requestFilters = null) =>
            GetMany<BomObjectModel>("boms", requestFilters);

        public static Task<OrderObjectModel> TryCreateOrder(int id, OrderObjectModel orderObjectModel) =>
            Create("orders", id, orderObjectModel);

        public static Task<List<OrderObjectModel>> TryGetManyOrders(List<RequestFilter> requestFilters = null) =>
            GetMany<OrderObjectModel>("orders", requestFilters);

        #endregion

        #region Master data

        public static Task<ProductObjectModel> TryCreateProduct(int id, ProductObjectModel productObjectModel) =>
            Create("products", id, productObjectModel);

        /// <summary>
        /// The single supplier goes through CreateMany as a one-item list, and the first item of
        /// the answer is returned. A null supplier becomes a null list, CreateMany returns null,
        /// and the null-conditional then gives null.
        /// </summary>
        public static async Task<SupplierObjectModel> TryCreateSupplier(SupplierObjectModel supplierObjectModel) =>
            (await CreateMany("suppliers", supplierObjectModel == null ? null : new List<SupplierObjectModel> { supplierObjectModel }).ConfigureAwait(false))?.FirstOrDefault();

        /// <summary>The customer the hub holds under this code, or null.</summary>
        public static async Task<CustomerObjectModel> TryGetCustomer(string code) =>
            string.IsNullOrWhiteSpace(code)
                ? null
                : (await TryGetManyCustomers(new List<RequestFilter> { new RequestFilter("code", code) }).ConfigureAwait(false)).FirstOrDefault();

        /// <summary>
        /// TryGetCustomer filters this on code and takes the first match. Since GetMany never gives
        /// null, a miss there is simply null.
        /// </summary>
        public static Task<List<CustomerObjectModel>> TryGetManyCustomers(List<RequestFilter> requestFilters = null) =>
            GetMany<CustomerObjectModel>("customers", requestFilters);

        public static Task<List<CustomerObjectModel>> TryCreateManyCustomers(List<CustomerObjectModel> customerObjectModels) =>
            CreateMany("customers", customerObjectModels);

        public static Task<List<CarrierObjectModel>> TryGetManyCarriers(List<RequestFilter> requestFilters = null) =>
            GetMany<CarrierObjectModel>("carriers", requestFilters);

        public static Task<List<CarrierObjectModel>> TryCreateManyCarriers(List<CarrierObjectModel> carrierObjectModels) =>
            CreateMany("carriers", carrierObjectModels);

        public static Task<List<TrayAssemblyCostObjectModel>> TryGetManyTrayAssemblyCosts(List<RequestFilter> requestFilters = null) =>
            GetMany<TrayAssemblyCostObjectModel>("trayAssemblyCosts", requestFilters);

        public static Task<List<TrayAssemblyCostObjectModel>> TryCreateManyTrayAssemblyCost(List<TrayAssemblyCostObjectModel> trayAssemblyCostObjectModels) =>
            CreateMany("trayAssemblyCosts", trayAssemblyCostObjectModels);

        #endregion
    }
}
