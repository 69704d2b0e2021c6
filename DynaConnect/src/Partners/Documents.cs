using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using DynaConnect.Components;
using ERP.Database;
using MongoDB.Bson;
using MongoDB.Driver;

// Connectors that send the ERP's documents out: to archives, document portals, CRM and the
// quality-document services. Each is switched on by "DynaConnect.<Partner>.IsConnected" (or
// "IsActive"); the sending itself is queued for the DynaConnect service.

namespace DynaConnect
{
    /// <summary>The Kodak prepress system, which takes the ERP's customers.</summary>
    public static class KodakManager
    {
        private const string Partner = "Kodak";

        public static bool IsConnected => PartnerSettings.IsOn(Partner);

        public static string ExportCustomer(int customerId) => PartnerRequests.QueueSync(Partner, "Customer", customerId);

        /// <summary>Queues every live customer.</summary>
        public static Task ExportCustomersAsync() => Task.Run(async () =>
        {
            List<int> customerIds;
            using (var dbContext = PartnerRequests.OpenErp())
                customerIds = dbContext.Customers.Where(x => !x.IsDeleted).Select(x => x.Id).ToList();
            foreach (int customerId in customerIds)
                await PartnerRequests.Queue(Partner, "Customer", customerId).ConfigureAwait(false);
        });
    }
}

namespace DynaConnect.Salesforce
{
    public static class SalesforceManager
    {
        private const string Partner = "Salesforce";

        public static bool TryWriteCustomer(int customerId) => PartnerRequests.QueueSync(Partner, "Customer", customerId) == string.Empty;

        public static bool TryWriteQuote(int quoteId) => PartnerRequests.QueueSync(Partner, "Quote", quoteId) == string.Empty;

        public static bool TryWriteOrder(int orderId) => PartnerRequests.QueueSync(Partner, "Order", orderId) == string.Empty;
    }
}

namespace DynaConnect.Arxivar
{
    public static class ArxivarManager
    {
        private const string Partner = "Arxivar";

        public static bool IsConnected => PartnerSettings.IsOn(Partner);

        /// <summary>Archives the document's PDF; null when the archive is not connected.</summary>
        public static async Task<bool?> SendDocumentAsync(int productTransactionId, string pdfPath)
        {
            if (!IsConnected)
                return null;
            return await PartnerRequests.Queue(Partner, "Document", productTransactionId, pdfPath).ConfigureAwait(false) == string.Empty;
        }
    }
}

namespace DynaConnect.CartONE
{
    public static class CartONEManager
    {
        private const string Partner = "CartONE";

        /// <summary>Why CartONE cannot take documents now, or an empty string when it can.</summary>
        public static string IsActive() =>
            PartnerSettings.IsOn(Partner, "IsActive") ? string.Empty : "CartONE: the connection is not active.";

        /// <summary>Gives the errors of the documents not sent, or an empty string.</summary>
        public static async Task<string> SendOutbounds(List<ProductTransaction> productTransactions)
        {
            var errors = new List<string>();
            foreach (ProductTransaction productTransaction in productTransactions)
            {
                string error = await PartnerRequests.Queue(Partner, "Outbound", productTransaction.Id).ConfigureAwait(false);
                if (!string.IsNullOrEmpty(error))
                    errors.Add($"{productTransaction.DocumentNumber}: {error}");
            }
            return string.Join(Environment.NewLine, errors);
        }
    }
}

namespace DynaConnect.Galnozo
{
    public static class GalnozoManager
    {
        private const string Partner = "Galnozo";

        public static bool IsConnected => PartnerSettings.IsOn(Partner);

        public static string CustomerCode => PartnerSettings.Get(Partner, nameof(CustomerCode));

        /// <summary>The file the partner wants with the document's mail (path, error).</summary>
        public static (string, string) GetAttachment(int productTransactionId) => PartnerAttachments.Get(Partner, productTransactionId);
    }
}

namespace DynaConnect.MIREVIK
{
    public static class MirevikManager
    {
        private const string Partner = "MIREVIK";

        public static bool IsConnected => PartnerSettings.IsOn(Partner);

        public static string DepositCode => PartnerSettings.Get(Partner, nameof(DepositCode));

        /// <summary>The file the partner wants with the document's mail (path, error).</summary>
        public static (string, string) GetAttachment(int productTransactionId) => PartnerAttachments.Get(Partner, productTransactionId);
    }
}

