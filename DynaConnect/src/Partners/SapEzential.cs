/*
 * Holds two partners. The SAP helpers do no network work themselves: each picks a request name,
 * from flags such as includeDestinations, and hands it with a record id and an optional code to
 * PartnerRequests.Queue through SapQueue. SapQueue turns any returned error text into
 * SAPExceptions. The Ezential Api encodes a product transaction from the ERP database and posts it
 * through its own JsonClient. It throws EzentialExceptions when the reply is missing or lists
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DynaConnect.Components;
using DynaConnect.Ezential.Requests;
using DynaConnect.SAP.Requests;
using ERP.Serialization.MelsaNex.Parsers;

namespace DynaConnect.SAP.Requests
{
    /// <summary>One error of an SAP synchronisation.</summary>
    public class SAPException
    {
        public string Code { get; set; }

        public string Message { get; set; }

        public override string ToString() => string.IsNullOrEmpty(Code) ? Message : $"{Code}: {Message}";
    }

    public class SAPExceptions : Exception
    {
        /// <summary>
        /// Joins the errors' texts line by line as the message and keeps the list in Exceptions.
        /// </summary>
        public SAPExceptions(List<SAPException> exceptions) : base(string.Join(Environment.NewLine, exceptions))
        {
            Exceptions = exceptions;
        }

        public List<SAPException> Exceptions { get; }
    }

    /// <summary>
    /// The SAP synchronisations run in the DynaConnect service: each is queued as "SAP#..." for a
    /// record or, with its code, for the records of that code. A request that cannot be queued
    /// throws SAPExceptions.
    /// </summary>
    internal static class SapQueue
    {
        /// <summary>
        /// A null or empty result from Queue means the request was accepted. Any other text is
        /// thrown with the request name as its code, so the message shows which synchronisation
        /// failed.
        /// </summary>
        internal static async Task Request(string request, int recordId, string code = null)
        {
            string error = await PartnerRequests.Queue("SAP", request, recordId, code).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(error))
                throw new SAPExceptions(new List<SAPException> { new SAPException { Code = request, Message = error } });
        }
    }
}

namespace DynaConnect.SAP.Requests.Customers
{
    public static class Helper
    {
        /// <summary>Reads the customer of the code (all pending ones when blank) from SAP.</summary>
        public static Task SyncPendingCustomers(string customerCode, bool includeDestinations) =>
            SapQueue.Request(includeDestinations ? "CustomersWithDestinations" : "Customers", 0, customerCode);
    }
}

namespace DynaConnect.SAP.Requests.CustomerRisks
{
    public static class Helper
    {
        /// <summary>
        /// Queues the CustomerRisks request for the customer code, with record id 0.
        /// </summary>
        public static Task SyncPendingCustomers(string customerCode, bool includeDestinations) =>
            SapQueue.Request("CustomerRisks", 0, customerCode);
    }
}

namespace DynaConnect.SAP.Requests.Suppliers
{
    public static class Helper
    {
        /// <summary>
        /// includePlants selects the SuppliersWithPlants request instead of Suppliers; the code is
        /// passed on as given.
        /// </summary>
        public static Task SyncPendingSuppliers(string supplierCode, bool includePlants) =>
            SapQueue.Request(includePlants ? "SuppliersWithPlants" : "Suppliers", 0, supplierCode);
    }
}

namespace DynaConnect.SAP.Requests.Products
{
    public static class Helper
    {
        /// <summary>
        /// Products are queued by code with record id 0, while WriteProduct below passes the
        /// product id and no code.
        /// </summary>
        public static Task SyncPendingProducts(string productCode) => SapQueue.Request("Products", 0, productCode);

        /// <summary>Writes the product to SAP.</summary>
        public static Task WriteProduct(int productId) => SapQueue.Request("WriteProduct", productId);
    }
}

namespace DynaConnect.SAP.Requests.ProductTransactions
{
    public static class Helper
    {
        /// <summary>
        /// A null id is queued as 0, the id the code-based requests use when no single record is
        /// meant.
        /// </summary>
        public static Task SyncPendingTransactions(int? productTransactionId) => SapQueue.Request("ProductTransactions", productTransactionId ?? 0);
    }
}

namespace DynaConnect.SAP.Requests.Invoices
{
    public static class Helper
    {
        /// <summary>
        /// Same rule: a null invoice id becomes 0.
        /// </summary>
        public static Task SyncPendingInvoices(int? invoiceId) => SapQueue.Request("Invoices", invoiceId ?? 0);
    }
}

namespace DynaConnect.Ezential.Requests
{
    /// <summary>One error the Ezential logistics API reported.</summary>
    public class EzentialException
    {
        public string Code { get; set; }

        public string Message { get; set; }

        public override string ToString() => string.IsNullOrEmpty(Code) ? Message : $"{Code}: {Message}";
    }

    public class EzentialExceptions : Exception
    {
        public EzentialExceptions(List<EzentialException> exceptions) : base(string.Join(Environment.NewLine, exceptions))
        {
            Exceptions = exceptions;
        }

        public List<EzentialException> Exceptions { get; }
    }
}

namespace DynaConnect.Ezential
{
    /// <summary>
    /// Both credentials are read from the settings on each access.
    /// </summary>
    public static class EzentialManager
    {
        public static string Username => PartnerSettings.Get("Ezential", nameof(Username));

        public static string Password => PartnerSettings.Get("Ezential", nameof(Password));
    }

    /// <summary>
    /// The Ezential logistics API ("DynaConnect.Ezential.Url"). A refusal throws
    /// EzentialExceptions with the errors it gave.
    /// </summary>
    public static class Api
    {
        /// <summary>
        /// Authenticate stores its token on this client, so later posts send it.
        /// </summary>
        private static readonly JsonClient Client = PartnerRequests.Client("Ezential");

        private class Answer
        {
            public string token { get; set; }

            public string guid { get; set; }

            public List<EzentialException> errors { get; set; }
        }

        /// <summary>Logs in and gives the token.</summary>
        public static async Task<string> Authenticate(string username, string password)
        {
            // Cleared so the login goes out without an old header. A refused login throws and
            // leaves it cleared.
            Client.Token = null;
            var answer = await Send("authentication", new { username, password }).ConfigureAwait(false);
            Client.Token = answer.token;
            return answer.token;
        }

        /// <summary>Sends the shipment to be dispatched; gives Ezential's guid.</summary>
        public static async Task<string> CreateOrUpdateDispatchOrder(int productTransactionId)
        {
            // The model is encoded on a pool thread while the context is open, and the context is
            // disposed when encoding returns.
            var objectModel = await Task.Run(() =>
            {
                using (var dbContext = PartnerRequests.OpenErp())
                    return ProductTransactionMelsaNexParser.Encode(dbContext.ProductTransactions.FirstOrDefault(x => x.Id == productTransactionId));
            }).ConfigureAwait(false);
            // A null model throws Record not found before anything is posted.
            if (objectModel == null)
                throw new EzentialExceptions(new List<EzentialException> { new EzentialException { Message = "Record not found." } });

            return (await Send("dispatchOrders", objectModel).ConfigureAwait(false)).guid;
        }

        /// <summary>
        /// Ezential's own errors come first. When the reply is null or lists no errors, the
        /// client's LastError becomes the single message.
        /// </summary>
        private static async Task<Answer> Send(string path, object body)
        {
            var answer = await Client.PostAsync<Answer>(path, body).ConfigureAwait(false);
            if (answer == null || answer.errors?.Any() == true)
                throw new EzentialExceptions(answer?.errors?.Any() == true ? answer.errors : new List<EzentialException> { new EzentialException { Message = Client.LastError } });
            return answer;
        }
    }
}
