using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain.Components;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Who holds the lock of a record (the Locks rows the edit screens take).
    /// </summary>
    public static class LockHelpers
    {
        public enum LockStates
        {
            NotLocked,
            LockedByCurrentUser,
            LockedByOtherUser,

            /// <summary>The record is locked by the current user (the document is blocked by me).</summary>
            UnLocked = LockedByCurrentUser,

            /// <summary>The record is locked by another user.</summary>
            Locked = LockedByOtherUser,
        }

        /// <summary>
        /// The lock state of the record of the entity named, and the name of the user holding the
        /// lock (null when nobody does).
        /// </summary>
        public static async Task<Tuple<LockStates, string>> IsLocked(int id, string entityName, ErpDatabaseContainer dbContext)
        {
            var recordLock = await dbContext.Locks
                .Where(x => x.Table.EntityName == entityName && x.TableRecordId == id && !x.IsDeleted)
                .Select(x => new { x.Session.UserId })
                .FirstOrDefaultAsync();
            if (recordLock == null)
                return new Tuple<LockStates, string>(LockStates.NotLocked, null);

            string username = SessionHandler.GetUser(recordLock.UserId)?.Username;
            var state = recordLock.UserId == SessionHandler.CurrentSession?.UserId ? LockStates.LockedByCurrentUser : LockStates.LockedByOtherUser;
            return new Tuple<LockStates, string>(state, username);
        }
    }
}