namespace DynaConnect.Components
{
    /// <summary>
    /// The document as the partner reads it: the MelsaNex object model in JSON, written to a
    /// temporary file to attach to the mail.
    /// </summary>
    internal static class PartnerAttachments
    {
        internal static (string, string) Get(string partner, int productTransactionId)
        {
            try
            {
                using (var dbContext = PartnerRequests.OpenErp())
                {
                    var productTransaction = dbContext.ProductTransactions.FirstOrDefault(x => x.Id == productTransactionId);
                    if (productTransaction == null)
                        return (null, $"{partner}: document {productTransactionId} not found.");

                    string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"{partner}_{productTransaction.DocumentNumber?.Replace('/', '-')}_{productTransactionId}.json");
                    System.IO.File.WriteAllText(path, Newtonsoft.Json.JsonConvert.SerializeObject(
                        ERP.Serialization.MelsaNex.Parsers.ProductTransactionMelsaNexParser.Encode(productTransaction), Newtonsoft.Json.Formatting.Indented));
                    return (path, null);
                }
            }
            catch (Exception ex)
            {
                return (null, $"{partner}: {ex.Message}");
            }
        }
    }

    /// <summary>
    /// A document published on the web ordering portal: the portal mails it to the addresses and
    /// shows it to them. Kept in the portal's MongoDB collection.
    /// </summary>
    internal static class PortalPublications
    {
        internal static bool Publish(string documentType, int recordId, List<string> emails, string mongoConnectionString)
        {
            if (emails == null || !emails.Any(x => !string.IsNullOrWhiteSpace(x)) || string.IsNullOrWhiteSpace(mongoConnectionString))
                return false;

            try
            {
                var url = new MongoUrl(mongoConnectionString);
                new MongoClient(url).GetDatabase(url.DatabaseName ?? "DynaOrd").GetCollection<BsonDocument>("DynaOrdOutputs").InsertOne(new BsonDocument
                {
                    { "documentType", documentType },
                    { "recordId", recordId },
                    { "emails", new BsonArray(emails.Where(x => !string.IsNullOrWhiteSpace(x)).Distinct()) },
                    { "isSent", false },
                    { "createdAt", DateTime.Now },
                });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace DynaConnect.Output
{
    public static class DynaOrdOutput
    {
        /// <summary>Publishes the purchase order to the supplier's addresses on the portal.</summary>
        public static bool SendEmail(int purchaseOrderId, List<string> emails, string mongoConnectionString) =>
            PortalPublications.Publish("PurchaseOrder", purchaseOrderId, emails, mongoConnectionString);
    }
}

namespace DynaConnect.OutboundProductTransaction
{
    public static class DynaDdtOutput
    {
        /// <summary>Publishes the delivery note to the customer's addresses on the portal.</summary>
        public static bool SendEmail(int productTransactionId, List<string> emails) =>
            PortalPublications.Publish("DeliveryNote", productTransactionId, emails, ConfigurationManager.ConnectionStrings["Mongo"]?.ConnectionString);
    }
}

namespace DynaConnect.DM7
{
    /// <summary>
    /// The DM7 document archive ("DynaConnect.DM7.Url"): documents go up with the ids of the
    /// archive documents they relate to, and come back as the archive's id.
    /// </summary>
    public static class DM7Manager
    {
        private static readonly JsonClient Client = PartnerRequests.Client("DM7");

        private class Answer
        {
            public string id { get; set; }
        }

        /// <summary>The archive id of the supplier's invoice.</summary>
        public static string GetInvoiceId(string supplierVatNumber, string invoiceNumber) =>
            Call(() => Client.GetAsync<Answer>("invoices", new[]
            {
                new KeyValuePair<string, string>("vatNumber", supplierVatNumber),
                new KeyValuePair<string, string>("number", invoiceNumber),
            }));

        public static string SendPurchaseOrder(int purchaseOrderId, string pdfPath, List<string> relateds) =>
            Upload("purchaseOrders", purchaseOrderId, pdfPath, relateds);

        public static string SendInbound(int productTransactionId, string pdfPath, List<string> relateds) =>
            Upload("inbounds", productTransactionId, pdfPath, relateds);

        /// <summary>Replaces the content of an archive document.</summary>
        public static string UpdateDocument(string id, string pdfPath, List<string> relateds) =>
            Call(() => Client.PostAsync<Answer>($"documents/{Uri.EscapeDataString(id)}", Document(0, pdfPath, relateds)));

        private static string Upload(string path, int recordId, string pdfPath, List<string> relateds) =>
            Call(() => Client.PostAsync<Answer>(path, Document(recordId, pdfPath, relateds)));

        private static object Document(int recordId, string pdfPath, List<string> relateds) => new
        {
            recordId,
            fileName = System.IO.Path.GetFileName(pdfPath),
            content = Convert.ToBase64String(System.IO.File.ReadAllBytes(pdfPath)),
            relateds = relateds ?? new List<string>(),
        };

        /// <summary>A refusal throws, so the caller's error handling reports it.</summary>
        private static string Call(Func<Task<Answer>> request)
        {
            Answer answer = AsyncHelpers.RunSync(request);
            if (string.IsNullOrEmpty(answer?.id))
                throw new InvalidOperationException($"DM7: {Client.LastError ?? "no document id returned"}");
            return answer.id;
        }
    }
}
