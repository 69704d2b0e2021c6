/*
 * Sends ERP records to the Gazella warehouse and reads back its dispatch returns. Each upload
 * opens an ERP database context on a pool thread, encodes the record with a MelsaNex parser and
 * posts it through the shared JsonClient. Send turns a null reply or any reported error into
 * GazellaExceptions, so callers get either Gazella's guid or an exception. The stock upload builds
 * its Body from pallet records instead of a parser. Login stores the token on the same client, so
 * later calls send it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DynaConnect.Components;
using DynaConnect.Gazella.Objects.Stock;
using DynaConnect.Gazella.Requests;
using ERP.Database;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;

namespace DynaConnect.Gazella.Requests
{
    /// <summary>One error the Gazella warehouse reported.</summary>
    public class GazellaException
    {
        public string Code { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// With Code E1 and Message Late this gives E1: Late; without a code, only the message.
        /// </summary>
        public override string ToString() => string.IsNullOrEmpty(Code) ? Message : $"{Code}: {Message}";
    }

    /// <summary>A refused Gazella request, with every error the warehouse gave.</summary>
    public class GazellaExceptions : Exception
    {
        /// <summary>
        /// The exception message joins every error's text on its own line. The full list stays in
        /// Exceptions for callers that need the codes.
        /// </summary>
        public GazellaExceptions(List<GazellaException> exceptions)
            : base(string.Join(Environment.NewLine, exceptions))
        {
            Exceptions = exceptions;
        }

        public List<GazellaException> Exceptions { get; }
    }
}

namespace DynaConnect.Gazella.Objects.Stock
{
    /// <summary>The stock of one warehouse at a date, as Gazella takes it.</summary>
    public class Body
    {
        /// <summary>
        /// The names are lower-case because JsonClient serializes with default settings, so
        /// property names go out exactly as written.
        /// </summary>
        public string warehouseCode { get; set; }

        public DateTime atDate { get; set; }

        /// <summary>
        /// Starts empty so a stock with no pallets is sent as an empty array rather than null.
        /// </summary>
        public List<BodyItem> items { get; set; } = new List<BodyItem>();
    }

    public class BodyItem
    {
        public string sscc { get; set; }

        public string productCode { get; set; }

        public decimal quantity { get; set; }
    }
}

namespace DynaConnect.Gazella.Requests.Stock
{
    public static class Helper
    {
        /// <summary>
        /// The pallets that came into the deposit by the date and have not gone out, narrowed by
        /// product group, product, category or production order row when given.
        /// </summary>
        public static Task<Body> GetBodyObject(int depositId, DateTime? atDate, int? productGroupId, int? productId, int? productCategoryId, int? productionOrderRowId) =>
            Task.Run(() =>
            {
                // The cutoff is midnight at the start of the day after the requested one. Any time
                // of day in atDate is ignored and every document of that whole day counts; with no
                // date, today is used.
                DateTime date = (atDate ?? DateTime.Today).Date.AddDays(1);
                using (var dbContext = PartnerRequests.OpenErp())
                {
                    string depositCode = dbContext.Deposits.Where(x => x.Id == depositId).Select(x => x.Code).FirstOrDefault();
                    // Thrown inside Task.Run, so the returned task faults and the await in
                    // CreateOrUpdateStock rethrows it before anything is sent.
                    if (depositCode == null)
                        throw new GazellaExceptions(new List<GazellaException> { new GazellaException { Message = $"Deposit {depositId} not found." } });

                    // A pallet is in stock when it is not deleted and came into this deposit on a
                    // document dated before the cutoff. It must also have no outbound row, or have
                    // left on a document dated on or after the cutoff.
                    var pallets = dbContext.Pallets.Where(x => !x.IsDeleted
                        && x.InboundProductTransactionRow.ProductTransaction.DepositId == depositId
                        && x.InboundProductTransactionRow.ProductTransaction.DocumentDate < date
                        && (x.OutboundProductTransactionRowId == null || x.OutboundProductTransactionRow.ProductTransaction.DocumentDate >= date));
                    // Each given filter narrows the query further, and a null one leaves it as is.
                    // Nothing runs until ToList below.
                    if (productGroupId.HasValue)
                        pallets = pallets.Where(x => x.Product.ProductGroupId == productGroupId);
                    if (productId.HasValue)
                        pallets = pallets.Where(x => x.ProductId == productId);
                    if (productCategoryId.HasValue)
                        pallets = pallets.Where(x => x.Product.ProductCategoryId == productCategoryId);
                    if (productionOrderRowId.HasValue)
                        pallets = pallets.Where(x => x.ProductionOrderRowId == productionOrderRowId);

                    // atDate goes back one day, so Gazella is told the requested day at midnight
                    // rather than the cutoff.
                    return new Body
                    {
                        warehouseCode = depositCode,
                        atDate = date.AddDays(-1),
                        items = pallets.Select(x => new BodyItem { sscc = x.Sscc, productCode = x.Product.Code, quantity = x.Quantity }).ToList(),
                    };
                }
            });
    }
}

namespace DynaConnect.Gazella
{
    /// <summary>
    /// The Gazella warehouse API ("DynaConnect.Gazella.Url"): the ERP's records go to it as the
    /// MelsaNex object models, each answered with Gazella's guid. A refusal throws
    /// GazellaExceptions.
    /// </summary>
    public static class Api
    {
        private const string Partner = "Gazella";

        private static readonly JsonClient Client = PartnerRequests.Client(Partner);

        /// <summary>
        /// The reply shape of every Gazella post; Send decides by errors alone.
        /// </summary>
        private class Answer
        {
            public string guid { get; set; }

            public string token { get; set; }

            public bool success { get; set; }

            public List<GazellaException> errors { get; set; }
        }

        /// <summary>Logs in; blank credentials take the ones of the settings. Gives the token.</summary>
        public static async Task<string> Authenticate(string username, string password)
        {
            // Cleared so the login is sent without an old bearer header. If Send throws, the token
            // stays cleared.
            Client.Token = null;
            var answer = await Send("authentication", new
            {
                username = string.IsNullOrEmpty(username) ? GazellaManager.Username : username,
                password = string.IsNullOrEmpty(password) ? GazellaManager.Password : password,
            }).ConfigureAwait(false);
            // A reply with neither errors nor a token leaves Token null, so later calls go out
            // without a header.
            Client.Token = answer.token;
            return answer.token;
        }

        public static Task<string> CreateOrUpdateCustomer(int customerId) =>
            Upload("customers", db => CustomerMelsaNexParser.Encode(db.Customers.FirstOrDefault(x => x.Id == customerId)));

        /// <summary>
        /// Posts the same encoded customer as CreateOrUpdateCustomer to another path. True when
        /// Gazella returns a non-empty guid and false for a blank one; a refusal still throws
        /// rather than giving false.
        /// </summary>
        public static async Task<bool> CreateOrUpdateCustomerStatus(int customerId) =>
            !string.IsNullOrEmpty(await Upload("customerStatuses", db => CustomerMelsaNexParser.Encode(db.Customers.FirstOrDefault(x => x.Id == customerId))).ConfigureAwait(false));

        public static Task<string> CreateOrUpdateSupplier(int supplierId) =>
            Upload("suppliers", db => SupplierMelsaNexParser.Encode(db.Suppliers.FirstOrDefault(x => x.Id == supplierId)));

        public static Task<string> CreateOrUpdateProduct(int productId) =>
            Upload("products", db => ProductMelsaNexParser.Encode(db.Products.FirstOrDefault(x => x.Id == productId)));

        public static Task<string> CreateOrUpdatePurchaseOrder(int purchaseOrderId) =>
            Upload("purchaseOrders", db => PurchaseOrderMelsaNexParser.Encode(db.PurchaseOrders.FirstOrDefault(x => x.Id == purchaseOrderId)));

        public static Task<string> CreateOrUpdateProductionOrderRow(int productionOrderRowId) =>
            Upload("productionOrderRows", db => ProductionOrderRowMelsaNexParser.Encode(db.ProductionOrderRows.FirstOrDefault(x => x.Id == productionOrderRowId)));

        public static Task<string> CreateOrUpdateDispatchOrder(int productTransactionId) => UploadTransaction("dispatchOrders", productTransactionId);

        public static Task<string> CreateOrUpdateWarehouseTransfer(int productTransactionId) => UploadTransaction("warehouseTransfers", productTransactionId);

        public static Task<string> CreateOrUpdateScrap(int productTransactionId) => UploadTransaction("scraps", productTransactionId);

        public static Task<string> CreateOrUpdateIngress(int productTransactionId) => UploadTransaction("ingresses", productTransactionId);

        public static Task<string> CreateOrUpdateEgress(int productTransactionId) => UploadTransaction("egresses", productTransactionId);

        public static Task<string> CreateOrUpdateSpecialOrder(int productTransactionId) => UploadTransaction("specialOrders", productTransactionId);

        public static Task<string> CreateOrUpdateConsumeEgress(int productTransactionId) => UploadTransaction("consumeEgresses", productTransactionId);

        public static async Task<string> CreateOrUpdateStock(int depositId, DateTime? atDate, int? productGroupId, int? productId, int? productCategoryId, int? productionOrderRowId)
        {
            Body body = await Requests.Stock.Helper.GetBodyObject(depositId, atDate, productGroupId, productId, productCategoryId, productionOrderRowId).ConfigureAwait(false);
            return (await Send("stocks", body).ConfigureAwait(false)).guid;
        }

        /// <summary>
        /// Stores the goods Gazella returned on dispatch orders as the ERP's documents; false when
        /// any could not be stored.
        /// </summary>
        public static async Task<bool> ParseDispatchOrderReturns()
        {
            // A null list means the request failed and becomes GazellaExceptions with LastError.
            // An empty list stores nothing and gives true.
            var returns = await Client.GetAsync<List<ProductTransactionObjectModel>>("dispatchOrderReturns").ConfigureAwait(false);
            if (returns == null)
                throw Refusal();

            // Select is lazy and All stops at the first false, so returns after the first one that
            // fails to store are not passed to Store in this call. A null result or an Id of 0
            // counts as not stored.
            return await Task.Run(() => returns.Select(ProductTransactionMelsaNexParser.Store).All(x => x != null && x.Id != 0)).ConfigureAwait(false);
        }

        private static Task<string> UploadTransaction(string path, int productTransactionId) =>
            Upload(path, db => ProductTransactionMelsaNexParser.Encode(db.ProductTransactions.FirstOrDefault(x => x.Id == productTransactionId)));

        /// <summary>
        /// The encode function runs on a pool thread with a fresh context that is disposed as soon
        /// as it returns, so the model must be fully built inside it.
        /// </summary>
        private static async Task<string> Upload(string path, Func<ErpDatabaseContainer, object> encode)
        {
            object objectModel = await Task.Run(() =>
            {
                using (var dbContext = PartnerRequests.OpenErp())
                    return encode(dbContext);
            }).ConfigureAwait(false);
            if (objectModel == null)
                throw new GazellaExceptions(new List<GazellaException> { new GazellaException { Message = "Record not found." } });

            return (await Send(path, objectModel).ConfigureAwait(false)).guid;
        }

        /// <summary>
        /// Throws when the reply is null, which covers an unreachable partner, an error status or
        /// an empty body, and also when the reply lists any error. A reply with an empty or missing
        /// error list passes.
        /// </summary>
        private static async Task<Answer> Send(string path, object body)
        {
            var answer = await Client.PostAsync<Answer>(path, body).ConfigureAwait(false);
            if (answer == null || answer.errors?.Any() == true)
                throw Refusal(answer?.errors);
            return answer;
        }

        /// <summary>
        /// Gazella's own errors come first; otherwise the client's LastError becomes the only
        /// message.
        /// </summary>
        private static GazellaExceptions Refusal(List<GazellaException> errors = null) =>
            new GazellaExceptions(errors?.Any() == true ? errors : new List<GazellaException> { new GazellaException { Message = Client.LastError } });
    }

    /// <summary>
    /// Credentials are read from the settings on each access, so a changed setting applies to the
    /// next login.
    /// </summary>
    public static class GazellaManager
    {
        private const string Partner = "Gazella";

        public static string Username => PartnerSettings.Get(Partner, nameof(Username));

        public static string Password => PartnerSettings.Get(Partner, nameof(Password));

        /// <summary>The goods Gazella received, as unsaved inbound documents of the type.</summary>
        public static Task<List<ProductTransaction>> ImportInbounds(int transactionTypeId, Action<string> onError) =>
            PartnerRequests.ImportInbounds(Partner, transactionTypeId, onError);
    }
}
