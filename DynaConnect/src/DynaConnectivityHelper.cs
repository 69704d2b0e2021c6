using System;
using System.Net.Http;
using System.Threading.Tasks;
using DynaConnect.Components;
using ERP.Database;

namespace DynaConnect
{
    /// <summary>
    /// Queues a request for the DynaConnect service: a DynaConnections row naming the connector
    /// and its request ("Class#Request") and the record it is about. The service picks up the
    /// unread rows, runs them against the partner and writes back Processed and ErrorMessage.
    /// </summary>
    public static class DynaConnectivityHelper
    {
        private static readonly HttpClient Probe = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
        private static bool _isConnected;
        private static DateTime _checkedAt = DateTime.MinValue;

        /// <summary>
        /// Whether the ink kitchen's service (ITECH) is switched on and its address
        /// ("DynaConnect.ITECH.Url") answers; checked at most once a minute.
        /// </summary>
        public static bool IsConnected
        {
            get
            {
                if (DateTime.Now - _checkedAt < TimeSpan.FromMinutes(1))
                    return _isConnected;

                _isConnected = false;
                if (PartnerSettings.CanConnect("ITECH"))
                {
                    try
                    {
                        using (HttpResponseMessage response = AsyncHelpers.RunSync(() => Probe.GetAsync(PartnerSettings.Get("ITECH", "Url"))))
                            _isConnected = true;
                    }
                    catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is UriFormatException || ex is InvalidOperationException)
                    {
                        _isConnected = false;
                    }
                }
                _checkedAt = DateTime.Now;
                return _isConnected;
            }
        }

        /// <summary>Queues "<paramref name="className"/>#<paramref name="requestName"/>" for the record.</summary>
        public static DynaConnection Request(ErpDatabaseContainer dbContext, int applicantUserId, string className, string requestName, int tableRecordId) =>
            Request(dbContext, applicantUserId, $"{className}#{requestName}", tableRecordId);

        /// <summary>
        /// Queues a request already named "Class#Request"; <paramref name="importCode"/> carries
        /// what the request needs besides the record (a deposit code, a file path, a message). A
        /// blank name queues nothing and gives null.
        /// </summary>
        public static DynaConnection Request(ErpDatabaseContainer dbContext, int applicantUserId, string dynaConnectClass, int tableRecordId, string importCode = null)
        {
            if (string.IsNullOrWhiteSpace(dynaConnectClass))
                return null;

            var dynaConnection = new DynaConnection
            {
                ApplicantUserId = applicantUserId,
                DynaConnectClass = dynaConnectClass.Contains('#') ? dynaConnectClass : dynaConnectClass + "#",
                TableRecordId = tableRecordId,
                ImportCode = importCode,
                CreatedAt = DateTime.Now,
                UpdatedAt = DateTime.Now,
            };

            dbContext.DynaConnections.Add(dynaConnection);
            dbContext.SaveChanges();
            return dynaConnection;
        }
    }
}
