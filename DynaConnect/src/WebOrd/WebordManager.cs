using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DynaConnect.Components;
using DynaConnect.WebOrd.Requests.Orders;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;
using MimeKit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DynaConnect.WebOrd
{
    /// <summary>
    /// The web ordering portal (DynaOrd): customers' orders and suppliers' delivery notes arrive
    /// as JSON attachments in the mailbox of the "Webord.MailSettings.*" settings; orders read by
    /// the AI reader arrive in MongoDB.
    /// </summary>
    public static class WebordManager
    {
        /// <summary>Portal documents are imported ("Webord.IsDynaOrdEnabled").</summary>
        public static bool IsDynaOrdEnabled => GetFlag("Webord.IsDynaOrdEnabled");

        /// <summary>AI-read orders are imported ("Webord.IsDyna_AI_OrdEnabled").</summary>
        public static bool IsDyna_AI_OrdEnabled => GetFlag("Webord.IsDyna_AI_OrdEnabled");

        /// <summary>
        /// The suppliers' delivery notes mailed by the portal in the last 10 days, as unsaved
        /// inbound documents of the given transaction type.
        /// </summary>
        public static async Task<List<ProductTransaction>> GetInbounds(int transactionTypeId)
        {
            var messages = await Mailbox().ReadLast10DaysMessage().ConfigureAwait(false);
            return messages.SelectMany(x => ParseInbounds(x, transactionTypeId)).ToList();
        }

        /// <summary>A JSON attachment holding a document with rows of goods is a delivery note.</summary>
        internal static List<ProductTransaction> ParseInbounds(MimeMessage message, int transactionTypeId)
        {
            var productTransactions = new List<ProductTransaction>();
            foreach (string json in DynaOrdOrders.JsonAttachments(message))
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

                if (document.GetValue("productTransactionRows", StringComparison.OrdinalIgnoreCase) == null)
                    continue;

                ProductTransaction productTransaction = ProductTransactionMelsaNexParser.Decode(document.ToObject<ProductTransactionObjectModel>());
                productTransaction.TransactionType = null;
                productTransaction.TransactionTypeId = transactionTypeId;
                productTransactions.Add(productTransaction);
            }

            return productTransactions;
        }

        internal static MailRepository Mailbox() => new MailRepository(
            AppSettings.GetValue("Webord.MailSettings.POP"),
            AppSettings.GetValue<int>("Webord.MailSettings.PopPort"),
            AppSettings.GetValue("Webord.MailSettings.Sender"),
            AppSettings.GetValue("Webord.MailSettings.Password"));

        private static bool GetFlag(string path) => bool.TryParse(AppSettings.GetValue(path), out bool value) && value;
    }
}
