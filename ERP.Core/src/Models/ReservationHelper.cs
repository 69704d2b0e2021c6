using System.Linq;
using ERP.Database;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Order sheets of reservation rows, queued for the transfer with the corrugator planning
    /// system as those of purchase order and stock movement rows are.
    /// </summary>
    public static class ReservationHelper
    {
        /// <summary>
        /// Queues the order sheets of a reservation row bound to a production order row that is
        /// still open; with cancel the other side is asked to remove them.
        /// </summary>
        public static void WriteOrderSheets(ReservationRow reservationRow, ErpDatabaseContainer dbContext, bool cancel = false)
        {
            if (reservationRow.ProductionOrderRowId.IsNullOrZero())
            {
                return;
            }

            var isClosed = dbContext.ProductionOrderRows.Where(x => x.Id == reservationRow.ProductionOrderRowId).Select(x => x.IsClosed).FirstOrDefault();
            if (isClosed)
            {
                return;
            }

            SyncDataLog.Write(dbContext, DrDataTransferClass.ReservationRowOrderSheets, reservationRow.Id, isCancel: cancel);
        }
    }
}
