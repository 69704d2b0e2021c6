/*
 * Exposes selected Api calls as small Helper classes, one per namespace, so callers pick the area
 * by namespace while every call still runs through the shared CDM client and its session. The Sync
 * variants wait on the same task through AsyncHelpers.RunSync, for callers that cannot await.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DynaConnect.CDM.Objects;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace DynaConnect.CDM.Requests.Authentication
{
    /// <summary>
    /// Logging in here replaces the token that all later Api requests use, including those that
    /// would otherwise log in with the tray-assembly account.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Logs in to the CDM hub; later requests carry the session. Null when the hub refuses the
        /// account or cannot be reached.
        /// </summary>
        public static Task<Session> TryAuthenticate(string username, string password, string companyCode) =>
            Api.Authenticate(username, password, companyCode);

        public static Session TryAuthenticateSync(string username, string password, string companyCode) =>
            AsyncHelpers.RunSync(() => TryAuthenticate(username, password, companyCode));
    }
}

namespace DynaConnect.CDM.Requests.ProductTransactions
{
    public static class Helper
    {
        /// <summary>The document the hub holds under this id, or null.</summary>
        public static Task<ProductTransactionObjectModel> TryGet(string id) => Api.TryGetProductTransactions(id);
    }
}

namespace DynaConnect.CDM.Requests.Orders
{
    public static class Helper
    {
        /// <summary>
        /// Gives an empty list, never null, when the hub cannot be reached or refuses.
        /// </summary>
        public static Task<List<OrderObjectModel>> GetMany(List<RequestFilter> requestFilters) => Api.TryGetManyOrders(requestFilters);
    }
}

namespace DynaConnect.CDM.Requests.Customers
{
    public static class Helper
    {
        /// <summary>
        /// Sends all customers in one request; null when the list is null, the login fails or the
        /// hub refuses.
        /// </summary>
        public static Task<List<CustomerObjectModel>> TryCreateMany(List<CustomerObjectModel> customerObjectModels) =>
            Api.TryCreateManyCustomers(customerObjectModels);
    }
}

namespace DynaConnect.CDM.Requests.TrayAssemblyCosts
{
    public static class Helper
    {
        public static Task<List<TrayAssemblyCostObjectModel>> TryGetMany(List<RequestFilter> requestFilters) =>
            Api.TryGetManyTrayAssemblyCosts(requestFilters);

        public static Task<List<TrayAssemblyCostObjectModel>> TryCreateMany(List<TrayAssemblyCostObjectModel> trayAssemblyCostObjectModels) =>
            Api.TryCreateManyTrayAssemblyCost(trayAssemblyCostObjectModels);

        public static List<TrayAssemblyCostObjectModel> TryCreateManySync(List<TrayAssemblyCostObjectModel> trayAssemblyCostObjectModels) =>
            AsyncHelpers.RunSync(() => TryCreateMany(trayAssemblyCostObjectModels));
    }
}
