using System;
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
