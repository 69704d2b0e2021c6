using ERP.Database;

namespace ERP.Core.ViewModels.FreshPallets
{
    /// <summary>
    /// A pallet of a machine's order on the fresh pallets screen, with its load state.
    /// </summary>
    public class MachinePalletItem
    {
        /// <summary>
        /// Loaded: its inbound row is confirmed; Suspended: the load waits to be confirmed.
        /// </summary>
        public enum PalletStatus
        {
            Loaded,
            Suspended
        }

        public MachinePalletItem(Pallet pallet)
        {
            Pallet = pallet;
            Status = pallet.InboundProductTransactionRow != null && pallet.InboundProductTransactionRow.IsSuspended ? PalletStatus.Suspended : PalletStatus.Loaded;
        }

        public Pallet Pallet { get; }

        public PalletStatus Status { get; }
    }
}
