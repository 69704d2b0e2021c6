using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.FreshPallets
{
    /// <summary>
    /// A production order row with pallets at a machine's post-machine location: the pallets
    /// there (DefaultPallets) and its pallets in the deposit's other locations (OtherPallets).
    /// </summary>
    public class MachineOrderItem
    {
        /// <summary>
        /// The production order row's id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The order's number and the row's ("1234.01").
        /// </summary>
        public string OrderNumber { get; set; }

        public ObservableCollection<MachinePalletItem> DefaultPallets { get; } = new ObservableCollection<MachinePalletItem>();

        public ObservableCollection<MachinePalletItem> OtherPallets { get; } = new ObservableCollection<MachinePalletItem>();
    }
}
