using System.Collections.Generic;
using DynaConnect.Components;
using ERP.Database;

namespace DynaConnect.ITECH.Requests.OrderReturns
{
    /// <summary>The ink kitchen's service (ITECH), at "DynaConnect.ITECH.Url".</summary>
    public static class Helper
    {
        /// <summary>
        /// The status of each ink of a production order row's routing step, asked of the ink
        /// kitchen; empty when it cannot be reached or answers nothing.
        /// </summary>
        public static List<GetITECH_InkStatusResult> GetITECH_InkStatus(int productionOrderRowRoutingStatusId)
        {
            JsonClient client = PartnerRequests.Client("ITECH");
            List<GetITECH_InkStatusResult> result = AsyncHelpers.RunSync(() =>
                client.PostAsync<List<GetITECH_InkStatusResult>>("InkStatus", new { ProductionOrderRowRoutingStatusId = productionOrderRowRoutingStatusId }));
            return result ?? new List<GetITECH_InkStatusResult>();
        }
    }
}
