/*
 * Records a status change on a BOM detail by setting its current status and keeping its status
 * history in step. An unsaved history entry (Id 0) is reused, so repeated changes before saving
 * add no extra entries. A new entry is added only when no unsaved one exists.
 */
using System;
using System.Linq;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Domain.Extensions
{
  public static class BomDetailExtensions
  {
    public static void ChangeStatus(this BomDetail bomDetail, int statusId, int userId)
    {
      bomDetail.BomStatusId = statusId;

      // Entries flagged IsDeleted are ignored, so an entry cancelled by an earlier call is not
      // picked up again.
      var bomStatuses = bomDetail.BomStatusesHistory.Where(x => x.IsDeleted == false).ToList();

      BomStatusHistory bomStatusHistory = null;

      if (bomStatuses.Any(x => x.Id == 0))
      {
        bomStatusHistory = bomStatuses.First(x => x.Id == 0);
        bomStatusHistory.BomStatusId = statusId;
        if (!((int?)bomDetail.BomId).IsNullOrZero())
        {
          if (bomStatuses.Any(x => x.Id != 0))
          {
            // The saved entry with the highest Id is taken as the latest persisted status; if it
            // already equals the new status, the pending entry is cancelled instead of recording a
            // duplicate.
            var lastStatusId = bomStatuses.OrderByDescending(x => x.Id).First().BomStatusId;
            if (lastStatusId == bomDetail.BomStatusId)
            {
              bomStatusHistory.IsDeleted = true;
              return;
            }
          }
        }
      }
      else
      {
        // Only this branch uses userId and the current time; a reused pending entry keeps its
        // original TimeStamp and UserId.
        bomStatusHistory = new BomStatusHistory()
        {
          BomStatusId = statusId,
          TimeStamp = DateTime.Now,
          UserId = userId
        };
        bomDetail.BomStatusesHistory.Add(bomStatusHistory);
      }
    }
  }
}
