using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ERP.Domain.Components;
using MimeKit;
using MongoDB.Driver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DynaConnect.Components;

namespace DynaConnect.WebOrd.Requests.Orders
{
    /// <summary>
    /// Reads the customer orders waiting to be imported: those the web ordering portal mailed to
    /// the mailbox of the "Webord.MailSettings.*" settings, and those the AI reader left in the
    /// MongoDB database of the "Mongo" connection string.
    /// </summary>
    public static class DynaOrdOrders
    {
        internal const string AIOrdersCollection = "DynaOrdAIOrders";

        /// <summary>The orders mailed in the last <paramref name="days"/> days.</summary>
        public static async Task<List<DynaOrdOrder>> GetOrders(int days)
        {
            var messages = await WebordManager.Mailbox().ReadMessagesSince(DateTime.Today.AddDays(-days)).ConfigureAwait(false);
            return messages.SelectMany(ParseOrders).ToList();
        }

        /// <summary>
        /// The orders in a portal message: each JSON attachment holding an order (it has rows) is
        /// one. A PDF in the same message is saved aside as the order's document.
        /// </summary>
        internal static List<DynaOrdOrder> ParseOrders(MimeMessage message)
        {
            var orders = new List<DynaOrdOrder>();
            string attachmentPath = SavePdf(message);

            foreach (var json in JsonAttachments(message))
            {
                JObject document;
                try
                {
                    document = JObject.Parse(json);
                }
                catch (JsonException)
                {
                    continue;
                }

                if (document.GetValue(nameof(DynaOrdOrder.Rows), StringComparison.OrdinalIgnoreCase) == null)
                    continue;

                var order = document.ToObject<DynaOrdOrder>();
                order.UntrimmedCustomerReference = order.CustomerReference;
                order.CustomerReference = order.CustomerReference?.Trim();
                order.Rows = order.Rows ?? new List<DynaOrdOrderRow>();
                order.MessageId = message.MessageId;
                order.Interface = WebOrdInterface.Json;
                order.CreatedAt = message.Date.LocalDateTime;
                order.AttachmentPath = order.AttachmentPath ?? attachmentPath;
                orders.Add(order);
            }

            return orders;
        }

        internal static IEnumerable<string> JsonAttachments(MimeMessage message)
        {
            foreach (MimePart part in message.Attachments.OfType<MimePart>())
            {
                if (!string.Equals(Path.GetExtension(part.FileName), ".json", StringComparison.OrdinalIgnoreCase)
                    && !part.ContentType.IsMimeType("application", "json"))
                    continue;

                using (var stream = new MemoryStream())
                {
                    part.Content.DecodeTo(stream);
                    stream.Position = 0;
                    using (var reader = new StreamReader(stream))
                        yield return reader.ReadToEnd();
                }
            }
        }

        private static string SavePdf(MimeMessage message)
        {
            MimePart pdf = message.Attachments.OfType<MimePart>()
                .FirstOrDefault(x => string.Equals(Path.GetExtension(x.FileName), ".pdf", StringComparison.OrdinalIgnoreCase));
            if (pdf == null)
                return null;

            string folder = Path.Combine(Path.GetTempPath(), "DynaOrd", Math.Abs((message.MessageId ?? pdf.FileName).GetHashCode()).ToString());
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, Path.GetFileName(pdf.FileName));
            using (var file = File.Create(path))
                pdf.Content.DecodeTo(file);
            return path;
        }

        #region AI orders (MongoDB)

        /// <summary>The AI-read orders of the last <paramref name="days"/> days not yet imported.</summary>
        public static async Task<List<DynaOrdOrder>> Get_AI_Orders(int days)
        {
            DateTime since = DateTime.Today.AddDays(-days);
            var orders = await AIOrders().Find(x => !x.IsImported && x.CreatedAt >= since).ToListAsync().ConfigureAwait(false);
            orders.ForEach(x => x.Interface = WebOrdInterface.AI);
            return orders;
        }

        /// <summary>
        /// Marks the AI order imported, with the sales order made from it. Gives the error text, or
        /// an empty string.
        /// </summary>
        public static string UpdateMongoDocument(DynaOrdOrder order)
        {
            try
            {
                var update = Builders<DynaOrdOrder>.Update.Set(x => x.IsImported, true).Set(x => x.OrderId, order.OrderId);
                var result = AIOrders().UpdateOne(x => x._id == order._id, update);
                return result.MatchedCount == 0 ? $"DynaOrd: document {order._id} not found" : string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>Removes the AI order. Gives the error text, or an empty string.</summary>
        public static string DeleteMongoDocument(DynaOrdOrder order)
        {
            try
            {
                var result = AIOrders().DeleteOne(x => x._id == order._id);
                return result.DeletedCount == 0 ? $"DynaOrd: document {order._id} not found" : string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        internal static IMongoCollection<DynaOrdOrder> AIOrders()
        {
            string connectionString = ConfigurationManager.ConnectionStrings["Mongo"]?.ConnectionString;
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new InvalidOperationException("DynaOrd: the \"Mongo\" connection string is not set.");

            var url = new MongoUrl(connectionString);
            return new MongoClient(url).GetDatabase(url.DatabaseName ?? "DynaOrd").GetCollection<DynaOrdOrder>(AIOrdersCollection);
        }

        #endregion
    }
}
