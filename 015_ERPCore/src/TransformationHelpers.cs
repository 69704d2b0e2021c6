namespace ERP.Core
{
    using System.Threading.Tasks;
    using ERP.Database;

    /// <summary>
    /// Steps of the transformation (pre-pallet) flow.
    /// </summary>
    public static class TransformationHelpers
    {
        /// <summary>
        /// Loads a suspended pallet: its inbound row stops being suspended and is saved in the given
        /// context. False when the pallet has no suspended row or nothing was saved.
        /// </summary>
        public static async Task<bool> ConfirmPallet(Pallet pallet, ErpDatabaseContainer dbContext)
        {
            var row = pallet?.InboundProductTransactionRow;
            if (row == null || !row.IsSuspended)
                return false;

            row.IsSuspended = false;
            return await dbContext.SaveChangesAsync() > 0;
        }
    }
}
