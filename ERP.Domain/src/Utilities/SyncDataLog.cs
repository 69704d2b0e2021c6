using System;
using ERP.Database;

namespace ERP.Domain.Utilities
{
    /// <summary>
    /// Queues a record for the data transfer with the corrugator planning system: one SyncData row
    /// naming the kind of record, its id and, where the transfer nests it, the id of its father
    /// record. The transfer service picks the rows up and writes their status back.
    /// </summary>
    public static class SyncDataLog
    {
        /// <summary>
        /// Queues the record and saves at once.
        /// </summary>
        public static SyncData Write(ErpDatabaseContainer dbContext, DrDataTransferClass drDataTransferClass, int? tableRecordId = null,
            int? fatherId = null, bool isCancel = false, bool? operationIsDelete = null)
        {
            var syncData = WriteNoSave(dbContext, drDataTransferClass, tableRecordId, fatherId, isCancel, operationIsDelete);
            dbContext.SaveChanges();
            return syncData;
        }

        /// <summary>
        /// Queues the record in the context; it reaches the database with the caller's next save.
        /// A cancellation (or a deletion) asks the other side to remove the record.
        /// </summary>
        public static SyncData WriteNoSave(ErpDatabaseContainer dbContext, DrDataTransferClass drDataTransferClass, int? tableRecordId = null,
            int? fatherId = null, bool isCancel = false, bool? operationIsDelete = null)
        {
            var syncData = new SyncData
            {
                DrDataTransferClass = drDataTransferClass.ToString(),
                TableRecordId = tableRecordId ?? 0,
                FatherId = fatherId,
                IsCancel = isCancel || operationIsDelete == true,
                StatusId = (int)SyncDataState.Written,
                TimeStamp = DateTime.Now,
                CreatedAt = DateTime.Now,
                UpdatedAt = DateTime.Now
            };
            dbContext.SyncData.Add(syncData);
            return syncData;
        }
    }
}
