using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DynaConnect.Components;

// The warehouses and carriers that take transfers and trip plannings from the ERP. Each is
// switched on by "DynaConnect.<Partner>.IsConnected" and reached at "DynaConnect.<Partner>.Url";
// sending is queued for the DynaConnect service.

namespace DynaConnect.Drarotix
{
    public static class DrarotixManager
    {
        private const string Partner = "Drarotix";

        public static bool IsConnected => PartnerSettings.IsOn(Partner);

        public static bool CanConnectToDrarotix() => PartnerSettings.CanConnect(Partner);

        public static Task<string> TrySendTransferToDrarotix(int productTransactionId) => PartnerRequests.Queue(Partner, "Transfer", productTransactionId);

        public static Task<string> SendTripPlanningToDrarotix(int tripId) => PartnerRequests.Queue(Partner, "TripPlanning", tripId);
    }
}

namespace DynaConnect.Evrarex
{
    public static class EvrarexManager
    {
        private const string Partner = "Evrarex";

        public static bool IsConnected => PartnerSettings.IsOn(Partner);

        public static bool CanConnectToEvrarex() => PartnerSettings.CanConnect(Partner);

        public static Task<string> TrySendTransferToEvrarex(int productTransactionId) => PartnerRequests.Queue(Partner, "Transfer", productTransactionId);

        public static Task<string> SendTripPlanningToEvrarex(int tripId) => PartnerRequests.Queue(Partner, "TripPlanning", tripId);
    }
}

namespace DynaConnect.Girelli
{
    public static class GirelliManager
    {
        private const string Partner = "Girelli";

        public static bool IsConnected => PartnerSettings.IsOn(Partner);

        public static bool CanConnectToGirelli() => PartnerSettings.CanConnect(Partner);

        public static Task<string> TrySendTransferToGirelli(int productTransactionId) => PartnerRequests.Queue(Partner, "Transfer", productTransactionId);

        public static Task<string> SendTripPlanningToGirelli(int tripId) => PartnerRequests.Queue(Partner, "TripPlanning", tripId);
    }
}

namespace DynaConnect.TELRENEX
{
    public static class TELRENEXManager
    {
        private const string Partner = "TELRENEX";

        public static bool IsConnected => PartnerSettings.IsOn(Partner);

        /// <summary>Gives the reason the document was not sent, or an empty string.</summary>
        public static Task<string> SendToTELRENEX(int productTransactionId) => PartnerRequests.Queue(Partner, "ProductTransaction", productTransactionId);
    }
}

namespace DynaConnect.Pelvinex
{
    public static class PelvinexManager
    {
        private const string Partner = "Pelvinex";

        public static bool IsConnected => PartnerSettings.IsOn(Partner);

        /// <summary>The partner's code among the ERP's customers.</summary>
        public static string CustomerCode => PartnerSettings.Get(Partner, nameof(CustomerCode));

        /// <summary>The partner's code among the ERP's suppliers.</summary>
        public static string SupplierCode => PartnerSettings.Get(Partner, nameof(SupplierCode));

        /// <summary>Gives the reason the document was not sent, or an empty string.</summary>
        public static Task<string> GenerateDocumentAndUpload(int productTransactionId) => PartnerRequests.Queue(Partner, "Document", productTransactionId);
    }
}

namespace DynaConnect.BRANOLIX
{
    public static class BRANOLIXManager
    {
        private const string Partner = "BRANOLIX";

        public static bool IsConnected => PartnerSettings.IsOn(Partner);

        /// <summary>The code of the deposit the partner holds.</summary>
        public static string DepositCode => PartnerSettings.Get(Partner, nameof(DepositCode));

        /// <summary>Gives the reason the document was not sent, or an empty string.</summary>
        public static Task<string> GenerateDocumentAndUpload(int productTransactionId) => PartnerRequests.Queue(Partner, "Document", productTransactionId);
    }
}
