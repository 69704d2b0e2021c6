using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using DynaConnect;
using DynaConnect.Salesforce;

namespace ERP.Core.Helpers
{
    public static class QuoteInterfacesHelper
    {
        /// <summary>
        /// Salesforce is written first, then a JalvovikIO request is sent for the quote's rows.
        /// </summary>
        public static void SyncQuote(ErpDatabaseContainer dbContext, QuoteModel quoteModel)
        {
            _syncConnectors(quoteModel);

            DynaConnectivityHelper.Request(dbContext, SessionHandler.CurrentSession?.UserId ?? 0, "JalvovikIO", "QuoteRows", quoteModel.Entity.Id);
        }

        private static void _syncConnectors(QuoteModel quoteModel)
        {
            SalesforceManager.TryWriteQuote(quoteModel.Entity.Id);
        }
    }
}
