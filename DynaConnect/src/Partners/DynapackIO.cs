using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DynaConnect.Components;
using DynaConnect.DynapackIO.Serialization.ObjectModels;

// The customers' order portal (DynapackIO, "DynaConnect.DynapackIO.Url"): customers ask for
// boxes and sheets there; the ERP lists the pending requests, locks one while working on it, and
// accepts it (it became sales orders), refuses lines, or deletes it.

namespace DynaConnect.DynapackIO.Serialization.ObjectModels
{
    /// <summary>A customer's request on the portal: the boxes (BOMs) and sheets it asks for.</summary>
    public class OrdersRequestsObjectModel
    {
        public string _id { get; set; }
        public string customerCode { get; set; }
        public string customCode { get; set; }
        public int? salesAgentId { get; set; }
        public DateTime requestDate { get; set; }
        public string role { get; set; }
        public bool isClosed { get; set; }
        public bool isDeleted { get; set; }
        public List<Box> boxes { get; set; } = new List<Box>();
        public List<SheetOrderRow> sheets { get; set; } = new List<SheetOrderRow>();
    }

    /// <summary>A line asking for boxes of one of the customer's BOMs.</summary>
    public class Box
    {
        public string Id { get; set; }
        public int BomId { get; set; }
        public int? DestinationId { get; set; }
        public decimal Quantity { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsBox { get; set; }
        public bool IsRefused { get; set; }
        public string Motive { get; set; }
    }

    /// <summary>A line asking for sheets of a quality and size.</summary>
    public class SheetOrderRow
    {
        public string Id { get; set; }
        public int RequestQualityId { get; set; }
        public int ProductionQualityId { get; set; }
        public int SheetWidth { get; set; }
        public int SheetLength { get; set; }
        public decimal Quantity { get; set; }
        public int? DestinationId { get; set; }
        public DateTime ShippingDate { get; set; }
        public int? CertificationId { get; set; }
        public int? DeclarationId { get; set; }
        /// <summary>The score positions, separated by "-".</summary>
        public string Scores { get; set; }
        public int? ScoreTypeId { get; set; }
        public bool IsSheet { get; set; }
        public bool IsRefused { get; set; }
        public string Motive { get; set; }
    }
}

namespace DynaConnect.DynapackIO.Requests.Authentication
{
    public class Session
    {
        public string token { get; set; }
    }

    public static class Helper
    {
        internal static readonly JsonClient Client = PartnerRequests.Client("DynapackIO");

        /// <summary>Logs in; null when the portal refuses.</summary>
        public static async Task<Session> TryAuthenticate(string username, string password, string companyCode)
        {
            Client.Token = null;
            var session = await Client.PostAsync<Session>("api/authentication", new { username, password, companyCode }).ConfigureAwait(false);
            Client.Token = session?.token;
            return string.IsNullOrEmpty(Client.Token) ? null : session;
        }
    }
}

namespace DynaConnect.DynapackIO.Requests.OrdersRequests
{
    public static class Helper
    {
        private static JsonClient Client => Authentication.Helper.Client;

        /// <summary>The pending requests; null when the portal cannot be read.</summary>
        public static Task<List<OrdersRequestsObjectModel>> TryGetMany() =>
            Client.GetAsync<List<OrdersRequestsObjectModel>>("api/ordersRequests");

        /// <summary>Marks the request accepted; null when the portal cannot be reached.</summary>
        public static async Task<bool?> TryAccept(string id) =>
            await Client.PostAsync<string>($"api/ordersRequests/{Uri.EscapeDataString(id)}/accept", new { }).ConfigureAwait(false) == null ? (bool?)null : true;

        /// <summary>Locks the request for this user, or releases it.</summary>
        public static async Task<bool> TryManageLock(string id, bool isLock) =>
            await Client.PostAsync<string>($"api/ordersRequests/{Uri.EscapeDataString(id)}/{(isLock ? "lock" : "unlock")}", new { }).ConfigureAwait(false) != null;

        public static Task<bool> TryDelete(OrdersRequestsObjectModel ordersRequestsObjectModel) =>
            Client.DeleteAsync($"api/ordersRequests/{Uri.EscapeDataString(ordersRequestsObjectModel._id)}");

        /// <summary>Writes back the lines (refused or not, with the motive).</summary>
        public static async Task<bool> TryUpdateMany(List<SheetOrderRow> rows) =>
            await Client.PostAsync<string>("api/ordersRequests/sheets", rows).ConfigureAwait(false) != null;

        public static async Task<bool> TryUpdateMany(List<Box> rows) =>
            await Client.PostAsync<string>("api/ordersRequests/boxes", rows).ConfigureAwait(false) != null;
    }
}
