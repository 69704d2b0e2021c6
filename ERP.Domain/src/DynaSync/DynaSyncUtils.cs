using System;
using ERP.Database;

namespace ERP.Domain.DynaSync
{
    /// <summary>
    /// Queues records for the DynaSync exchange: one DynaSync row naming the kind of record, its
    /// id and the user who saved it (a counter also names the table it numbers). The exchange
    /// service picks the rows up.
    /// </summary>
    public static class DynaSyncUtils
    {
        public enum DynaSyncEntity
        {
            Customer,
            Destination,
            Plant,
            Supplier
        }

        public static void Sync(DynaSyncEntity entity, int id, int userId) => Write(entity.ToString(), id, null, userId);

        public static void SyncCounter(int tableId, int counterId) => Write(nameof(Counter), counterId, tableId, null);

        public static void SyncCounter(Table table, int counterId) => SyncCounter(table.Id, counterId);

        private static void Write(string entityName, int recordId, int? tableId, int? userId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.DynaSyncs.Add(new Database.DynaSync
                {
                    EntityName = entityName,
                    TableRecordId = recordId,
                    TableId = tableId,
                    UserId = userId,
                    CreatedAt = DateTime.Now,
                    UpdatedAt = DateTime.Now
                });
                dbContext.SaveChanges();
            }
        }
    }
}
