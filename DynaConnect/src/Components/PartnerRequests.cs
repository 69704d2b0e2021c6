using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;

namespace DynaConnect.Components
{
    /// <summary>
    /// What the partner connectors share. Sending a record to a partner is queued for the
    /// DynaConnect service as a DynaConnections request "Partner#Request" (the service talks to
    /// the partner and writes back the outcome); reading from a partner is JSON over HTTP from the
    /// partner's "Url" setting.
    /// </summary>
    internal static class PartnerRequests
    {
        internal static ErpDatabaseContainer OpenErp()
        {
            var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            dbContext.Configuration.LazyLoadingEnabled = true;
            return dbContext;
        }

        /// <summary>
        /// Queues the request when the partner is switched on; gives the reason it was not queued,
        /// or an empty string.
        /// </summary>
        internal static async Task<string> Queue(string partner, string request, int recordId, string importCode = null)
        {
            if (!PartnerSettings.IsOn(partner))
                return $"{partner}: the connection is not active.";

            try
            {
                await Task.Run(() =>
                {
                    using (var dbContext = OpenErp())
                        DynaConnectivityHelper.Request(dbContext, SessionHandler.CurrentSession?.UserId ?? 0, $"{partner}#{request}", recordId, importCode);
                }).ConfigureAwait(false);
                return string.Empty;
            }
            catch (Exception ex)
            {
                return $"{partner}: {ex.Message}";
            }
        }

        internal static string QueueSync(string partner, string request, int recordId, string importCode = null) =>
            AsyncHelpers.RunSync(() => Queue(partner, request, recordId, importCode));

        internal static JsonClient Client(string partner) => new JsonClient(() => PartnerSettings.Get(partner, "Url"));

        /// <summary>
        /// The partner's documents waiting at "inbounds", as unsaved inbound documents of the
        /// given transaction type; a refusal is handed to <paramref name="onError"/>.
        /// </summary>
        internal static async Task<List<ProductTransaction>> ImportInbounds(string partner, int transactionTypeId, Action<string> onError)
        {
            var client = Client(partner);
            var objectModels = await client.GetAsync<List<ProductTransactionObjectModel>>("inbounds").ConfigureAwait(false);
            if (objectModels == null)
            {
                onError?.Invoke($"{partner}: {client.LastError}");
                return new List<ProductTransaction>();
            }

            return objectModels.Select(x =>
            {
                ProductTransaction productTransaction = ProductTransactionMelsaNexParser.Decode(x);
                productTransaction.TransactionType = null;
                productTransaction.TransactionTypeId = transactionTypeId;
                return productTransaction;
            }).ToList();
        }
    }
}
